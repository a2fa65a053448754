/*
 * Keeps one shared controller that opens terminals over USB, serial ports or the LAN, then polls
 * every open terminal's log cache on a background thread. Each pass of go collects the stations
 * that returned new logs into LogRecord and calls Notify so observers can read them. When a read
 * fails on a LAN setup, LanCheck either searches the LAN and opens the terminals again or drops
 * the station. The polling loop, startCapture and LanCheck share the fields i, tempBioStation and
 * numOfLog, and capture expects the connections to be opened first.
 */
namespace bs.biostation;
public class BioStationController : bs.observer.Subject {
    /// <summary>
    /// Created when the type is first used; getInstance hands out this object.
    /// </summary>
    private static BioStationController instance = new BioStationController();
    private System.Collections.ArrayList bioStation;
    /// <summary>
    /// Holds BioStation objects that had new logs in the latest pass, not the log records
    /// themselves.
    /// </summary>
    private System.Collections.ArrayList logRecord;
    private int numOfLog;
    private System.Threading.Thread thread;
    private int i;
    private BioStation tempBioStation;
    public int DeviceNumber = 1;
    /// <summary>
    /// The constructor runs after this initializer, so State starts as connected.
    /// </summary>
    public int State = (int)checkState.disconnected;
    public uint[] m_DeviceID;
    public int[] m_DeviceType;
    public uint[] m_DeviceAddr;
    public System.Net.IPAddress addr;
    private int m_NumOfDevice;

    private BioStationController() {
        State = (int)checkState.connected;
        numOfLog = 0;
        bioStation = new System.Collections.ArrayList();
        logRecord = new System.Collections.ArrayList();
        // DeviceNumber is 1, so the LAN arrays hold one device until LoadLanOption or LanInfo
        // replaces them.
        m_DeviceID = new uint[DeviceNumber];
        m_DeviceType = new int[DeviceNumber];
        m_DeviceAddr = new uint[DeviceNumber];
    }

    ~BioStationController() {
        stopCapture();
        closeConnection();
    }

    public static BioStationController getInstance() {
        return instance;
    }

    /// <summary>
    /// Stops the polling first. The static instance is set to null here, so getInstance returns
    /// null after this call.
    /// </summary>
    public void initInstance() {
        stopCapture();
        if (thread != null) thread.Join();
        closeConnection();
        instance = null;
    }

    public void LoadLanOption(uint[] DeviceID, int[] DeviceType, uint[] DeviceAddr) {
        m_DeviceID = DeviceID;
        m_DeviceType = DeviceType;
        m_DeviceAddr = DeviceAddr;
    }

    /// <summary>
    /// The LAN search runs on an internal UDP handle, and TCPIP opens a socket for each address it
    /// finds. The exception counts every station in the list, so one opened earlier is enough to
    /// avoid it.
    /// </summary>
    public int openSocket() {
        int handle = 0;
        int result = bs.biostation.sdk.BSSDK.BS_InitSDK();
        result = bs.biostation.sdk.BSSDK.BS_OpenInternalUDP(ref handle);
        result = TCPIP(result, handle);
        if (bioStation.Count == 0) {
            throw new System.Exception("Can't Open BioStation Connection");
        }
        return result;
    }

    /// <summary>
    /// Tries USB first, then COM1 to COM8 at 115200 baud. DisabledPorts needs at least 8 entries,
    /// and entry 0 stands for COM1.
    /// </summary>
    public void openConnection(bool[] DisabledPorts) {
        int handle = 0;
        bs.biostation.sdk.BSSDK.BS_InitSDK();
        if (bs.biostation.sdk.BSSDK.BS_OpenUSB(ref handle) == 0) {
            bioStation.Add(new BioStation(handle, "USB"));
        }
        for (int port = 0; port < 8; port++) {
            if (!DisabledPorts[port]) {
                if (bs.biostation.sdk.BSSDK.BS_OpenSerial("COM" + (port + 1).ToString(), 115200, ref handle) == 0) {
                    bioStation.Add(new BioStation(handle, "COM" + (port + 1).ToString()));
                }
            }
        }
        if (bioStation.Count == 0) {
            throw new System.Exception("Can't Open BioStation Connection");
        }
    }

