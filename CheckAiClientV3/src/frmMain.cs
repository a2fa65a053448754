/*
 * Hosts one device view, picked by the numeric "Type" setting, docked in panel1, and routes menu
 * commands to it. The card-reader view (cdv) owns the camera windows. This form tracks whether the
 * main and secondary windows are open through camOpen and camClose, and the menu handlers read
 * those flags to decide whether to open or close. A background thread builds per-process CPU and
 * working-set counters, which a one-minute timer samples and logs. A reconnect request starts an
 * alert thread and a loop that marshals SetCameraWindow onto the UI thread for as long as isReconn
 * stays true.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Threading;
using CheckAiClientV3.View;
using CheckAiClientV3.Finger;
using System.Net.Sockets;
using System.Drawing;
using CheckAiClientV3.Resources;

namespace CheckAiClientV3
{
    public partial class frmMain : Form
    {
        /// <summary>
        /// Set by InitView only for the card-reader types and null for the fingerprint types. Most
        /// camera handlers below use it without a null check.
        /// </summary>
        public CardView cdv;
        public FingerPrintView fpv;
        private bool _IsExit = false;
        public bool isReconn = false;

        /// <summary>
        /// The "Type" setting's integer is cast straight to this enum. A number with no named
        /// member, such as 4 or 5, matches no case in InitView, so no view is created.
        /// </summary>
        private enum CreateView { CardReader = 0, FingerPrint = 1, FingerFPS200 = 2, OnlyReader = 3, FingerPrintLAN = 6, FingerPrintLANWEB=7, UsbReader = 8, FingerSF2000=-1 }
        private CreateView g_cv;

        /// <summary>
        /// Set to true only after both counters are built on the background thread. Timer ticks
        /// before that, or after a failed setup, skip sampling.
        /// </summary>
        private bool bCounterEnabled;   // true if system counters are used
        private System.Diagnostics.PerformanceCounter cpuCounter = null;
        private System.Diagnostics.PerformanceCounter memCounter = null;
        private int cpuVal = 0;
        private int memVal = 0;
        /// <summary>
        /// GetValue copies the current samples here before taking new ones, so the logged memory
        /// delta covers two consecutive ticks.
        /// </summary>
        private int cpuValOld = 0;
        private int memValOld = 0;

        /// <summary>
        /// These change only in camOpen and camClose; the menu handlers never set them directly.
        /// </summary>
        private bool m_bCamViewOn = false;
        private bool m_bMultiViewOn = false;
        public delegate void dSetCameraWindow(int which);

        public delegate void setCamInitDele();
        
        /// <summary>
        /// Opens the camera named by the CamSelect setting through the string overload of the
        /// cam-view handler; the callback argument isn't used.
        /// </summary>
        public void setCamInit(setCamInitDele _callBackFunc)
        {
            캠보기ToolStripMenuItem_Click(Util.getValue("CamSelect"));
        }

        /// <summary>
        /// A single host form for the LAN option panel, reused and emptied on every click of the
        /// LAN menu.
        /// </summary>
        public Form lanOptionForm = new Form();
        private string temp_str = "";

        public frmMain()
        {
            // Must run first so tmChkRes and panel1 exist before the timer is started and InitView
            // adds the view.
            InitializeComponent();
            bCounterEnabled = false;

            // Building the counters can be slow, so it runs on a background thread; IsBackground
            // keeps it from holding the process open at exit.
            Thread thCounter = new Thread(new ThreadStart(InitPerformanceCounter));
            thCounter.IsBackground = true;
            thCounter.Start();

            // 60000 ms, so resources are logged once a minute.
            tmChkRes.Interval = 60000;
            tmChkRes.Tick += new EventHandler(tmChkRes_Tick);
            tmChkRes.Start();

            // int.Parse throws if the setting is not numeric; g_cv has to be set before InitView
            // switches on it.
            g_cv = (CreateView)int.Parse(Util.getValue("Type"));
            InitView();

            string aicode = Util.getValue("AiCode");

            // With no AiCode configured, the MasterID form is shown without blocking, next to the
            // main form.
            if (String.IsNullOrEmpty(aicode))
            {
                MasterID masterId = new MasterID();
                masterId.Show();
            }


        }

        /// <summary>
        /// The instance is named by the process ID string. Any exception is logged and leaves
        /// bCounterEnabled false, which turns off sampling for the rest of the run.
        /// </summary>
        private void InitPerformanceCounter()
        {
            Logger.Instance.WriteLog("InitPerformanceCounter");
            try
            {
                // Mono names a process instance by its ID.
                cpuCounter = new PerformanceCounter("Process", "% Processor Time",
                    Process.GetCurrentProcess().Id.ToString());

                memCounter = new PerformanceCounter("Process", "Working Set",
                    Process.GetCurrentProcess().Id.ToString());

                bCounterEnabled = true;

                // 실행과 동시에 ... 강제로....ticket이벤트 발생시킴..
                tmChkRes_Tick(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteException("InitPerformanceCounter", ex);
            }
        }

        /// <summary>
        /// Samples are truncated to int. For example, a working set of 50,000,000 then 52,000,000
        /// bytes logs MEM : 52000000 (2000000). A failed read is logged and leaves the old values
        /// in place.
        /// </summary>
        private void GetValue()
        {
            Logger.Instance.WriteLog("GetValue start");
            try
            {
                cpuValOld = cpuVal;
                memValOld = memVal;

                cpuVal = (int)cpuCounter.NextValue();
                memVal = (int)memCounter.NextValue();
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteException("GetValue", ex);
            }
            Logger.Instance.WriteLog("GetValue end");
        }

        /// <summary>
        /// Runs on the UI thread for timer ticks, and once on the counter thread right after setup.
        /// </summary>
        void tmChkRes_Tick(object sender, EventArgs e)
        {
            if (bCounterEnabled)
            {
                GetValue();
                Logger.Instance.WriteLog(string.Format("SYSTEM RESOURCE : CPU: {0,3}, MEM : {1} ({2})", cpuVal, memVal, memVal - memValOld));
            }
        }

        /// <summary>
        /// 메모리 문제로 인한 카메라 창 제클로 깜박임
        /// </summary>
        public void SetCameraWindow(int camnum)
        {
            // The menu handlers toggle: an open view is closed, and 2 s later a closed one is opened (a failed
            // attempt has already closed its window). This runs on the UI thread and blocks it for the whole pause.
            switch (camnum)
            {
                case 1:
                    if (m_bCamViewOn) 캠보기ToolStripMenuItem_Click(this, null);
                    // Mono ignores Close() while a modal box of another thread (the reconnect alert) is up, and
                    // CloseWebcam1 disposes the window without its FormClosing: mark it closed, so it is reopened.
                    if (m_bCamViewOn) camClose(1);
                    System.Threading.Thread.Sleep(2000);
                    if (!m_bCamViewOn) 캠보기ToolStripMenuItem_Click(this, null);
                    break;

                // Same close, wait and reopen sequence for the secondary window. camClose(2) only
                // clears the flag and resets the menu text.
                case 2:
                    if (m_bMultiViewOn) 멀티뷰ToolStripMenuItem_Click(this, null);
                    if (m_bMultiViewOn) camClose(2);
                    System.Threading.Thread.Sleep(2000);
                    if (!m_bMultiViewOn) 멀티뷰ToolStripMenuItem_Click(this, null);
                    break;
            }
        }

        /// <summary>
        /// isReconn must be true before the reconnect thread starts, or its loop exits at its first
        /// check. The alert box runs on its own thread, so it is modal only to that thread and
        /// leaves the UI thread free for the Invoke calls.
        /// </summary>
        public void restartFrmCamWindow(int camnum)
        {
            isReconn = true;
            Thread thshow = new Thread(new ThreadStart(AsyncShowAlert));
            thshow.IsBackground = true;
            thshow.Start();

            isReconn = true;
            Thread thReconnect = new Thread(new ParameterizedThreadStart(AsyncReconnectThread));
            thReconnect.IsBackground = true;
            thReconnect.Start(camnum);
        }

        /// <summary>
        /// Each Invoke blocks until SetCameraWindow returns, which takes at least its 2 s pause, so
        /// with the 1 s sleep a retry begins about every 3 s. A camnum other than 1 or 2 just
        /// sleeps and loops. The argument must be a boxed int, or the cast throws.
        /// </summary>
        public void AsyncReconnectThread(Object camnumObj)
        {
            int camnum = (int)camnumObj;
            while (true)
            {
                if (!isReconn) break;

                if (camnum == 1)
                {
                    this.Invoke(new dSetCameraWindow(SetCameraWindow), new object[] { camnum });
                }
                else if (camnum == 2)
                {
                    this.Invoke(new dSetCameraWindow(SetCameraWindow), new object[] { camnum });
                }
                Thread.Sleep(1000);
            }
        }

        public void AsyncShowAlert()
        {
            MessageBox.Show(Resource1.MsgBoxCamReOpen);
        }

        /// <summary>
        /// Each view gets a back-reference to this form and fills panel1.
        /// </summary>
        private void InitView()
        {
            switch (g_cv)
            {
                case CreateView.CardReader:
                    cdv = new CardView();
                    cdv.setMainView(this);
                    panel1.Controls.Add(cdv);
                    cdv.Dock = DockStyle.Fill;
                    break;
                case CreateView.FingerPrint:
                    fpv = new FingerPrintView();
                    fpv.setMainView(this);
                    panel1.Controls.Add(fpv);
                    fpv.Dock = DockStyle.Fill;
                    break;
                case CreateView.FingerFPS200:
                    fpv = new FingerPrintView();
                    fpv.setMainView(this);
                    panel1.Controls.Add(fpv);
                    fpv.Dock = DockStyle.Fill;
                    break;
                case CreateView.OnlyReader:
                case CreateView.FingerPrintLAN:
                    cdv = new CardView(true);
                    cdv.setMainView(this);
                    // Shrinks the form so the panel matches the reader view. Example: a 800x600
                    // form with a 780x540 panel and a 400x300 reader view becomes 420x360. The
                    // fixed border and disabled maximize keep that size.
                    Size = Size - panel1.Size + cdv.ReaderViewSize;
                    MaximizeBox = false;
                    FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
                    panel1.Controls.Add(cdv);
                    cdv.Dock = DockStyle.Fill;
                    break;

                case CreateView.FingerSF2000:
                    fpv = new FingerPrintView();
                    fpv.setMainView(this);
                    panel1.Controls.Add(fpv);
                    fpv.Dock = DockStyle.Fill;
                    break;

                case CreateView.UsbReader:
                    cdv = new CardView();
                    cdv.setMainView(this);
                    panel1.Controls.Add(cdv);
                    cdv.Dock = DockStyle.Fill;
                    break;

                case CreateView.FingerPrintLANWEB:
                    fpv = new FingerPrintView();
                    fpv.setMainView(this);
                    panel1.Controls.Add(fpv);
                    fpv.Dock = DockStyle.Fill;
                    break;

            }
        }

        private void frmMain_Load(object sender, EventArgs e)
        {
            // The LAN settings menu appears only for Type 6 or 7, FingerPrintLAN and
            // FingerPrintLANWEB, compared as raw setting strings.
            if (Util.getValue("Type").Equals("6") || Util.getValue("Type").Equals("7"))
            {
                슈프리마AToolStripMenuItem.Visible = true;
            }
        }

        private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {

            Logger.Instance.WriteLog("Program FormClosing Start " + e.CloseReason.ToString());
            // Application.Exit raises FormClosing with ApplicationExitCall, so the exit path below
            // passes through here again without a second prompt.
            if (e.CloseReason == CloseReason.ApplicationExitCall)
            {
                ;
            }
            else
            {
                _IsExit = true;
                DialogResult dlgRslt = MessageBox.Show(Resource1.MsgBoxExitText, Resource1.MsgBoxExitCaption,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                // Answering No cancels the close and clears _IsExit.
                if (DialogResult.No == dlgRslt)
                {
                    e.Cancel = true;
                    _IsExit = false;
                }
                else
                {
                    // The tray icon is hidden and disposed so it doesn't linger in the
                    // notification area after exit.
                    notifyIcon1.Visible = false;
                    notifyIcon1.Dispose();

                    if (null != cdv)
                    {
                        cdv.CloseWebcam1();
                        cdv.CloseWebcam2();
                    }

                    // CefSharp needs Cef.Shutdown before the process ends.
                    CefSharp.Cef.Shutdown();

                    Application.Exit();
                    // Ends the process with exit code 1, so on this path the closing log line and
                    // FormClosed are not reached.
                    System.Environment.Exit(1);
                }
            }
            Logger.Instance.WriteLog("Program FormClosing End   " + e.Cancel.ToString());
        }

        private void frmMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            Logger.Instance.WriteLog("Program FormClosed");
        }

        /// <summary>
        /// The dialog's settings go to the fingerprint view if there is one, otherwise to the card
        /// view, and the form is resized to the card view's reader size.
        /// </summary>
        private void configurationCStripMenuItem_Click(object sender, EventArgs e)
        {
            frmOption dlgOption = new frmOption(this);
            if (DialogResult.OK == dlgOption.ShowDialog())
            {
                if (null != fpv)
                {
                    fpv.Settings = dlgOption.Settings;
                }
                else if (null != cdv)
                {
                    cdv.Settings = dlgOption.Settings;
                    Size = Size - panel1.Size + cdv.ReaderViewSize;
                }
            }
        }

        private void exitEToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Goes through exitX, which sets _IsExit and calls Close, so the FormClosing
            // confirmation still applies.
            exitXToolStripMenuItem_Click(this, null);
        }

        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Show();
            Activate();
        }

        private void exitXToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _IsExit = true;
            Close();
        }

        /// <summary>
        /// When the form is hidden, a double-click on the tray icon shows and focuses it; when
        /// visible, it closes it, which asks for confirmation.
        /// </summary>
        private void notifyIcon1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (!this.Visible)
            {
                Show();
                Activate();
            }
            else
            {
                Close();
            }
        }

        public void 캠보기ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The fingerprint types listed here refuse the camera. Otherwise the handler opens or
            // closes camera window 1 depending on m_bCamViewOn.
            if (g_cv == CreateView.FingerPrint || g_cv == CreateView.FingerPrintLAN || g_cv == CreateView.FingerPrintLANWEB)
            {
                MessageBox.Show(Resource1.MsgBoxNotOpenCam);
            }
            else if (!m_bCamViewOn)
            {
                // Opening is refused until the card view reports that the first login has
                // happened.
                if (cdv.bCheckFirstLogin)
                {
                    MessageBox.Show(Resource1.MsgBoxLoginFirstText, Resource1.MsgBoxLoginFirstCaption,
                                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                cdv.ShowWebcam1(this, isReconn);
                
            }
            else
                cdv.CloseWebcam1();
        }

        /// <summary>
        /// Opens the selected camera directly, with no view-type or login check.
        /// </summary>
        internal void 캠보기ToolStripMenuItem_Click(string camSelect)
        {
            cdv.ShowWebcamf(this, camSelect, isReconn);

        }

        private void 멀티뷰ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!m_bMultiViewOn)
            {
                // The secondary view may be opened only while the main camera window is open.
                if (!m_bCamViewOn)
                {
                    Logger.Instance.WriteLog("멀티뷰ToolStripMenuItem_Click : InvokeRequired : " + this.InvokeRequired.ToString());

                    MessageBox.Show(Resource1.MsgBoxMainCamFirstText, Resource1.MsgBoxMainCamFirstCaption,
                                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                cdv.ShowWebcam2(this, isReconn);
            }
            else
                cdv.CloseWebcam2();
        }

        public void camOpen(int camNum)
        {
            switch (camNum)
            {
                case 1:
                    // Opening the main window reveals the multi-view menu item and changes the
                    // menu text to its off label.
                    멀티뷰ToolStripMenuItem.Visible = true;
                    m_bCamViewOn = true;
                    캠보기ToolStripMenuItem.Text = Resource1.MenuCamViewOff;
                    break;
                case 2:
                    m_bMultiViewOn = true;
                    멀티뷰ToolStripMenuItem.Text = Resource1.MenuMultiViewOff;
                    break;
            }
        }

        public void camClose(int camNum)
        {
            switch (camNum)
            {
                case 1:
                    // Closing the main window also closes the secondary one and hides its menu
                    // item.
                    cdv.CloseWebcam2();
                    멀티뷰ToolStripMenuItem.Visible = false;
                    m_bCamViewOn = false;
                    캠보기ToolStripMenuItem.Text = Resource1.MenuCamViewOn;
                    break;
                case 2:
                    m_bMultiViewOn = false;
                    멀티뷰ToolStripMenuItem.Text = Resource1.MenuMultiViewOn;
                    break;
            }
            // Runs for every camera number, including unknown ones, and needs cdv to be non-null.
            cdv.setMultiViewEnable(false);
        }

        private void frmMain_LocationChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Re-attaches any open camera windows to this form, then raises this form to the front.
        /// </summary>
        private void frmMain_MouseCaptureChanged(object sender, EventArgs e)
        {
            Console.WriteLine("MouseCapture");
            if (null != cdv)
            {
                if (null != cdv.frmcamwindow1)
                {
                    cdv.frmcamwindow1.AttachToMainForm();
                }
                if (null != cdv.frmcamwindow2)
                {
                    cdv.frmcamwindow2.AttachToMainForm();
                }
            }
            BringToFront();
        }

        private void 슈프리마AToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The panel receives this form and the fingerprint view; fpv is null for card-reader
            // types.
            CheckAiClientV3.View.LanOption _lanoption = new View.LanOption(this, fpv);
            mivaTiaToolStripMenuItem.Visible = true;


            _lanoption.Location = new Point(0, 0);
            // The shared form lanOptionForm hosts the panel and is reused on every click: the last
            // click's panel goes first. ShowDialog blocks until it is closed.
            while (lanOptionForm.Controls.Count > 0) lanOptionForm.Controls[0].Dispose();
            _lanoption.Parent = lanOptionForm;
            _lanoption.BringToFront();
            lanOptionForm.Size = _lanoption.Size;
            _lanoption.Show();

            lanOptionForm.Text = "슈프리마 랜 설정";
            // Modal: the main form is blocked until the LAN settings window is closed.
            lanOptionForm.ShowDialog();
        }


    }
}
