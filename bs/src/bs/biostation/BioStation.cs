/*
 * Wraps one open terminal connection, identified by an SDK handle and a port label, and reads its
 * log cache into managed records. The constructor allocates an unmanaged buffer sized for
 * CACHESIZE log records; readLogCache has the SDK fill it, then copies each record into LogRecord,
 * where records pile up until ClearLogRecord is called. The static selectedDevice picks the read
 * call for every instance, and the port label picks the close call.
 */
namespace bs.biostation;
public class BioStation {
    private int handle;
    private System.Collections.ArrayList logRecord;
    private int numOfLog;
    private string port;
    /// <summary>
    /// Unmanaged buffer owned by this instance; it is only freed in the finalizer.
    /// </summary>
    private System.IntPtr buf;
    public const int CACHESIZE = 64;
    /// <summary>
    /// Shared by all instances: 10 selects BS_ReadLogCacheEx, and any other value selects
    /// BS_ReadLogCache.
    /// </summary>
    public static int selectedDevice;

    public BioStation(int handle, string port) {
        this.handle = handle;
        this.port = port;
        logRecord = new System.Collections.ArrayList();
        numOfLog = 0;
        buf = System.Runtime.InteropServices.Marshal.AllocHGlobal(CACHESIZE * System.Runtime.InteropServices.Marshal.SizeOf(typeof(bs.biostation.sdk.BSSDK.BSLogRecord)));
    }

    ~BioStation() {
        System.Runtime.InteropServices.Marshal.FreeHGlobal(buf);
    }

    /// <summary>
    /// "USB" closes through the USB call, "TCP" or "1470" through the socket call, and anything
    /// else, such as "COM3", through the serial call.
    /// </summary>
    public bool closeConnection() {
        if (port == "USB") {
            bs.biostation.sdk.BSSDK.BS_CloseUSB(handle);
        } else if (port == "TCP" || port == "1470") {
            bs.biostation.sdk.BSSDK.BS_CloseSocket(handle);
        } else {
            bs.biostation.sdk.BSSDK.BS_CloseSerial(handle);
        }
        return true;
    }

    public int readLogCache() {
        int result;
        if (selectedDevice == 0) {
            result = bs.biostation.sdk.BSSDK.BS_ReadLogCache(handle, ref numOfLog, buf);
        } else if (selectedDevice == 10) {
            result = bs.biostation.sdk.BSSDK.BS_ReadLogCacheEx(handle, ref numOfLog, buf);
        } else {
            result = bs.biostation.sdk.BSSDK.BS_ReadLogCache(handle, ref numOfLog, buf);
        }
        // On a negative result, the error code is returned and nothing is added to LogRecord.
        if (result < 0) {
            System.Console.WriteLine("BS_ReadLogCache Error : " + result.ToString());
            return result;
        }
        int recordSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(bs.biostation.sdk.BSSDK.BSLogRecord));
        // Records sit back to back in buf, so with 3 records of size S they are read at offsets 0,
        // S and 2S.
        for (int index = 0; index < numOfLog; index++) {
            bs.biostation.sdk.BSSDK.BSLogRecord record = (bs.biostation.sdk.BSSDK.BSLogRecord)System.Runtime.InteropServices.Marshal.PtrToStructure(new System.IntPtr(buf.ToInt64() + (long)index * recordSize), typeof(bs.biostation.sdk.BSSDK.BSLogRecord));
            logRecord.Add(record);
        }
        // Returns only this read's count, while LogRecord may still hold records from earlier
        // reads.
        return numOfLog;
    }

    public void ClearLogRecord() {
        numOfLog = 0;
        logRecord.Clear();
    }

    public int Handle {
        get {
            return handle;
        }
    }

    public System.Collections.ArrayList LogRecord {
        get {
            return logRecord;
        }
    }

    public string Port {
        get {
            return port;
        }
    }
}