    /// <summary>
    /// Only stores the given values; NumOfDevice is read through the reference but not written
    /// back.
    /// </summary>
    public void LanInfo(ref int NumOfDevice, uint[] DeviceID, int[] DeviceType, uint[] DeviceAddr) {
        m_NumOfDevice = NumOfDevice;
        m_DeviceID = DeviceID;
        m_DeviceType = DeviceType;
        m_DeviceAddr = DeviceAddr;
    }

    private int TCPIP(int ret, int handle) {
        // The search fills m_NumOfDevice and the device arrays in place, so m_DeviceAddr must be
        // at least as long as m_DeviceID.
        ret = bs.biostation.sdk.BSSDK.BS_SearchDeviceInLAN(handle, ref m_NumOfDevice, m_DeviceID, m_DeviceType, m_DeviceAddr);
        if (ret == 0) {
            System.IntPtr configBuffer = System.Runtime.InteropServices.Marshal.AllocHGlobal(bs.biostation.BioStation.CACHESIZE * System.Runtime.InteropServices.Marshal.SizeOf(typeof(bs.biostation.sdk.BSSDK.BSLogRecord)));
            bs.biostation.sdk.BSSDK.BSIPConfig ipConfig = (bs.biostation.sdk.BSSDK.BSIPConfig)System.Runtime.InteropServices.Marshal.PtrToStructure(configBuffer, typeof(bs.biostation.sdk.BSSDK.BSIPConfig));
            System.Runtime.InteropServices.Marshal.FreeHGlobal(configBuffer);
        }
        if (ret == 0) {
            for (int device = 0; device < m_DeviceID.Length; device++) {
                addr = new System.Net.IPAddress(m_DeviceAddr[device]);
                if (addr.ToString() != "0.0.0.0") {
                    ret = bs.biostation.sdk.BSSDK.BS_OpenSocket(addr.ToString(), 1470, ref handle);
                    if (ret == 0) {
                        bioStation.Add(new BioStation(handle, "TCP"));
                    }
                }
            }
        }
        return ret;
    }

    /// <summary>
    /// Opens no socket itself: it adds a station using the caller's handle when ret is 0 and the
    /// first stored address is not zero.
    /// </summary>
    public int TCPIP(int ret, ref int handle) {
        if (ret == 0) {
            System.IntPtr configBuffer = System.Runtime.InteropServices.Marshal.AllocHGlobal(bs.biostation.BioStation.CACHESIZE * System.Runtime.InteropServices.Marshal.SizeOf(typeof(bs.biostation.sdk.BSSDK.BSLogRecord)));
            bs.biostation.sdk.BSSDK.BSIPConfig ipConfig = (bs.biostation.sdk.BSSDK.BSIPConfig)System.Runtime.InteropServices.Marshal.PtrToStructure(configBuffer, typeof(bs.biostation.sdk.BSSDK.BSIPConfig));
            System.Runtime.InteropServices.Marshal.FreeHGlobal(configBuffer);
        }
        if (ret == 0) {
            addr = new System.Net.IPAddress(m_DeviceAddr[0]);
            if (addr.ToString() != "0.0.0.0" && ret == 0) {
                bioStation.Add(new BioStation(handle, "TCP"));
            }
        }
        return ret;
    }

    private void closeConnection() {
        for (int index = 0; index < bioStation.Count; index++) {
            ((BioStation)bioStation[index]).closeConnection();
        }
    }

