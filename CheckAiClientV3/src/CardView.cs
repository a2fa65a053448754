using CheckAiSettings;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Mifare_NFC_Controller;
using System.Drawing.Imaging;








#pragma warning disable CS0618 // 형식 또는 멤버는 사용되지 않습니다.




namespace CheckAiClientV3
{
    /// <summary>
    /// User control that hosts either the result browser or a ReaderView and owns every card input
    /// path. Several of its public fields are read and set by the nested SF3000indirect class and
    /// by the camera windows.
    /// </summary>
    public class CardView : UserControl, IBaseView
    {
        /// <summary>
        /// Only StartPortSetting writes this flag, and it only sets it to true. While it is true,
        /// each serial read also raises OnSetPort with that read's port number before the card is
        /// sent.
        /// </summary>
        bool _bPortSetting;
        public bs.biostation.BioStationController bioStationController;
        public int RunDelay = 1;

        /// <summary>
        /// Cleared when the page reports a login through setAiCodeWithLogin, and on load in
        /// reader-only mode, where no page is shown.
        /// </summary>
        public bool bCheckFirstLogin = true;

        #region Delegate & Event
        private delegate void DelegateDataTerminalReady(int intPeriod);
        /// <summary>
        /// Matches ExecuteHTMLScript's signature so that the method can queue itself onto the UI
        /// thread through BeginInvoke.
        /// </summary>
        private delegate void DelegateExecuteScript(string strScriptName, string strParam);

        public delegate void SetPort(int iPort);

        /// <summary>
        /// Raised from DataReceive on the serial port's event thread, not the UI thread, so a
        /// subscriber that touches controls has to marshal the call itself.
        /// </summary>
        public event SetPort OnSetPort;

        #endregion

        #region Private Variables

        /// <summary>
        /// One field per COM port: _SerialPortN always opens COMN, and N is the port number that
        /// DataReceive, SetDataTerminalReady and PortCheck use. The initial instances are never
        /// opened; the Settings setter disposes them and replaces only the ports whose UsePortN is
        /// Use.
        /// </summary>
        private SerialPort _SerialPort1 = new SerialPort();
        private SerialPort _SerialPort2 = new SerialPort();
        private SerialPort _SerialPort3 = new SerialPort();
        private SerialPort _SerialPort4 = new SerialPort();
        private SerialPort _SerialPort5 = new SerialPort();
        private SerialPort _SerialPort6 = new SerialPort();
        private SerialPort _SerialPort7 = new SerialPort();
        private SerialPort _SerialPort8 = new SerialPort();
        /// <summary>
        /// Watchdog thread that runs DummySend. The Settings setter creates it once, on the first
        /// non-null assignment.
        /// </summary>
        private Thread mThreadSend;
        /// <summary>
        /// Set by DummySend just before it starts a PortCheck pass and cleared at the end of that
        /// pass. DummySend therefore starts a new pass only after the previous one has finished.
        /// </summary>
        public bool CheckThread;
        /// <summary>
        /// Polled from nfcTimer_Tick once InitDevices has called InitDevice on it.
        /// </summary>
        public MifareClassic1K4K nfc = new MifareClassic1K4K();
        public Thread nfcThread;
        public Mutex nfcMutex = new Mutex();
        /// <summary>
        /// Card numbers with an NFC check-in in progress. nfcTimer_Tick adds a card before the
        /// request, and ExecuteCardNumber's finally removes it on whichever thread ran the request,
        /// so both add and remove lock on the list itself.
        /// </summary>
        public List<string> nowProcNFCCard = new List<string>();
        /// <summary>
        /// A Windows Forms timer, so Tick runs on the UI thread. Interval is not set here and keeps
        /// the 100 ms default; InitDevices subscribes the handler and starts the timer.
        /// </summary>
        public System.Windows.Forms.Timer nfcTimer = new System.Windows.Forms.Timer();

        /// <summary>
        /// Backing field of CardNumber: the last card number seen from any input, written from
        /// several threads without a lock.
        /// </summary>
        private string _strCardNumber;
        /// <summary>
        /// Port label of the last read. DataReceive stores the COM number, nfcTimer_Tick stores
        /// "101" or "102", and the history thread stores "1", "2", "1000" or "2000".
        /// captureCameraWithFS reads it.
        /// </summary>
        private string _portNumber;
        private CheckAiSettingsXSD _Settings;
        /// <summary>
        /// JPEG quality handed to the encoder in SaveImageAndGetToSend. Both constructors parse it
        /// with Convert.ToInt32, which throws FormatException for text that is not a number.
        /// </summary>
        private long _camQuality;
        /// <summary>
        /// Width, despite the name, of the bitmap every captured frame is redrawn into before it is
        /// saved; _camHeight gives the height.
        /// </summary>
        private int _camWeight;
        private int _camHeight;
        /// <summary>
        /// Set by setMultiViewEnable, by ShowWebcam2 and ShowWebcamf (true) and by both CloseWebcam
        /// methods (false).
        /// </summary>
        private bool bCheckMultiReadEnable;

        /// <summary>
        /// COM number of the last serial read, or 0 before any. The NFC and history camera paths
        /// pass it as nReadPort, so their camera choice follows whatever port last delivered data.
        /// </summary>
        public int nWhatSerialPortRead = 0;

        /// <summary>
        /// Camera-path thread of the latest serial read. Each read overwrites the reference;
        /// earlier threads keep running as background threads.
        /// </summary>
        private Thread th;
        /// <summary>
        /// A live frmcamwindow1 selects the camera path for serial, NFC and history reads.
        /// frmcamwindow2 then adds a second image and changes the NFC and history port labels.
        /// </summary>
        public frmCamWindow frmcamwindow1 = null;
        public frmCamWindow frmcamwindow2 = null;

        /// <summary>
        /// Hidden window that receives raw keyboard input for the USB reader. The constructor
        /// registers its handle when Type is 8.
        /// </summary>
        private CheckAiClientV3.Class.RawInputReceiverWindow window = new CheckAiClientV3.Class.RawInputReceiverWindow();
        /// <summary>
        /// Characters from the USB reader collected since the last Enter key; the raw input handler
        /// reads and resets them.
        /// </summary>
        string usbCardNumber = "";

        public string SettingsFilePath = Util.getValue("SettingFilePath");
        /// <summary>
        /// Characters allowed in a serial card number; DataReceive drops every other character of
        /// the received text.
        /// </summary>
        string ValidCardNumber = Util.getValue("ValidCardNumber");
        /// <summary>
        /// Separator between the part of the server reply shown on the page and the rest.
        /// </summary>
        string Delimiter = Util.getValue("Delimiter");
        string SubDelimiter = Util.getValue("SubDelimiter");

        /// <summary>
        /// Set through setMainView. InitDevices calls setCamInit on it when AutoCam is 1, so it has
        /// to be assigned before the page finishes loading.
        /// </summary>
        private frmMain mainForm;
        /// <summary>
        /// History-file watcher created by InitDevices when Type is 0 or 3 and KJType is 0, 1 or 2.
        /// </summary>
        public SF3000indirect sf;

        public bool _bOnlyReader = false;
        /// <summary>
        /// Last OnlyReaderViewOption value applied. The Settings setter rebuilds readerView
        /// whenever the configured option differs from this stored value.
        /// </summary>
        string readerViewOption = "";

        /// <summary>
        /// Exists only in reader-only mode. ExecuteHTMLScript sends results here instead of to the
        /// browser.
        /// </summary>
        private ReaderView readerView;
        /// <summary>
        /// Created in CardView_Load outside reader-only mode. ExecuteHTMLScript runs its scripts
        /// here.
        /// </summary>
        private CefSharp.WinForms.ChromiumWebBrowser webView1;

        #endregion Private Variables

        #region Api
        [DllImport("wininet.dll", SetLastError = true)]
        private static extern bool InternetGetConnectedState(out int lpdwFlags,
        int dwReserved);


        #endregion

        /// <summary>
        /// Turns on auto port assignment. From then on, each serial read reports its port through
        /// OnSetPort.
        /// </summary>
        public void StartPortSetting()
        {
            _bPortSetting = true;
        }