    /// <summary>
    /// The first read on each station, followed by clearing it, discards logs that were cached
    /// before capture began; errors there are ignored. The thread runs in the background, so it
    /// does not keep the process alive.
    /// </summary>
    public override bool startCapture() {
        i = 0;
        while (i < bioStation.Count) {
            tempBioStation = (BioStation)bioStation[i];
            try {
                numOfLog = tempBioStation.readLogCache();
                tempBioStation.ClearLogRecord();
            } catch {
            }
            i++;
        }
        thread = new System.Threading.Thread(new System.Threading.ThreadStart(go));
        thread.IsBackground = true;
        thread.Start();
        return true;
    }

    public void go() {
        while (true) {
            try {
                i = 0;
                // Clears the records that were published in the previous pass, so observers must
                // read them within about 100 ms of Notify.
                while (i < logRecord.Count) {
                    tempBioStation = (BioStation)logRecord[i];
                    tempBioStation.ClearLogRecord();
                    i++;
                }
                logRecord.Clear();
                i = 0;
                while (i < bioStation.Count) {
                    tempBioStation = (BioStation)bioStation[i];
                    try {
                        numOfLog = tempBioStation.readLogCache();
                    } catch {
                        // An exception from a read ends the polling thread.
                        return;
                    }
                    if (numOfLog > 0) {
                        logRecord.Add(bioStation[i]);
                        State = (int)checkState.connected;
                    }
                    // Runs after each read, with tempBioStation still pointing at the station that
                    // was just read.
                    LanCheck(numOfLog);
                    i++;
                }
                if (logRecord.Count > 0) {
                    Notify();
                }
                System.Threading.Thread.Sleep(100);
            } catch (System.Exception ex) {
                System.Console.WriteLine(ex);
                // Any other error closes and drops every station, and the loop then keeps
                // running with nothing to poll.
                closeConnection();
                bioStation.Clear();
            }
        }
    }

    private void LanCheck(int numOfLog) {
        // Acts only on failed reads, and only when a first LAN address is stored. Codes -101, -102
        // and -105 search the LAN again and -104 drops the station; any negative code sets State
        // to disconnected.
        if (numOfLog < 0 && m_DeviceAddr[0] != 0u) {
            try {
                int stations = bioStation.Count;
                switch (numOfLog) {
                case -102:
                    openSocket();
                    LanInfo(ref m_NumOfDevice, m_DeviceID, m_DeviceType, m_DeviceAddr);
                    System.Console.WriteLine("바이오스테이션 재 연결 시도");
                    break;
                case -101:
                    openSocket();
                    LanInfo(ref m_NumOfDevice, m_DeviceID, m_DeviceType, m_DeviceAddr);
                    System.Console.WriteLine("바이오스테이션 재 연결 시도");
                    break;
                case -104:
                    // Closes the failed station and drops it; the others are polled on.
                    tempBioStation.closeConnection();
                    bioStation.Remove(tempBioStation);
                    System.Console.WriteLine("바이오스테이션 연결 해제");
                    break;
                case -105:
                    openSocket();
                    LanInfo(ref m_NumOfDevice, m_DeviceID, m_DeviceType, m_DeviceAddr);
                    System.Console.WriteLine("바이오스테이션 재 연결 시도");
                    break;
                }
                // The failed station is closed and gives way to the terminals that openSocket
                // found again.
                if (bioStation.Count > stations) {
                    tempBioStation.closeConnection();
                    bioStation.Remove(tempBioStation);
                }
                State = (int)checkState.disconnected;
            } catch (System.Exception ex) {
                System.Console.WriteLine("바이오스테이션 연결 끊김 : " + ex);
            }
        }
    }

    public System.Collections.ArrayList LogRecord {
        get {
            return logRecord;
        }
    }

    public int NumOfLog {
        get {
            return numOfLog;
        }
    }

    /// <summary>
    /// The live list of open stations, shared with the polling thread.
    /// </summary>
    public System.Collections.ArrayList BioStation {
        get {
            return bioStation;
        }
    }

    /// <summary>
    /// Returns true even when capture was never started.
    /// </summary>
    public override bool stopCapture() {
        if (thread != null) {
            thread.Abort();
        }
        return true;
    }

    public enum checkState : int {
        disconnected = -1,
        connected = 0,
    }
}