        #region NFC
        NFC.ITagListener nfcTagListener;
        /// <summary>
        /// Holds the connection of the last Mifare Classic 1K tag reported by the discovery
        /// manager, or null once a tag is removed.
        /// </summary>
        NFC.Mifare.MifareConnection nfcMifareConnection = null;
        /// <summary>
        /// Called on the UI thread by the history watcher. The card number and port label are
        /// copied into locals before the thread starts, so the capture keeps this record's values
        /// even if the watcher overwrites the fields for the next line. nWhatSerialPortRead is read
        /// only when the thread runs.
        /// </summary>
        public void captureCameraWithFS()
        {
            string strCardNumber = CardNumber, strPortNumber = _portNumber;
            new Thread(() => ExecuteCardNumberWithImages(strCardNumber, strPortNumber, nWhatSerialPortRead)) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Each tick handles at most one new card. The tick returns early unless the reader
        /// connects to a card that was not already connected on an earlier tick, that card passes
        /// the status check and key A authentication, and a non-empty number can be read from it.
        /// Because a card left on the reader counts as already connected, it is sent once.
        /// </summary>
        private void nfcTimer_Tick(object sender, EventArgs e)
        {
            // Taken before ConnectToCard runs, so it tells whether a card was already connected
            // going into this tick.
            var isPrevCardInside = nfc.IsConnectedToCard;

            int rt = nfc.ConnectToCard();

            // A nonzero result means no card connected on this tick; polling simply tries again on
            // the next one.
            if (rt != 0)
            {
                return;
            }
            // 닿은 단말이 이전에도 닿아 있었던거면 넘어감
            else if (isPrevCardInside)
            {
                return;
            }

            // 카드떼셈?
            if (nfc.CheckCard() == unchecked((int)0x80100023))
            {
                // CheckCard returned the status that the log records as the card being lifted, so
                // nothing is read.
                Logger.Instance.WriteLog("NFC:: 카드 뗌");
                return;
            }

            // The data block can only be read after authentication, so a failed attempt ends the
            // tick with just a log entry.
            if (!nfc.DoAuth('A', "4", "0"))
            {
                Logger.Instance.WriteLog("NFC:: 인증 실패");
                return;
            }
            string cardid = "";

            // The number is stored on the card as text padded with NUL characters, which
            // Trim('\x0') strips: a block holding "1234" followed by twelve NULs gives "1234".
            nfc.readDataBlock(4, 16, out cardid);
            cardid = cardid.Trim('\x0');
            // An empty first read is retried up to five times, 50 ms apart. The retries block the
            // UI thread for at most about a quarter of a second.
            if (cardid == "")
            {
                int cnt = 0;
                for (int i = 0; i < 5; i++)
                {
                    nfc.readDataBlock(4, 16, out cardid);
                    cardid = cardid.Trim('\x0');
                    if (cardid != "")
                    {
                        break;
                    }
                    cnt = i;
                    System.Threading.Thread.Sleep(50);
                }

                Console.WriteLine("nfc 인증 실패 시도 횟수 : " + cnt);
            }


            Logger.Instance.WriteLog("NFC:: 인증 성공. CardNumber : " + cardid);

            // If the retries still give an empty number, nothing is sent.
            if (cardid != "")
            {
                // The beep comes before the duplicate check, so a card whose check-in is still in
                // progress beeps but is not sent again.
                nfc.makeBeep(0, 1);
                CardNumber = cardid;
                if (nowProcNFCCard.Contains(CardNumber))
                {
                    return;
                }
                else
                {
                    // Camera path: the label is "101" with one camera window and "102" when window
                    // 2 exists. The request runs synchronously on the UI thread, and this path
                    // does not mark the card in nowProcNFCCard.
                    if ((frmcamwindow1 != null && !frmcamwindow1.IsDisposed))
                    {
                        _portNumber = "101";

                        if (frmcamwindow2 != null)
                        {
                            _portNumber = "102";
                        }
                        ExecuteCardNumberWithImages(cardid, _portNumber, nWhatSerialPortRead);
                    }
                    else
                    {
                        // The card is marked before the request and released in
                        // ExecuteCardNumber's finally. The request runs synchronously on this tick
                        // with port "1".
                        lock (nowProcNFCCard) nowProcNFCCard.Add(cardid);
                        ExecuteCardNumber(cardid, Util.getValue("AiCode"), "1", null);
                    }

                }

            }
        }

        /// <summary>
        /// Creates the discovery manager, waits 300 ms, subscribes the detect and remove handlers
        /// that keep nfcMifareConnection current, and starts a listener for Mifare Classic 1K tags.
        /// </summary>
        public void initNFCLib()
        {
            NFC.NfcDiscoveryManager.CreateInstance();
            Thread.Sleep(300);

            //add listeners when card gets connected and disconnected
            NFC.NfcDiscoveryManager.OnTagDetected += NfcDiscoveryManager_OnTagDetected;
            NFC.NfcDiscoveryManager.OnTagRemoved += NfcDiscoveryManager_OnTagRemoved;

            // Start to detect Mifare card connections
            nfcTagListener = NFC.NfcDiscoveryManager.StartTagReader(NFC.NfcTargetType.MifareStd1k);
        }

        /// <summary>
        /// Listener-event counterpart of NfcDiscoveryManager_OnTagRemoved; clears the kept
        /// connection.
        /// </summary>
        private void nfcTagListener_OnTargetRemoved(object sender, NFC.NfcListenerEventArgs args)
        {
            nfcMifareConnection = null;
        }

        /// <summary>
        /// Listener-event counterpart of NfcDiscoveryManager_OnTagDetected. Its args arrive as the
        /// base type and are cast to NfcTagEventArgs to read CardType and Connection.
        /// </summary>
        private void nfcTagListener_OnTargetDetected(object sender, NFC.NfcListenerEventArgs args)
        {
            //It is detected for every card type and we must ignore ones we don't want.
            if (((NFC.NfcTagEventArgs)args).CardType == NFC.NfcTargetType.MifareStd1k)
            {
                nfcMifareConnection = (NFC.Mifare.MifareConnection)((NFC.NfcTagEventArgs)args).Connection;
                nfcMifareConnection.Transceive(new byte[0]);
            }
        }


        private void NfcDiscoveryManager_OnTagRemoved(object sender, NFC.NfcTagEventArgs args)
        {
            nfcMifareConnection = null;
        }

        /// <summary>
        /// Only a Mifare Classic 1K connection is kept in nfcMifareConnection. OnTagRemoved sets it
        /// back to null, so null means no card is connected.
        /// </summary>
        private void NfcDiscoveryManager_OnTagDetected(object sender, NFC.NfcTagEventArgs args)
        {
            //It is detected for every card type and we must ignore ones we don't want.
            if (args.CardType == NFC.NfcTargetType.MifareStd1k)
            {
                nfcMifareConnection = (NFC.Mifare.MifareConnection)args.Connection;
                nfcMifareConnection.Transceive(new byte[0]);
            }
        }
        #endregion

        #region 생성자
        /// <summary>
        /// Standard constructor. It reads the camera settings, and when Type is "8" it wires the
        /// raw input window to the USB reader. In that mode each key-up from the device named "RFID
        /// Reader" appends one character, and Enter sends the collected number with port "1".
        /// </summary>
        public CardView()
        {
            InitializeComponent();

            _camQuality = Convert.ToInt32(Util.getValue("Quality"));
            _camWeight = Convert.ToInt32(Util.getValue("CamWeight"));
            _camHeight = Convert.ToInt32(Util.getValue("CamHeight"));

            if (Util.getValue("Type").Equals("8"))
            {
                window.Input += (sender, e) => {
                    try
                    {
                        var data = e.Data;
                        var structure = e.Data.ToStructure();
                        // Groups: 1 keyboard, 2 WParam, 3 key code, 4 scan code, 5 flags. For text
                        // such as "Keyboard: 0, WParam: 0, Key: 49, ScanCode: 2, Flags: Up", group
                        // 3 is "49" and group 5 is "Up".
                        string pattern = @"Keyboard:\s*(\d+),\s*WParam:\s*(\d+).*Key:\s*(\d+),\s*ScanCode:\s*(\d+),\s*Flags:\s*(\w+)";

                        // All keyboards are registered below, so input from any device whose
                        // manufacturer name is not "RFID Reader" is ignored here.
                        if (data.Device.ManufacturerName == "RFID Reader")
                        {
                            Logger.Instance.WriteLog("data toString :: " + data);

                            Match match = Regex.Match(data.ToString(), pattern);

                            if (!match.Success)
                            {
                                Logger.Instance.WriteLog("RFID Reader :: 입력 문자열이 예상 형식과 다릅니다.");
                                return;
                            }

                            // Only entries whose flags text is "Up" are used, so each key adds at
                            // most one character.
                            if (match.Groups[5].Value == "Up")
                            {
                                if (int.Parse(match.Groups[3].Value) == (int)Keys.Enter)
                                {
                                    // Sent synchronously on the raw input window's thread through
                                    // the object overload of ExecuteCardNumber, with port "1".
                                    CheckInRequest request = new CheckInRequest(usbCardNumber, Util.getValue("AiCode"), "1");
                                    Logger.Instance.WriteLog("ExecuteCardNumber Start cardNumber :: " + usbCardNumber);
                                    ExecuteCardNumber(request);


                                    // The buffer is cleared after the request returns. The inner
                                    // overload catches its own errors, so a failed request clears
                                    // it too.
                                    usbCardNumber = "";
                                    Logger.Instance.WriteLog("ExecuteCardNumber End");
                                }
                                else
                                {
                                    // The key code is turned into a character directly. Digit keys
                                    // have virtual-key codes equal to their ASCII codes, so keys
                                    // 49, 50 and 51 followed by Enter (13) send "123".
                                    usbCardNumber += Convert.ToChar(int.Parse(match.Groups[3].Value)).ToString();
                                }
                            }

                        }

                    }
                    catch (Exception ex)
                    {
                        // A failed parse or a bad key code is logged, and that key is dropped
                        // without clearing the buffer.
                        Logger.Instance.WriteLog("USB Reader Error - " + ex.Message);
                    }


                };
                try
                {


                    // InputSink lets the hidden window receive keyboard input even when the
                    // application is not in the foreground. A registration failure is logged and
                    // leaves the USB reader unused.
                    Linearstar.Windows.RawInput.RawInputDevice.RegisterDevice(Linearstar.Windows.RawInput.HidUsageAndPage.Keyboard,
                        Linearstar.Windows.RawInput.RawInputDeviceFlags.InputSink, window.Handle);
                }
                catch (Exception ex)
                {
                    Logger.Instance.WriteLog("USB Reader Register Device Error - " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Reader-only constructor. It reads the camera settings and, in reader-only mode, adds a
        /// ReaderView in place of the browser; it does not set up the USB raw input.
        /// </summary>
        public CardView(bool bOnlyReaderMode)
        {
            InitializeComponent();

            _camQuality = Convert.ToInt32(Util.getValue("Quality"));
            _camWeight = Convert.ToInt32(Util.getValue("CamWeight"));
            _camHeight = Convert.ToInt32(Util.getValue("CamHeight"));

            _bOnlyReader = bOnlyReaderMode;

            if (_bOnlyReader)
            {
                readerView = new ReaderView();
                this.Controls.Add(readerView);
            }
        }

        /// <summary>
        /// Size of the ReaderView if one exists, otherwise of this control.
        /// </summary>
        public Size ReaderViewSize
        {
            get
            {
                if (readerView != null)
                    return readerView.Size;
                return this.Size;
            }
        }
        #endregion 생성자

        public void setMultiViewEnable(bool bCheckMultiReadEnable)
        {
            this.bCheckMultiReadEnable = bCheckMultiReadEnable;
        }

        #region Property
        /// <summary>
        /// Assigning null only stores it. A non-null value disposes all eight ports, then opens
        /// COMN for each port marked Use, with the configured baud rate, parity, data bits and stop
        /// bits. It also starts the watchdog thread and rebuilds ReaderView when its option has
        /// changed.
        /// </summary>
        public CheckAiSettingsXSD Settings
        {
            get
            {
                return _Settings;
            }
            set
            {
                _Settings = value;
                if (_Settings != null)
                {
                    // Disposing closes any open port, which releases the COM handles before the
                    // same port names are opened again below.
                    if (_SerialPort1 != null)
                    {
                        _SerialPort1.Dispose();
                    }
                    if (_SerialPort2 != null)
                    {
                        _SerialPort2.Dispose();
                    }
                    if (_SerialPort3 != null)
                    {
                        _SerialPort3.Dispose();
                    }
                    if (_SerialPort4 != null)
                    {
                        _SerialPort4.Dispose();
                    }
                    if (_SerialPort5 != null)
                    {
                        _SerialPort5.Dispose();
                    }
                    if (_SerialPort6 != null)
                    {
                        _SerialPort6.Dispose();
                    }
                    if (_SerialPort7 != null)
                    {
                        _SerialPort7.Dispose();
                    }
                    if (_SerialPort8 != null)
                    {
                        _SerialPort8.Dispose();
                    }


                    // Each port has its own IOException handler, so a port that does not exist is
                    // logged and the others still open. Any other exception, for example
                    // UnauthorizedAccessException from a port already in use or a FormatException
                    // from BitSec, reaches the outer handler and skips the remaining ports.
                    try
                    {
                        try
                        {
                            if (_Settings.UsePort1 == UseYN.Use)
                            {
                                // BitSec is the baud rate as text, such as "9600". The
                                // DataReceived handler is attached before Open so that the first
                                // data after opening is not missed.
                                _SerialPort1 = new SerialPort("COM1", Convert.ToInt32(Settings.BitSec), Parity, Convert.ToInt32(Settings.DataBit), StopBits);
                                _SerialPort1.DataReceived += new SerialDataReceivedEventHandler(_SerialPort1_DataReceived);
                                _SerialPort1.Open();
                            }
                        }
                        catch (IOException ex)
                        {
                            Logger.Instance.WriteLog("Settings::SerialPort NOT Exists (" +ex.Message + ")");
                        }
                        try
                        {
                            if (_Settings.UsePort2 == UseYN.Use)
                            {
                                _SerialPort2 = new SerialPort("COM2", Convert.ToInt32(Settings.BitSec), Parity, Convert.ToInt32(Settings.DataBit), StopBits);
                                _SerialPort2.DataReceived += new SerialDataReceivedEventHandler(_SerialPort2_DataReceived);
                                _SerialPort2.Open();
                            }
                        }catch(IOException ex)
                        {
                            Logger.Instance.WriteLog("Settings::SerialPort NOT Exists (" + ex.Message + ")");
                        }
                        try
                        {
                            if (_Settings.UsePort3 == UseYN.Use)
                            {
                                _SerialPort3 = new SerialPort("COM3", Convert.ToInt32(Settings.BitSec), Parity, Convert.ToInt32(Settings.DataBit), StopBits);
                                _SerialPort3.DataReceived += new SerialDataReceivedEventHandler(_SerialPort3_DataReceived);
                                _SerialPort3.Open();
                            }
                        }
                        catch (IOException ex)
                        {
                            Logger.Instance.WriteLog("Settings::SerialPort NOT Exists (" + ex.Message + ")");
                        }
                        try
                        {
                            if (_Settings.UsePort4 == UseYN.Use)
                            {
                                _SerialPort4 = new SerialPort("COM4", Convert.ToInt32(Settings.BitSec), Parity, Convert.ToInt32(Settings.DataBit), StopBits);
                                _SerialPort4.DataReceived += new SerialDataReceivedEventHandler(_SerialPort4_DataReceived);
                                _SerialPort4.Open();
                            }
                        }catch(IOException ex)
                        {
                            Logger.Instance.WriteLog("Settings::SerialPort NOT Exists (" + ex.Message + ")");
                        }
                        try
                        {
                            if (_Settings.UsePort5 == UseYN.Use)
                            {
                                _SerialPort5 = new SerialPort("COM5", Convert.ToInt32(Settings.BitSec), Parity, Convert.ToInt32(Settings.DataBit), StopBits);
                                _SerialPort5.DataReceived += new SerialDataReceivedEventHandler(_SerialPort5_DataReceived);
                                _SerialPort5.Open();
                            }
                        }catch(IOException ex)
                        {
                            Logger.Instance.WriteLog("Settings::SerialPort NOT Exists (" +ex.Message + ")");
                        }
                        try
                        {
                            if (_Settings.UsePort6 == UseYN.Use)
                            {
                                _SerialPort6 = new SerialPort("COM6", Convert.ToInt32(Settings.BitSec), Parity, Convert.ToInt32(Settings.DataBit), StopBits);
                                _SerialPort6.DataReceived += new SerialDataReceivedEventHandler(_SerialPort6_DataReceived);
                                _SerialPort6.Open();
                            }
                        }catch(IOException ex)
                        {
                            Logger.Instance.WriteLog("Settings::SerialPort NOT Exists (" +ex.Message + ")");
                        }
                        try
                        {
                            if (_Settings.UsePort7 == UseYN.Use)
                            {
                                _SerialPort7 = new SerialPort("COM7", Convert.ToInt32(Settings.BitSec), Parity, Convert.ToInt32(Settings.DataBit), StopBits);
                                _SerialPort7.DataReceived += new SerialDataReceivedEventHandler(_SerialPort7_DataReceived);
                                _SerialPort7.Open();
                            }
                        }catch(IOException ex)
                        {
                            Logger.Instance.WriteLog("Settings::SerialPort NOT Exists (" + ex.Message + ")");
                        }
                        try
                        {
                            if (_Settings.UsePort8 == UseYN.Use)
                            {
                                _SerialPort8 = new SerialPort("COM8", Convert.ToInt32(Settings.BitSec), Parity, Convert.ToInt32(Settings.DataBit), StopBits);
                                _SerialPort8.DataReceived += new SerialDataReceivedEventHandler(_SerialPort8_DataReceived);
                                _SerialPort8.Open();
                            }
                        }catch(IOException ex)
                        {
                            Logger.Instance.WriteLog("Settings::SerialPort NOT Exists (" + ex.Message + ")");
                        }
                    }
                    catch (Exception ex)
                    {
                        SetLogMessage("Exception", ex.ToString());
                    }
                    try
                    {
                        // The watchdog thread starts on the first non-null assignment only; later
                        // assignments leave the running thread in place. It is a background thread,
                        // so it does not keep the process alive once the main form has closed.
                        if (mThreadSend == null)
                        {

                            mThreadSend = new Thread(new ThreadStart(DummySend)) { IsBackground = true };
                            if (mThreadSend != null) mThreadSend.Start();
                        }
                    }
                    catch (Exception ex)
                    {
                        SetLogMessage("Exception", ex.ToString());
                    }

                    // A rebuilt ReaderView receives the new settings at once. If the option has
                    // not changed, the existing view keeps the settings it had.
                    if (readerView != null)
                    {
                        var option = Util.getValue("OnlyReaderViewOption");
                        if (!option.Equals(readerViewOption))
                        {
                            readerViewOption = option;
                            readerView.Dispose();
                            readerView = new ReaderView();
                            this.Controls.Add(readerView);
                            readerView.Settings = value;
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Case-insensitive match of the configured parity text, so "even" gives Parity.Even. Any
        /// other text, and a null Settings, give Parity.None.
        /// </summary>
        private Parity Parity
        {
            get
            {
                Parity parity = System.IO.Ports.Parity.None;
                if (Settings != null)
                {
                    switch (Settings.Parity.ToUpper())
                    {
                        case "NONE":
                            parity = Parity.None;
                            break;
                        case "MARK":
                            parity = Parity.Mark;
                            break;
                        case "EVEN":
                            parity = Parity.Even;
                            break;
                        case "ODD":
                            parity = Parity.Odd;
                            break;
                        case "SPACE":
                            parity = Parity.Space;
                            break;
                        default:
                            parity = Parity.None;
                            break;
                    }
                }
                return parity;
            }
        }

        /// <summary>
        /// Maps the configured stop-bit text ("1", "1.5", "2", "0") to the StopBits value. Any
        /// other text, and a null Settings, give StopBits.One.
        /// </summary>
        private StopBits StopBits
        {
            get
            {
                StopBits stopBits = System.IO.Ports.StopBits.One;
                if (Settings != null)
                {
                    switch (Settings.StopBit)
                    {
                        case "1":
                            stopBits = StopBits.One;
                            break;
                        case "1.5":
                            stopBits = StopBits.OnePointFive;
                            break;
                        case "2":
                            stopBits = StopBits.Two;
                            break;
                        case "0":
                            stopBits = StopBits.None;
                            break;
                        default:
                            stopBits = StopBits.One;
                            break;
                    }
                }
                return stopBits;
            }
        }

        /// <summary>
        /// Last character of the configured port name, so "COM3" gives "3". Without Settings it is
        /// "1".
        /// </summary>
        private string SerialPortNumber
        {
            get
            {
                string port = "1";
                if (Settings != null)
                {
                    port = Settings.SerialPort.Substring(Settings.SerialPort.Length - 1, 1);
                }
                return port;
            }
        }

        /// <summary>
        /// Written by the NFC tick, DataReceive, the history thread and the test button, and read
        /// by captureCameraWithFS.
        /// </summary>
        private string CardNumber
        {
            get
            {
                return _strCardNumber;
            }
            set
            {
                _strCardNumber = value;
            }
        }

        #endregion


        #region WindowEvent

        /// <summary>
        /// Loads settings from SettingsFilePath. Assigning Settings opens the serial ports, and
        /// then either the reader-only setup or the browser is prepared.
        /// </summary>
        private void CardView_Load(object sender, EventArgs e)
        {
            try
            {
                CheckAiSettings.ConfigurationSettings configSettings = new CheckAiSettings.ConfigurationSettings(SettingsFilePath);
                Settings = configSettings.CheckAiSettings;



                // In reader-only mode InitDevices runs here and ResultURL is opened through
                // Util.OpenURL; otherwise the embedded browser runs it once its page has loaded.
                if (_bOnlyReader)
                {
                    // No page is shown here, so nothing will report a login; the flag is cleared
                    // right away.
                    bCheckFirstLogin = false;
                    InitDevices();
                    Util.OpenURL(Settings.ResultURL);
                }
                else
                {
                    var settings = new CefSharp.WinForms.CefSettings
                    {
                        CachePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"CEF\Cache")
                    };

                    // CEF is initialized with its cache under the local application data folder
                    // before the browser control is created.
                    CefSharp.Cef.Initialize(settings);

                    webView1 = new CefSharp.WinForms.ChromiumWebBrowser(Settings.ResultURL);
                    // Exposes this control's public methods to the page's script as "cardView",
                    // which is how the page reaches setAiCodeWithLogin.
                    webView1.RegisterJsObject("cardView", this);
                    // CefSharp raises FrameLoadEnd on its own thread, so BeginInvoke moves
                    // InitDevices onto the UI thread, where nfcTimer and the message boxes belong.
                    webView1.FrameLoadEnd += (o, args) => BeginInvoke(new MethodInvoker(InitDevices));

                    //File DL Dir path:
                    var userdownloads = Path.GetDirectoryName(
                    Environment.GetFolderPath
                    (System.Environment.SpecialFolder.Personal));

                    // Downloads go to the folder next to My Documents: a Documents folder at
                    // <profile>\Documents gives <profile>\Downloads.
                    userdownloads = Path.Combine(userdownloads, "Downloads");
                    webView1.DownloadHandler = new BrowserDownloadHandler(userdownloads);

                    if (webView1.IsActivating)
                    {
                        CefSharp.WebBrowserExtensions.SetZoomLevel(webView1, 1);
                    }

                    this.Controls.Add(webView1);
                }
            }
            catch (Exception ex)
            {
                // A failure in either mode, including a missing or unreadable settings file, is
                // only logged; the control stays without devices or browser.
                Logger.Instance.WriteException("CardView_Load", ex);
            }
        }

        #endregion

        #region Private Function
        /// <summary>
        /// Runs on the serial port's event thread, not the UI thread. The port number is recorded
        /// first, for the camera matching of later NFC and history-file reads, and auto port
        /// setting is reported before the card is sent.
        /// </summary>
        private void DataReceive(int port)
        {

            Logger.Instance.WriteLog("DataReceive : Port " + port);

            Thread.Sleep(50); //Data가 완전히 받아지지 않는 경우가 있음 

            nWhatSerialPortRead = port;

            string strCardNumber = "";

            string strData = "";
            switch (port)
            {
                case 1:
                    // The number picks the matching port field. A number outside 1 to 8 leaves
                    // strData empty.
                    strData = _SerialPort1.ReadExisting();
                    break;
                case 2:
                    strData = _SerialPort2.ReadExisting();
                    break;
                case 3:
                    strData = _SerialPort3.ReadExisting();
                    break;
                case 4:
                    strData = _SerialPort4.ReadExisting();
                    break;
                case 5:
                    strData = _SerialPort5.ReadExisting();
                    break;
                case 6:
                    strData = _SerialPort6.ReadExisting();
                    break;
                case 7:
                    strData = _SerialPort7.ReadExisting();
                    break;
                case 8:
                    strData = _SerialPort8.ReadExisting();
                    break;
            }

            Logger.Instance.WriteLog("DataReceive : String : " + strData );
            // Auto port reporting happens before the card is filtered or sent, so a read made
            // during setup still goes on to the server.
            if (_bPortSetting && OnSetPort != null)
            {
                Logger.Instance.WriteLog("DataReceive : Auto Port Setting");
                OnSetPort(port);
            }

            // Only the first camera window waiting for auto port setup receives the port; window 2
            // gets it only when window 1 is not waiting.
            if (frmcamwindow1 != null && frmcamwindow1._bAutoPortSetting)
            {
                Logger.Instance.WriteLog("DataReceive : Auto Port Setting to Cam1");
                frmcamwindow1.finishAutoPortSetting(port);
            }
            else
            if (frmcamwindow2 != null && frmcamwindow2._bAutoPortSetting)
            {
                Logger.Instance.WriteLog("DataReceive : Auto Port Setting to Cam2");
                frmcamwindow2.finishAutoPortSetting(port);
            }
            // Keeps only characters listed in ValidCardNumber, in order. If that setting holds the
            // digits 0 to 9, received text "1234" followed by CR LF becomes "1234"; text with no
            // allowed characters gives an empty number.
            for (int i = 0; i < strData.Length; i++)
            {
                string character = strData.Substring(i, 1);
                if (ValidCardNumber.IndexOf(character) > -1)
                    strCardNumber += character;
            }
            // The shared fields are updated for other paths; the send below uses this call's own
            // copies.
            CardNumber = strCardNumber;

            _portNumber = port.ToString();


            // The camera path takes this read's card and port to its own thread, so a read on
            // another port meanwhile does not replace them.
            if (frmcamwindow1 != null && !frmcamwindow1.IsDisposed)
            {
                th = new Thread(() => ExecuteCardNumberWithImages(strCardNumber, port.ToString(), port));
                th.IsBackground = true;
                th.Start();
            }
            else
            {
                // Without a camera, the request runs synchronously on the serial event thread, and
                // the COM number is sent as the port.
                ExecuteCardNumber(strCardNumber, Util.getValue("AiCode"), port.ToString(), null);
            }


        }
        /// <summary>
        /// Each port's DataReceived handler passes its fixed number to DataReceive.
        /// </summary>
        private void _SerialPort1_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            DataReceive(1);
        }
        private void _SerialPort2_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            DataReceive(2);
        }

        private void _SerialPort3_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            DataReceive(3);
        }
        private void _SerialPort4_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            DataReceive(4);
        }

        private void _SerialPort5_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            DataReceive(5);
        }
        private void _SerialPort6_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            DataReceive(6);
        }

        private void _SerialPort7_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            DataReceive(7);
        }
        private void _SerialPort8_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            DataReceive(8);
        }
        /// <summary>
        /// Same mapping as the _SerialPortN_DataReceived handlers, with a plain EventHandler
        /// signature.
        /// </summary>
        private void RecvData1(object sender, EventArgs e)
        {
            DataReceive(1);
        }
        private void RecvData2(object sender, EventArgs e)
        {
            DataReceive(2);
        }

        private void RecvData3(object sender, EventArgs e)
        {
            DataReceive(3);
        }
        private void RecvData4(object sender, EventArgs e)
        {
            DataReceive(4);
        }

        private void RecvData5(object sender, EventArgs e)
        {
            DataReceive(5);
        }
        private void RecvData6(object sender, EventArgs e)
        {
            DataReceive(6);
        }

        private void RecvData7(object sender, EventArgs e)
        {
            DataReceive(7);
        }
        private void RecvData8(object sender, EventArgs e)
        {
            DataReceive(8);
        }

        /// <summary>
        /// Prefixes the log line with the time to ten-thousandths of a second and the type, for
        /// example "[14:03:07.1234][ReqValue]-CardNum : ...".
        /// </summary>
        private void SetLogMessage(string strType, string message)
        {
            Logger.Instance.WriteLog(String.Format("[{0}][{1}]-{2}", DateTime.Now.ToString("HH:mm:ss.ffff"), strType, message));
        }
        /// <summary>
        /// Sends one check-in and shows the reply. Without images it is a GET with the fields in
        /// the query string; with an image array it is a form POST with the images added. A failure
        /// against ProcessURL is retried once against ProcessURL2, and any later failure is only
        /// logged.
        /// </summary>
        public void ExecuteCardNumber(string strCardNumber, string strAICode, string strPortNumber, Image[] images)
        {
            Logger.Instance.WriteLog("ExecuteCardNumber start");
            try
            {
                StringBuilder logMessage = new StringBuilder(String.Format("CardNum : {0}, AICode : {1}, PortNum : {2}", strCardNumber, strAICode, strPortNumber));

                HttpWebResponse objResponse = null;

                // Values are inserted as they are. Card "1234", AiCode "A1" and port "3" give
                // "cardnum=1234&ai_code=A1&portnum=3".
                string postData = String.Format("cardnum={0}&ai_code={1}&portnum={2}", strCardNumber, strAICode, strPortNumber);

                if (images != null)
                {
                    #region Post 다운로드 했던것도 지워도 될 수 있으니까 주석 처리
                    StringBuilder objPostData = new StringBuilder(postData);

                    // The first non-null image is sent as pimg and any later one as pimg2. With
                    // images[0] null and images[1] set, camera 2's frame goes out as pimg.
                    bool bTryMulti = false;
                    for (int i = 0; i < images.Length; i++)
                    {

                        if (images[i] != null)
                        {
                            if (bTryMulti == false)
                            {
                                bTryMulti = true;
                                objPostData.Append("&pimg=" + SaveImageAndGetToSend(images[i]));
                            }
                            else
                                objPostData.Append("&pimg2=" + SaveImageAndGetToSend(images[i]));

                            logMessage.Append(" Image " + (i + 1));
                        }
                    }

                    SetLogMessage("ReqValue", logMessage.ToString());

                    // An array with no usable image still takes this branch, so the request is a
                    // POST with only the three base fields.
                    byte[] post = Encoding.UTF8.GetBytes(objPostData.ToString());

                    Logger.Instance.WriteLog("ExecuteCardNumber try1");
                    try
                    {
                        HttpWebRequest objRequest = (HttpWebRequest)WebRequest.Create(Settings.ProcessURL);

                        objRequest.Method = "POST";

                        objRequest.ContentType = "application/x-www-form-urlencoded";

                        objRequest.ContentLength = post.Length;

                        Stream dataStream = objRequest.GetRequestStream();

                        dataStream.Write(post, 0, post.Length);

                        dataStream.Close();

                        // GetResponse throws WebException for error status codes such as 404 or
                        // 500, so those responses also lead to the ProcessURL2 attempt below.
                        objResponse = (HttpWebResponse)objRequest.GetResponse();
                    }
                    catch(Exception ex)
                    {
                        Logger.Instance.WriteException("ExecuteCardNumber:Image:Try1 " + Settings.ProcessURL, ex);
                        HttpWebRequest objRequest = (HttpWebRequest)WebRequest.Create(Settings.ProcessURL2);

                        objRequest.Method = "POST";

                        objRequest.ContentType = "application/x-www-form-urlencoded";

                        objRequest.ContentLength = post.Length;

                        Stream dataStream = objRequest.GetRequestStream();

                        dataStream.Write(post, 0, post.Length);

                        dataStream.Close();

                        objResponse = (HttpWebResponse)objRequest.GetResponse();
                    }

                    #endregion
                }
                else
                {
                    SetLogMessage("ReqValue", logMessage.ToString());

                    Logger.Instance.WriteLog("ExecuteCardNumber try1 : " + Settings.ProcessURL + "?" + postData);
                    try
                    {
                        HttpWebRequest objRequest = (HttpWebRequest)WebRequest.Create(Settings.ProcessURL + "?" + postData);

                        objRequest.Method = "GET";
                        // Only the first GET has a 7-second timeout. The ProcessURL2 retry keeps
                        // HttpWebRequest's default timeout of 100 seconds.
                        objRequest.Timeout = 7000;

                        objResponse = (HttpWebResponse)objRequest.GetResponse();
                    }
                    catch(Exception ex)
                    {
                        Logger.Instance.WriteException("ExecuteCardNumber:Plain:Try1 " + Settings.ProcessURL, ex);
                        HttpWebRequest objRequest = (HttpWebRequest)WebRequest.Create(Settings.ProcessURL2 + "?" + postData);

                        objRequest.Method = "GET";

                        objResponse = (HttpWebResponse)objRequest.GetResponse();
                    }
                }

                if (objResponse.StatusCode == HttpStatusCode.OK)
                {
                    // The reply is decoded with Encoding.Default, the system's ANSI code page on
                    // .NET Framework.
                    string strReceiveData = new StreamReader(objResponse.GetResponseStream(), Encoding.Default).ReadToEnd();
                    objResponse.Close();
                    SetLogMessage("RspValue", strReceiveData);

                    string[] arrParams = new string[2];
                    // Splits at the first Delimiter, and only the part before it reaches the page.
                    // With Delimiter "|", "ok|extra" shows "ok". A reply without the delimiter
                    // makes Substring throw; the outer catch logs it and nothing is shown.
                    int nIdx = strReceiveData.IndexOf(Delimiter);
                    arrParams[0] = strReceiveData.Substring(0, nIdx);
                    arrParams[1] = strReceiveData.Substring(nIdx + Delimiter.Length, strReceiveData.Length - (nIdx + Delimiter.Length));

                    ExecuteHTMLScript("RecvEvent", arrParams[0]);
                }
                else
                {
                    Logger.Instance.WriteLog("페이지 호출 오류 : " + objResponse.StatusCode.ToString());
                    objResponse.Close();
                }

            }
            catch (Exception ex)
            {
                Logger.Instance.WriteException("ExecuteCardNumber", ex);
            }finally
            {
                // The in-progress mark is that of this request's card: the shared CardNumber field
                // may hold another reader's card by now.
                lock (nowProcNFCCard)
                    if (nowProcNFCCard.Contains(strCardNumber))
                    {
                        nowProcNFCCard.Remove(strCardNumber);
                    }
            }
        }
        /// <summary>
        /// Entry point for ParameterizedThreadStart, so obj must be a CheckInRequest. The message box
        /// appears only if the cast or the field reads fail, because the inner overload catches its
        /// own errors.
        /// </summary>
        private void ExecuteCardNumber(Object obj)
        {
            try
            {
                CheckInRequest request = (CheckInRequest)obj;

                ExecuteCardNumber(request.strCardNumber, request.strAICode, request.strPortNumber, null);

            }
            catch (Exception ex)
            {
                Console.WriteLine("ExecuteCardNumber", ex);
                Logger.Instance.WriteException("ExecuteCardNumber", ex);

                MessageBox.Show("페이지를 호출할 수 없습니다.\n인터넷 설정을 확인해주세요.", "페이지 호출오류",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }
        /// <summary>
        /// images[0] belongs to camera 1 and images[1] to camera 2. A camera contributes only when
        /// its nPortNum is 0 or equals nReadPort, the serial port read. For NFC and history-file
        /// input, that is nWhatSerialPortRead: whatever the last serial read left, or 0.
        /// </summary>
        private void ExecuteCardNumberWithImages(string strCardNumber, string strPortNumber, int nReadPort)
        {
            try
            {
                Console.WriteLine("PortNumber: {0}", strPortNumber);

                Image[] images = new Image[2];

                if (frmcamwindow1 != null)
                {
                    #region 이미지 획득
                    if (frmcamwindow1.nPortNum == 0 || frmcamwindow1.nPortNum == nReadPort)
                    {
                        // Reading the frame off the UI thread can throw InvalidOperationException.
                        // In that case the frame is read again on the UI thread through Invoke. A
                        // camera gets up to ten attempts, and any other exception gives up on it;
                        // the image then stays null and is left out of the request.
                        for (
                            int i = 0; i < 10; i++)
                        {
                            try
                            {
                                images[0] = frmcamwindow1.GetSaveImg;
                                break;
                            }
                            catch (InvalidOperationException ex1)
                            {
                                Logger.Instance.WriteException("ExecuteCardNumber2::GetImg::Retry", ex1);
                                if (InvokeRequired)
                                {
                                    Logger.Instance.WriteLog("ExecuteCardNumber2::GetImg::Retry::Invoke");
                                    this.Invoke(new MethodInvoker(() => {
                                        images[0] = frmcamwindow1.GetSaveImg;
                                    }));

                                    if (images[0] != null)
                                    {
                                        Logger.Instance.WriteLog("ExecuteCardNumber2::GetImg::Retry::Success");
                                        break;
                                    }
                                }
                            }catch(Exception ex2)
                            {
                                Logger.Instance.WriteException("ExecuteCardNumber2::GetImg", ex2);
                                break;
                            }
                        }
                    }
                    #endregion
                }

                if (frmcamwindow2 != null)
                {
                    #region 이미지 획득:카메라2
                    if (frmcamwindow2.nPortNum == 0 || frmcamwindow2.nPortNum == nReadPort)
                    {
                        Console.WriteLine("Win2 PortNum: {0}, Read: {1}", frmcamwindow2.nPortNum, nReadPort);
                        for (int i = 0; i < 10; i++)
                        {
                            try
                            {
                                images[1] = frmcamwindow2.GetSaveImg;
                                break;
                            }
                            catch (InvalidOperationException ex1)
                            {
                                Logger.Instance.WriteException("ExecuteCardNumber2::GetImg::Retry", ex1);
                                if (InvokeRequired)
                                {
                                    Logger.Instance.WriteLog("ExecuteCardNumber2::GetImg::Retry::Invoke");
                                    this.Invoke(new MethodInvoker(() => {
                                    images[1] = frmcamwindow2.GetSaveImg;
                                    }));

                                    if (images[1] != null)
                                    {
                                        Logger.Instance.WriteLog("ExecuteCardNumber2::GetImg::Retry::Success");
                                        break;
                                    }
                                }
                            }
                            catch (Exception ex2)
                            {
                                Logger.Instance.WriteException("ExecuteCardNumber2::GetImg", ex2);
                                break;
                            }
                        }
                    }
                    #endregion
                }


                // AiCode is read when the request is sent, so a change made by setAiCodeWithLogin
                // applies from the next read.
                ExecuteCardNumber(strCardNumber, Util.getValue("AiCode"), strPortNumber, images);
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteException("ExecuteCardNumber2", ex);
            }
        }

        /// <summary>
        /// Saves the frame as a JPEG file, reads it back and returns its Base64 text with every
        /// byte percent-encoded, ready to be appended to the form body.
        /// </summary>
        private string SaveImageAndGetToSend(Image image)
        {

            // Images go under CAMImage in the current working directory, not the executable's
            // folder. The native image library saves them, so the paths take the system's separator.
            string folderPath = Path.Combine(System.Environment.CurrentDirectory, "CAMImage");

            // 디렉토리(폴더) 존재 유무 체크 및 자동 생성
            if (!(Directory.Exists(folderPath)))
                Directory.CreateDirectory(folderPath);

            // File names carry the time to hundredths of a second and the check-in's thread, so
            // check-ins sent at the same time do not write and read back each other's file.
            string imagePath = Path.Combine(folderPath, DateTime.Now.ToString("yyyyMMddHHmmssff") + "-" + Thread.CurrentThread.ManagedThreadId + ".jpg");

            if (image == null)
            {
                MessageBox.Show("캠으로부터 캡쳐이미지를 저장하지 못하였습니다.\n\n관리자에게 문의해주세요.\nTel) 1500-0000", "오류");
                return "fail";
            }

            // The encoder's quality parameter comes from the Quality setting, on the JPEG scale of
            // 0 to 100.
            EncoderParameters parameters = new EncoderParameters(1);

            parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, _camQuality);

            ImageCodecInfo jgpEncoder = GetEncoderInfo("image/jpeg");

            // The frame is stretched to exactly CamWeight by CamHeight without keeping its aspect
            // ratio: a 1280 by 720 frame drawn into 640 by 480 is squeezed horizontally.
            Bitmap bigimage = new Bitmap(_camWeight, _camHeight,
            PixelFormat.Format32bppArgb);

            Graphics g = Graphics.FromImage(bigimage);
            g.DrawImage(image, new Rectangle(0, 0, _camWeight, _camHeight),
            new Rectangle(0, 0, image.Width, image.Height),
            GraphicsUnit.Pixel);

            g.Dispose();
            // The file remains in CAMImage after it is sent; this method deletes nothing.
            bigimage.Save(imagePath, jgpEncoder, parameters);
            bigimage.Dispose();

            if (string.IsNullOrEmpty(imagePath))
            {
                MessageBox.Show("캠으로부터 캡쳐이미지를 저장하지 못하였습니다.\n\n관리자에게 문의해주세요.\nTel) 1500-0000", "오류");
                return "fail";
            }

            // Each byte of the Base64 text becomes %xx in lowercase hex, so "+", "/" and "="
            // survive form decoding. "QQ==" becomes "%51%51%3d%3d", three characters per Base64
            // character.
            string base64 = Convert.ToBase64String(File.ReadAllBytes(imagePath));

            Encoding utf8 = Encoding.UTF8;
            string str = "";
            foreach (byte s in utf8.GetBytes(base64))
            {
                str += string.Format("%{0:x2}", s);
            }

            return str;

        }


        /// <summary>
        /// Raises DTR on one serial port for a time taken from "first|second" text; only the second
        /// value sets the time. The call blocks its thread for that time.
        /// </summary>
        private void SetDataTerminalReady(string strParam, string strPortNumber)
        {
            try
            {
                string[] arrParam = strParam.Split('|');

                int DTRPeriod = 0;
                int.TryParse(arrParam[0], out DTRPeriod) ;

                int DTRPeriodSleep2 = 0;
                // A missing second part throws IndexOutOfRangeException, and a non-numeric one
                // leaves 0. Both cases end in the catch or in no wait.
                int.TryParse(arrParam[1], out DTRPeriodSleep2);

                SerialPort sPort = null;

                // A port number outside "1" to "8" leaves sPort null; the NullReferenceException
                // that follows is logged by the catch.
                switch (strPortNumber)
                {
                    case "1":
                        sPort = _SerialPort1;
                        break;
                    case "2":
                        sPort = _SerialPort2;
                        break;
                    case "3":
                        sPort = _SerialPort3;
                        break;
                    case "4":
                        sPort = _SerialPort4;
                        break;
                    case "5":
                        sPort = _SerialPort5;
                        break;
                    case "6":
                        sPort = _SerialPort6;
                        break;
                    case "7":
                        sPort = _SerialPort7;
                        break;
                    case "8":
                        sPort = _SerialPort8;
                        break;
                }

                Logger.Instance.WriteLog("SetDataTerminalReady Sleep : " + DTRPeriodSleep2.ToString());

                sPort.DtrEnable = true;
                // DTR stays high for 80% of the second value, so "500|1000" keeps it raised for
                // 800 ms.
                Thread.Sleep((int)(DTRPeriodSleep2 *0.8));//보통 defualt 값은 1000
                sPort.DtrEnable = false;
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteException("SetDataTerminalReady", ex);
            }
        }

        /// <summary>
        /// Runs on the UI thread. When called from another thread it queues itself with BeginInvoke
        /// and returns before the script runs.
        /// </summary>
        private void ExecuteHTMLScript(string strScriptName, string strParam)
        {
            if (InvokeRequired)
            {
                DelegateExecuteScript simleRun = new DelegateExecuteScript(ExecuteHTMLScript);
                BeginInvoke(simleRun, strScriptName, strParam);
                return;
            }
            else {
                // In reader-only mode the result text goes to ReaderView as it is, and the script
                // name is not used.
                if (_bOnlyReader)
                    readerView.AddResult(strParam);
                else
                {
                    // Builds a call such as RecvEvent('...') with a single-quoted string.
                    // Backslashes are escaped first so that those added for quotes and line breaks
                    // are not doubled: a'b followed by a newline and c becomes
                    // RecvEvent('a\'b\nc').
                    string script = strScriptName + "('" + strParam.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n") + "')";
                    CefSharp.WebBrowserExtensions.ExecuteScriptAsync(webView1, script);
                }
            }
        }

        /// <summary>
        /// Opens camera window 1. Once it exists and is not disposed, serial, NFC and history reads
        /// take the camera path.
        /// </summary>
        public void ShowWebcam1(frmMain frmmain,bool isReconn)
        {
            frmcamwindow1 = new frmCamWindow(frmmain,1, isReconn);
            frmcamwindow1.Show();
        }
        /// <summary>
        /// Close, Dispose and null, so later reads see no camera 1 and go back to the plain path.
        /// </summary>
        public void CloseWebcam1()
        {
            bCheckMultiReadEnable = false;
            if (frmcamwindow1 != null)
            {
                frmcamwindow1.Close();
                frmcamwindow1.Dispose();
                frmcamwindow1 = null;
            }
        }
        public void ShowWebcam2(frmMain frmmain, bool isReconn)
        {
            bCheckMultiReadEnable = true;
            frmcamwindow2 = new frmCamWindow(frmmain,2, isReconn);
            frmcamwindow2.Show();
        }
        public void CloseWebcam2()
        {
            bCheckMultiReadEnable = false;
            if (frmcamwindow2 != null)
            {
                frmcamwindow2.Close();
                frmcamwindow2.Dispose();
                frmcamwindow2 = null;
            }
        }
        /// <summary>
        /// "1" opens camera 1 only, and "2" opens cameras 1 and 2; any other value opens nothing
        /// but still sets the multi-read flag. Fixed1 and Fixed2 equal to "true" attach the
        /// matching window.
        /// </summary>
        public void ShowWebcamf(frmMain frmmain, string camSelect, bool isReconn)
        {
            bCheckMultiReadEnable = true;
            if (camSelect == "1")
            {
                frmcamwindow1 = new frmCamWindow(frmmain, 1, isReconn);
                frmcamwindow1.Show();

                if (Util.Fixed1.Equals("true"))
                {
                    frmcamwindow1.WindowAttach();
                }
            }
            else if (camSelect == "2")
            {
                frmcamwindow1 = new frmCamWindow(frmmain, 1, isReconn);
                frmcamwindow1.Show();
                if (Util.Fixed1.Equals("true"))
                {
                    frmcamwindow1.WindowAttach();
                }
                frmcamwindow2 = new frmCamWindow(frmmain, 2, isReconn);
                frmcamwindow2.Show();
                if (Util.Fixed2.Equals("true"))
                {
                    frmcamwindow2.WindowAttach();
                }
            }
        }



        /// <summary>
        /// Linear search of the installed encoders by exact MIME type; returns null when none
        /// matches.
        /// </summary>
        private ImageCodecInfo GetEncoderInfo(string mimeType)
        {
            int j;
            ImageCodecInfo[] encoders;
            encoders = ImageCodecInfo.GetImageEncoders();
            for (j = 0; j < encoders.Length; ++j)
            {
                if (encoders[j].MimeType == mimeType)
                    return encoders[j];
            }
            return null;
        }
        #endregion

        public void setMainView(frmMain _mainView)
        {
            mainForm = _mainView;
        }

        /// <summary>
        /// Starts device input once the page has loaded, or right after Settings in reader-only
        /// mode. It starts the camera setup through the main form, the history watcher for card
        /// types 0 and 3, and the NFC polling timer.
        /// </summary>
        private void InitDevices()
        {
            if (Util.getValue("AutoCam") == "1")
            {
                Logger.Instance.WriteLog("Web Loaded : AutoCam");
                mainForm.setCamInit(new frmMain.setCamInitDele(retTest));
            }

            string type = Util.getValue("Type");
            // KJType selects the history file format and path. Any value other than "0", "1" or
            // "2" creates no watcher.
            if (type == "0" || type == "3")
            {
                Logger.Instance.WriteLog("Web Loaded : USE CARD");
                try
                {
                    switch (Util.getValue("KJType"))
                    {
                        case "0":
                            sf = new SF3000indirect(this, SF3000indirect.KJTECHType.SF20003000);
                            sf.startThread();
                            break;
                        case "1":
                            sf = new SF3000indirect(this, SF3000indirect.KJTECHType.FPS200);
                            sf.startThread();
                            break;
                        case "2":
                            sf = new SF3000indirect(this, SF3000indirect.KJTECHType.KARAK);
                            sf.startThread();
                            break;
                    }
                }
                catch (Exception ex)
                {
                    Logger.Instance.WriteException("InitDevices:: SF-3000/FPS-200", ex);
                    MessageBox.Show(ex.Message);
                }
            }

            try
            {
                // If InitDevice throws, the timer is not started and NFC input stays off; the
                // error is only logged.
                nfc.InitDevice();
                nfcTimer.Tick += nfcTimer_Tick;
                nfcTimer.Start();
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteException("InitDevices:: NFC", ex);
            }
        }

        /// <summary>
        /// Arguments of one check-in, bundled so that they can pass through
        /// ParameterizedThreadStart's single object parameter.
        /// </summary>
        public class CheckInRequest
        {
            public string strCardNumber;
            public string strAICode;
            public string strPortNumber;
            public CheckInRequest(string _strCardNumber, string _strAICode, string _strPortNumber)
            {
                strCardNumber = _strCardNumber;
                strAICode = _strAICode;
                strPortNumber = _strPortNumber;
            }
        }

        /// <summary>
        /// Watches an access-history text file written by a card or fingerprint terminal. Each line
        /// is a comma-separated record that holds the card number, and each is sent as a check-in.
        /// The file is deleted once all its lines are read, so each record is sent once.
        /// </summary>
        public class SF3000indirect
        {
            public enum KJTECHType { SF20003000, FPS200, KARAK };
            String historyPath;
            Thread th;
            CardView g_cv;

            KJTECHType g_type;
            /// <summary>
            /// Picks the history path for the type. The FPS200 path is relative and so resolves
            /// against the current directory. The thread is created here but runs only after
            /// startThread.
            /// </summary>
            public SF3000indirect(CardView cv, KJTECHType type)
            {
                try
                {
                    g_cv = cv;
                    th = new Thread(new ThreadStart(threadFunc));
                    th.IsBackground = true;
                    g_type = type;
                    switch (type)
                    {
                        case KJTECHType.SF20003000:
                            historyPath = @"c:\KJTECH\GUARDIAN\History\HGrantedAccess.TXT";
                            break;
                        case KJTECHType.FPS200:
                            historyPath = @".\Membership_SureM\History\HGrantedAccess.TXT";
                            break;
                        case KJTECHType.KARAK:
                            historyPath = @"C:\KJTECH\GUARDIAN\History\HGrantedAccess.TXT";
                            break;
                    }

                    Logger.Instance.WriteLog("SF3000indirect Init. " + type.ToString() + " : " + historyPath);
                }catch(Exception ex)
                {
                    Logger.Instance.WriteException("SF3000indirect:: Fail to Initialize", ex);
                    MessageBox.Show("초기화 관련 오류입니다. ErrorCode:SF0001");
                }
            }
            /// <summary>
            /// Deletes any history file left from before, so that old records are not sent, and
            /// then starts polling. A file that is locked at that moment is kept and processed on a
            /// later pass. A second call throws ThreadStateException from Start, which is logged
            /// and shown.
            /// </summary>
            public void startThread()
            {
                // 기존 txt파일 삭제해줘야함
                try
                {
                    if (isAccessable(historyPath))
                    {
                        File.Delete(historyPath);
                    }
                    th.Start();
                }catch(Exception ex)
                {
                    Logger.Instance.WriteException("startThread:: Fail to Initialize SF0002", ex);
                    MessageBox.Show("초기화 관련 오류입니다. ErrorCode:SF0002");
                }
            }
            public delegate void dCaptureCameraWithFS();

            /// <summary>
            /// Checks the file every 300 ms. Any exception, such as a line with too few fields,
            /// shows a message and ends the loop, so the watcher stops until the program restarts.
            /// </summary>
            void threadFunc()
            {
                while (true)
                {


                    try
                    {
                        if (isAccessable(historyPath))
                        {
                            StreamReader sr = new StreamReader(File.OpenRead(historyPath));

                            while (!sr.EndOfStream)
                            {

                                // The card number is field 5, or field 3 for FPS200, with leading
                                // zeros removed: "000123" becomes "123". KARAK records also carry
                                // a door name in field 3.
                                String[] fields = sr.ReadLine().Split(',');

                                switch (g_type)
                                {
                                    case KJTECHType.SF20003000:
                                        fields[5] = fields[5].TrimStart('0');
                                        break;
                                    case KJTECHType.FPS200:
                                        fields[3] = fields[3].TrimStart('0');
                                        break;
                                    case KJTECHType.KARAK:
                                        fields[5] = fields[5].TrimStart('0');
                                        break;
                                }


                                if (g_cv.frmcamwindow1 != null && !g_cv.frmcamwindow1.IsDisposed)
                                {
                                    // The nested class can write the private CardNumber and
                                    // _portNumber fields because it is declared inside CardView.
                                    g_cv.CardNumber = g_type == KJTECHType.FPS200 ? fields[3] : fields[5];
                                    switch (g_type)
                                    {
                                        case KJTECHType.SF20003000:
                                        case KJTECHType.FPS200:
                                            // SF and FPS records are labelled "2" when camera 2 is
                                            // open and "1" otherwise. KARAK records use "2000" for
                                            // BackDoor and "1000" for anything else.
                                            if (g_cv.frmcamwindow2 != null)
                                            {
                                                g_cv._portNumber = "2";
                                            }
                                            else
                                            {
                                                g_cv._portNumber = "1";

                                            }
                                            break;
                                        case KJTECHType.KARAK:
                                            if (fields[3] == "FrontDoor")
                                            {
                                                g_cv._portNumber = "1000";
                                            }
                                            else if (fields[3] == "BackDoor")
                                            {
                                                g_cv._portNumber = "2000";
                                            }
                                            else
                                            {
                                                g_cv._portNumber = "1000";
                                            }
                                            break;
                                    }
                                    dCaptureCameraWithFS captureCameraWithFS = new dCaptureCameraWithFS(g_cv.captureCameraWithFS);
                                    // Invoke waits for the UI thread, which starts a background
                                    // capture thread with CardNumber and _portNumber as they are,
                                    // so the next line does not replace them before it runs.
                                    g_cv.Invoke(captureCameraWithFS);
                                    
                                }
                                else
                                {
                                    CheckInRequest request = null;


                                    switch (g_type)
                                    {
                                        case KJTECHType.SF20003000:
                                            request = new CheckInRequest(fields[5], Util.getValue("AiCode"), "1");
                                            break;
                                        case KJTECHType.FPS200:
                                            request = new CheckInRequest(fields[3], Util.getValue("AiCode"), "1");
                                            break;
                                        case KJTECHType.KARAK:
                                            
                                            string portNumber = "";


                                            if (fields[3] == "BackDoor")
                                            {
                                                portNumber = "2000";
                                            }
                                            else
                                            {
                                                portNumber = "1000";
                                            }
                                            request = new CheckInRequest(fields[5], Util.getValue("AiCode"), portNumber);

                                            break;

                                    }



                                    // Each record gets its own background thread, so several lines
                                    // in one file are sent at the same time. The object overload
                                    // shows a message box only if the request object itself cannot
                                    // be used.
                                    new Thread(new ParameterizedThreadStart(g_cv.ExecuteCardNumber)) { IsBackground = true }.Start(request);
                                }
                            }
                            // The reader is closed before Delete, because a file with an open
                            // handle cannot be deleted.
                            sr.Close();
                            File.Delete(historyPath);
                        }
                        Thread .Sleep(300);
                    }catch(Exception ex)
                    {
                        Logger.Instance.WriteException("threadFunc::Fail to Initialize SF0003", ex);
                        MessageBox.Show("쓰레드 관련 오류입니다. ErrorCode:SF0003");
                        break;
                    }
                }
            }
            /// <summary>
            /// True only when the file exists and can be opened for read and write with no sharing.
            /// While the terminal still has it open, the open fails with IOException and the pass
            /// waits. Other exceptions, such as UnauthorizedAccessException, reach threadFunc's
            /// catch and stop the watcher.
            /// </summary>
            bool isAccessable(String path)
            {
                FileStream fs = null;
                try
                {
                    if (!File.Exists(path))
                        return false;



                    fs = new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
                }
                catch (IOException ex)
                {
                    return false;
                }
                finally
                {
                    if (fs != null)
                        fs.Close();
                }
                return true;

            }

        }


        /// <summary>
        /// Handler of the hidden test button. An empty text box sends a random number from 1000 to
        /// 999998; otherwise the typed text is sent, with port "0".
        /// </summary>
        private void btnTest_Click(object sender, EventArgs e)
        {

            if (tbTest.Text.Length == 0)
            {
                Random rand = new Random();
                CardNumber = rand.Next(1000, 999999).ToString();
            }
            else
            {
                CardNumber = tbTest.Text;
            }
            ExecuteCardNumber(CardNumber, Util.getValue("AiCode"), "0", null);
        }

        /// <summary>
        /// Every five seconds, starts a PortCheck pass on its own background thread unless the
        /// previous pass is still running. The loop never ends, and the background thread does not
        /// keep the process alive.
        /// </summary>
        private void DummySend()
        {
            while (true)
            {
                if (!CheckThread)
                {
                    CheckThread = true;
                    new Thread(new ThreadStart(PortCheck)) { IsBackground = true }.Start();
                }
                Thread.Sleep(5000);
            }
        }

        /// <summary>
        /// For each port marked Use that is closed, creates and opens a new port with DTR raised
        /// and the data handler attached. A port that is already open gets a "TEST123456" line as a
        /// probe, and it is closed when the write fails so that the next pass reopens it.
        /// </summary>
        public void PortCheck()
        {
            try
            {
                // A port that is not marked Use still takes the probe branch. The write failure
                // closes nothing and is swallowed by the catch below.
                if (!_SerialPort1.IsOpen && _Settings.UsePort1 == UseYN.Use)
                {
                    _SerialPort1 = new SerialPort("COM1", Convert.ToInt32(Settings.BitSec), Parity, Convert.ToInt32(Settings.DataBit), StopBits);
                    _SerialPort1.DataReceived += new SerialDataReceivedEventHandler(_SerialPort1_DataReceived);
                    _SerialPort1.DtrEnable = true;
                    _SerialPort1.Open();
                    Logger.Instance.WriteLog("SerialPort1 Re Open");
                }
                else
                {
                    try
                    {
                        // WriteLine appends the port's NewLine, a line feed by default, to the
                        // probe text.
                        _SerialPort1.WriteLine("TEST123456");
                    }
                    catch (Exception e)
                    {
                        if (_SerialPort1.IsOpen)
                        {
                            _SerialPort1.Close();
                        }
                        // Rethrowing hands the error to the outer catch, which swallows it so that
                        // the other seven ports are still checked.
                        throw e;
                    }
                }
            }
            catch (Exception) { }


            try
            {
                if (!_SerialPort2.IsOpen && _Settings.UsePort2 == UseYN.Use)
                {
                    _SerialPort2 = new SerialPort("COM2", Convert.ToInt32(Settings.BitSec), Parity, Convert.ToInt32(Settings.DataBit), StopBits);
                    _SerialPort2.DataReceived += new SerialDataReceivedEventHandler(_SerialPort2_DataReceived);
                    _SerialPort2.DtrEnable = true;
                    _SerialPort2.Open();
                    Logger.Instance.WriteLog("SerialPort2 Re Open");
                }
                else
                {
                    try
                    {
                        _SerialPort2.WriteLine("TEST123456");
                    }
                    catch (Exception e)
                    {
                        if (_SerialPort2.IsOpen)
                        {
                            _SerialPort2.Close();
                        }
                        throw e;
                    }
                }
            }
            catch (Exception) { }

            try
            {
                if (!_SerialPort3.IsOpen && _Settings.UsePort3 == UseYN.Use)
                {
                    _SerialPort3 = new SerialPort("COM3", Convert.ToInt32(Settings.BitSec), Parity, Convert.ToInt32(Settings.DataBit), StopBits);
                    _SerialPort3.DataReceived += new SerialDataReceivedEventHandler(_SerialPort3_DataReceived);
                    _SerialPort3.DtrEnable = true;
                    _SerialPort3.Open();
                    Logger.Instance.WriteLog("SerialPort3 Re Open");
                }
                else
                {
                    try
                    {
                        _SerialPort3.WriteLine("TEST123456");
                    }
                    catch (Exception e)
                    {
                        if (_SerialPort3.IsOpen)
                        {
                            _SerialPort3.Close();
                        }
                        throw e;
                    }
                }
            }
            catch (Exception) { }

            try
            {
                if (!_SerialPort4.IsOpen && _Settings.UsePort4 == UseYN.Use)
                {
                    _SerialPort4 = new SerialPort("COM4", Convert.ToInt32(Settings.BitSec), Parity, Convert.ToInt32(Settings.DataBit), StopBits);
                    _SerialPort4.DataReceived += new SerialDataReceivedEventHandler(_SerialPort4_DataReceived);
                    _SerialPort4.DtrEnable = true;
                    _SerialPort4.Open();
                    Logger.Instance.WriteLog("SerialPort4 Re Open");
                }
                else
                {
                    try
                    {
                        _SerialPort4.WriteLine("TEST123456");
                    }
                    catch (Exception e)
                    {
                        if (_SerialPort4.IsOpen)
                        {
                            _SerialPort4.Close();
                        }
                        throw e;
                    }
                }
            }
            catch (Exception ex) { }

            try
            {
                if (!_SerialPort5.IsOpen && _Settings.UsePort5 == UseYN.Use)
                {
                    _SerialPort5 = new SerialPort("COM5", Convert.ToInt32(Settings.BitSec), Parity, Convert.ToInt32(Settings.DataBit), StopBits);
                    _SerialPort5.DataReceived += new SerialDataReceivedEventHandler(_SerialPort5_DataReceived);
                    _SerialPort5.DtrEnable = true;
                    _SerialPort5.Open();
                    Logger.Instance.WriteLog("SerialPort5 Re Open");
                }
                else
                {
                    try
                    {
                        _SerialPort5.WriteLine("TEST123456");
                    }
                    catch (Exception e)
                    {
                        if (_SerialPort5.IsOpen)
                        {
                            _SerialPort5.Close();
                        }
                        throw e;
                    }
                }
            }
            catch (Exception ex) { }

            try
            {
                if (!_SerialPort6.IsOpen && _Settings.UsePort6 == UseYN.Use)
                {
                    _SerialPort6 = new SerialPort("COM6", Convert.ToInt32(Settings.BitSec), Parity, Convert.ToInt32(Settings.DataBit), StopBits);
                    _SerialPort6.DataReceived += new SerialDataReceivedEventHandler(_SerialPort6_DataReceived);
                    _SerialPort6.DtrEnable = true;
                    _SerialPort6.Open();
                    Logger.Instance.WriteLog("SerialPort6 Re Open");
                }
                else
                {
                    try
                    {
                        _SerialPort6.WriteLine("TEST123456");
                    }
                    catch (Exception e)
                    {
                        if (_SerialPort6.IsOpen)
                        {
                            _SerialPort6.Close();
                        }
                        throw e;
                    }
                }
            }
            catch (Exception ex) { }

            try
            {

                if (!_SerialPort7.IsOpen && _Settings.UsePort7 == UseYN.Use)
                {
                    _SerialPort7 = new SerialPort("COM7", Convert.ToInt32(Settings.BitSec), Parity, Convert.ToInt32(Settings.DataBit), StopBits);
                    _SerialPort7.DataReceived += new SerialDataReceivedEventHandler(_SerialPort7_DataReceived);
                    _SerialPort7.DtrEnable = true;
                    _SerialPort7.Open();
                    Logger.Instance.WriteLog("SerialPort7 Re Open");
                }
                else
                {
                    try
                    {
                        _SerialPort7.WriteLine("TEST123456");
                    }
                    catch (Exception e)
                    {
                        if (_SerialPort7.IsOpen)
                        {
                            _SerialPort7.Close();
                        }
                        throw e;
                    }
                }
            }
            catch (Exception ex) { }

            try
            {
                if (!_SerialPort8.IsOpen && _Settings.UsePort8 == UseYN.Use)
                {
                    _SerialPort8 = new SerialPort("COM8", Convert.ToInt32(Settings.BitSec), Parity, Convert.ToInt32(Settings.DataBit), StopBits);
                    _SerialPort8.DataReceived += new SerialDataReceivedEventHandler(_SerialPort8_DataReceived);
                    _SerialPort8.DtrEnable = true;
                    _SerialPort8.Open();
                    Logger.Instance.WriteLog("SerialPort8 Re Open");
                }
                else
                {
                    try
                    {
                        _SerialPort8.WriteLine("TEST123456");
                    }
                    catch (Exception e)
                    {
                        if (_SerialPort8.IsOpen)
                        {
                            _SerialPort8.Close();
                        }
                        throw e;
                    }
                }
            }
            catch (Exception) { }
            // Reached on every pass, since each port's block catches its own errors, which lets
            // DummySend start the next check.
            CheckThread = false;

        }
        /// <summary>
        /// ComVisible exposes this method to COM callers. The page calls it on login, which lets the
        /// camera menu open. If storing AiCode fails, the operator is asked to set it manually.
        /// </summary>
        [ComVisible(true)]
        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
        public void setAiCodeWithLogin(string id)
        {
            bCheckFirstLogin = false;
            try { 
            Util.setValue("AiCode", id);
            }catch (Exception ex)
            {
                Logger.Instance.WriteException("setAiCodeWithLogin", ex);
                MessageBox.Show("AiCode 자동 설정에 실패했습니다. 환경설정에서 수동 입력 해주세요.");
            }
        }

        /// <summary>
        /// Does nothing; it only supplies the setCamInitDele callback that InitDevices hands to the
        /// main form.
        /// </summary>
        public void retTest()
        {

        }

        #region Component Designer generated code

        /// <summary>
        /// Holds timer1 from the designer code. Dispose releases these components; the serial
        /// ports, NFC reader and browser are not part of them.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox tbTest;
        private System.Windows.Forms.Button btnTest;
        private System.Windows.Forms.Timer timer1;

        /// <summary>
        /// Disposes the designer components before the base control releases its handle.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the hidden test box and button and attaches CardView_Load, which starts the
        /// whole setup when the control first loads.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tbTest = new System.Windows.Forms.TextBox();
            this.btnTest = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // tbTest
            // 
            this.tbTest.Location = new System.Drawing.Point(15, 14);
            this.tbTest.Name = "tbTest";
            this.tbTest.Size = new System.Drawing.Size(100, 21);
            this.tbTest.TabIndex = 1;
            this.tbTest.Visible = false;
            // 
            // btnTest
            // 
            this.btnTest.Location = new System.Drawing.Point(15, 41);
            this.btnTest.Name = "btnTest";
            this.btnTest.Size = new System.Drawing.Size(75, 23);
            this.btnTest.TabIndex = 2;
            this.btnTest.Text = "ID테스트";
            this.btnTest.UseVisualStyleBackColor = true;
            this.btnTest.Visible = false;
            this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
            // 
            // CardView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnTest);
            this.Controls.Add(this.tbTest);
            this.Name = "CardView";
            this.Size = new System.Drawing.Size(840, 662);
            this.Load += new System.EventHandler(this.CardView_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
