/*
 * Runs one camera window: it picks a DirectShow video device, starts a Camera on it, and shows
 * each frame in pictureBox1 after rotating it and adding a brightness offset. Load reads the saved
 * camera name, port, rotation and brightness from Util for window 1 or 2. Shown either starts the
 * camera directly or opens CamSelectForm and waits for callback_SetCamWindow, then starts a
 * one-second timer that calls frmmain.restartFrmCamWindow once the camera stops running. Menu
 * handlers set the port, rotation, fixed-port and attach-to-main states and write them back to
 * Util. Frames arrive through MyWebCam_NewFrame and reach the UI thread by Invoke.
 */
using AForge.Video.DirectShow;
using CheckAiClientV3.Resources;
using System;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using WebCam_Capture;

namespace CheckAiClientV3
{
    public partial class frmCamWindow : Form
    {

        // CS 확인용 변수
        private frmMain frmmain;

        // 저장에 필요한 경로
        public static string strRoot;

        /// <summary>
        /// Static, so every window shares them; WindowAttach passes them as the click handler's
        /// arguments, and that handler reads neither.
        /// </summary>
        public static Object sender;
        public static EventArgs e;

        /// <summary>
        /// Set to true once a camera is started or a selection dialog is opened, and set to false
        /// when no device is found; read through IsDeviceExists.
        /// </summary>
        private bool bDeviceExist;

        //AUTO_CAM
        private bool bAutoStart;

        /// <summary>
        /// True while the port menu is in setting mode; port설정ToolStripMenuItem_Click turns it on
        /// and off, and finishAutoPortSetting turns it off.
        /// </summary>
        private bool bAutoPortSetting;


        private string strCamInfo;

        /// <summary>
        /// The enum's order matches Util.RotateFlipType: rotate0 through rotate270 are stored as 0
        /// through 3.
        /// </summary>
        private tCameraRotation tCurrentCameraRotation;

        /// <summary>
        /// Filled in Shown and again in frmMenuStrip_ReSelectCam; setCamWindow and InitCam index
        /// into it, so one of those must run before a camera is started.
        /// </summary>
        private FilterInfoCollection videoDevices;

        private Camera MyWebCam;

        /// <summary>
        /// switchImg1 and switchImg2 take turns holding the image the PictureBox shows, so a frame
        /// is disposed only after a newer one has replaced it.
        /// </summary>
        private Image switchImg1;

        private Image switchImg2;

        /// <summary>
        /// Created on the first frame and reused for each later Invoke.
        /// </summary>
        private Delegate_setPictureBoxImage setPictureBoxImage;

        // Frame
        public Bitmap lastbmp = new Bitmap(1,1);

        // CS 확인용 변수 시작
        public int nPortNum;

        // 현재 창 번호
        public int frmCamWindowNum;

        // 밝기 조절
        private static int nBrightness;

        /// <summary>
        /// OriginLocation and OriginSize record the window before attaching so that detaching can
        /// restore it.
        /// </summary>
        public Point OriginLocation;

        public Size OriginSize;

        /// <summary>
        /// A Windows Forms timer, so tm_Tick runs on the UI thread and can call frmmain directly.
        /// </summary>
        public Timer tm = new Timer();

        /// <summary>
        /// Set by tm_Tick: true once the camera is found not running, false while it runs.
        /// </summary>
        public bool isDisconn;

        /// <summary>
        /// Chooses between the check-camera and failed-reconnection messages when Shown finds no
        /// device; Shown clears it after a successful start.
        /// </summary>
        public bool isReconn;


        public bool IsDeviceExists => bDeviceExist;

        public bool _bAutoPortSetting => bAutoPortSetting;

        public string _strCamInfo
        {
            get
            {
                return strCamInfo;
            }
            set
            {
                strCamInfo = value;
            }
        }

        /// <summary>
        /// Clamps to 0..255 and mirrors the value into Util.Brightness; for example -5 is stored as
        /// 0 and 300 as 255. The backing field is static, so every window uses the same offset.
        /// </summary>
        public int _nBrightness
        {
            get
            {
                return nBrightness;
            }
            set
            {
                if(value < 0)
                {
                    value = 0;
                }
                
                if(value > 255)
                {
                    value = 255;
                }
                nBrightness = value;
                Util.Brightness = value;
            }
        }

        private delegate void Delegate_setPictureBoxImage(PictureBox pb, Image img);

        /// <summary>
        /// Stored in Util as its ordinal, so Load can cast the saved int straight back to this
        /// enum.
        /// </summary>
        private enum tCameraRotation
        {
            rotate0,
            rotate90,
            rotate180,
            rotate270
        }

        /// <summary>
        /// isReconn tells Shown which error message to show if no camera can be found.
        /// </summary>
        public frmCamWindow(frmMain main, int num,bool isReconn)
        {
            InitializeComponent();

            // Appends the window number to the title set by InitializeComponent, so window 2's
            // title ends in 2.
            Text = Text + num.ToString();
            frmCamWindowNum = num;
            frmmain = main;
            this.isReconn = isReconn;
        }

        //REQ
        /*
         * Auto Cam 사용 시 창 붙이기를 적용
         */
        public void WindowAttach()
        {
            Logger.Instance.WriteLog("창붙이기ToolStripMenuItem_Click : AutoCam");
            창붙이기ToolStripMenuItem.Checked = true;
            // Checked is set first because the handler branches only on it: true takes the attach
            // path.
            창붙이기ToolStripMenuItem_Click(frmCamWindow.sender, frmCamWindow.e);
        }

        //REQ
        /*
         * 카메라 연결 상태 확인
         */
        private void tm_Tick(object sender, EventArgs e)
        {
            // Polls the camera's running state; nothing is checked until InitCam has created
            // MyWebCam, nor after CloseVideoSource has dropped it (while reselecting).
            if(MyWebCam != null)
            {
                // Once the camera stops, the timer is stopped before the restart call, so the
                // restart is requested only once for this window.
                if (!MyWebCam.IsRunning)
                {
                    isDisconn = true;
                    tm.Stop();
                    frmmain.restartFrmCamWindow(frmCamWindowNum);
                    return;
                }
                else
                {
                    isDisconn = false;
                }
            }
        }

        //REQ
        /*
         * wParam을 계산하여 상위 워드를 가져옴
         */
        public static int GetHiWord(int aValue)
        {
            // Arithmetic shift of a 32-bit value: 0x00030002 gives 3, and a negative input keeps
            // its sign, so -1 gives -1.
            return (aValue >> 16);
        }

        //REQ
        /*
         * wParam을 계산하여 하위 워드를 가져옴
         */
        public static int GetLoWord(int aValue)
        {
            // Masks the lower 16 bits: 0x00030002 gives 2.
            return ((aValue) & 0xFFFF);
        }

        private void frmCamWindow_Load(object sender, EventArgs e)
        {
            // Assigning through the property clamps the saved value and writes it back to Util.
            _nBrightness = Util.Brightness;

            tCurrentCameraRotation = (frmCamWindow.tCameraRotation)Util.RotateFlipType;

            // Only windows 1 and 2 have a saved camera; any other number leaves bAutoStart false,
            // so Shown falls back to device enumeration.
            switch (frmCamWindowNum)
            {
                case 1:
                    {
                        // "-1" in USB1 or USB2 marks no fixed camera, so the fixed-port item is
                        // left unchecked.
                        if (!(Util.USB1.Equals("-1")))
                        {
                            bAutoStart = true;
                            nPortNum = Util.Port1;
                            strCamInfo = Util.USB1;
                            포트고정ToolStripMenuItem.Checked = true;

                            // false keeps this from writing back the settings that were just read.
                            setPortWith(nPortNum, false);
                        }
                        else
                        {
                            포트고정ToolStripMenuItem.Checked = false;
                        }
                    }

                    break;

                case 2:
                    {
                        if (!(Util.USB2.Equals("-1")))
                        {
                            bAutoStart = true;
                            nPortNum = Util.Port2;
                            strCamInfo = Util.USB2;
                            포트고정ToolStripMenuItem.Checked = true;

                            setPortWith(nPortNum, false);
                        }
                        else
                        {
                            포트고정ToolStripMenuItem.Checked = false;
                        }
                    }

                    break;
            }
        }

        //REQ
        /*
         * 자동 연결을 진행하거나 캠 카메라 화면생성 
         */
        private void frmCamWindow_Shown(object sender, EventArgs e)
        {
            // Enumerated on every show, so cameras plugged in since the last window are seen.
            videoDevices = new FilterInfoCollection(FilterCategory.VideoInputDevice);

            try
            {
                if (bAutoStart)
                {
                    // For the saved camera, the dialog gets strCamInfo and the form stays enabled;
                    // bDeviceExist is set before any camera is running.
                    var dlg = new CamSelectForm(this, strCamInfo) { StartPosition = FormStartPosition.CenterScreen };
                    dlg.Show();
                    bDeviceExist = true;
                }
                else
                {
                    // The throw lands in the local catch below, which shows a message and closes
                    // the window without starting the timer.
                    if (videoDevices.Count == 0)
                    {
                        throw new ApplicationException();
                    }

         

                    /*
                     * 캠이 하나일 경우 
                     * 캠이 1대일 경우 window1 은 프로그램 실행시 정상작동하지만 
                     * window2는 강제로 message 생성
                     */
                    if (videoDevices.Count == 1)
                    {
                        // With one camera only window 1 may use it; window 2 closes and returns
                        // before the timer and camOpen are reached.
                        if (frmCamWindowNum == 1)
                        {
                            setCamWindow(0);
                        }
                        else
                        {
                            Logger.Instance.WriteLog("InvokeRequired : " + frmmain.InvokeRequired.ToString());
                            Logger.Instance.WriteLog("MsgBoxNeedTwoCamera");
                            MessageBox.Show(Resource1.MsgBoxNeedTwoCamera);
                            this.Close();
                            return;
                        }
                    }
                    else
                    {
                        // The form is disabled while the user chooses; callback_SetCamWindow turns
                        // it back on on both the accept and the cancel path.
                        var dlg = new CamSelectForm(this) { StartPosition = FormStartPosition.CenterScreen };
                        dlg.Show();
                        dlg.Focus();
                        this.Enabled = false;
                    }
                    bDeviceExist = true;   
                }
            }
            catch (ApplicationException ex)
            {
                Logger.Instance.WriteException("frmCamWindow_Shown::ApplicationException", ex);

                /*
               * 강제로 catch문을 통하여 close 코드를 진행
               */
                if (!isReconn)
                {
                    // Both branches close the window; isReconn only picks which message is shown.
                    bDeviceExist = false;
                    MessageBox.Show(Resource1.MsgBoxCheckCamera);
                    this.Close();
                    return;
                }
                else
                {
                    bDeviceExist = false;
                    MessageBox.Show(Resource1.MsgBoxFailReconnection);
                    this.Close();
                    return;
                }
            }

            /*
            * 연결 상태 확인 타이머 시작
            */
            frmmain.isReconn = false;
            // Clearing both flags marks the window as running normally, so a later failure shows
            // the check-camera message rather than the reconnection one.
            this.isReconn = false;
            // Every second tm_Tick checks MyWebCam.IsRunning.
            tm.Interval = 1000;
            tm.Tick += new EventHandler(tm_Tick);
            tm.Start();
            // Reached only when setup did not close the window, so frmmain hears of the open after
            // the timer is running.
            frmmain.camOpen(frmCamWindowNum);
        }

        //REQ
        /*
         * 현재 카메라와 포트 번호를 고정 설정으로 저장
         */
        private void checkConfigSaving()
        {
            // Unchecking first makes the click handler take its save branch, so this always stores
            // the current strCamInfo and nPortNum in Util and leaves the item checked.
            if (포트고정ToolStripMenuItem.Checked)
            {
                포트고정ToolStripMenuItem.Checked = false;
            }
            포트고정ToolStripMenuItem_Click(포트고정ToolStripMenuItem, EventArgs.Empty);
        }

        //REQ
        /*
         * 원샷 체크카드 리더기에서 port 번호를 가져옴 
         */
        public void callback_SetPort(int portnum)
        {
            // Once a port arrives from the reader, the All item is disabled and the given port is
            // saved as fixed.
            btMenuStrip_PortAll.Enabled = false;
            setPortWith(portnum, true);
        }

        /*
         * 메뉴에서 선택한 포트 번호로 설정
         */
        private void frmMenuStrip_PortSelect(object sender, EventArgs e)
        {
            if (sender is ToolStripMenuItem)
            {
                var menuitem = (ToolStripMenuItem)sender;
                // Tags run from "0" for the All item to "8", and setPortWith maps them back to the
                // same items.
                setPortWith(Convert.ToInt32(menuitem.Tag), true);
            }
        }

        //REQ
        /*
         * 포트 번호를 설정하고 포트 메뉴의 체크 상태를 갱신
         */
        private void setPortWith(int portnum, bool bCheckConfigSaving)
        {
          
            // Clearing all nine items first leaves at most one checked; a port outside 0..8 is
            // still stored in nPortNum but leaves none checked.
            btMenuStrip_Port1.Checked = false;
            btMenuStrip_Port2.Checked = false;
            btMenuStrip_Port3.Checked = false;
            btMenuStrip_Port4.Checked = false;
            btMenuStrip_Port5.Checked = false;
            btMenuStrip_Port6.Checked = false;
            btMenuStrip_Port7.Checked = false;
            btMenuStrip_Port8.Checked = false;
            btMenuStrip_PortAll.Checked = false;

            nPortNum = portnum;

            switch (portnum)
            {
                case 0:
                    btMenuStrip_PortAll.Checked = true;
                    break;
                case 1:
                    btMenuStrip_Port1.Checked = true;
                    break;
                case 2:
                    btMenuStrip_Port2.Checked = true;
                    break;
                case 3:
                    btMenuStrip_Port3.Checked = true;
                    break;
                case 4:
                    btMenuStrip_Port4.Checked = true;
                    break;
                case 5:
                    btMenuStrip_Port5.Checked = true;
                    break;
                case 6:
                    btMenuStrip_Port6.Checked = true;
                    break;
                case 7:
                    btMenuStrip_Port7.Checked = true;
                    break;
                case 8:
                    btMenuStrip_Port8.Checked = true;
                    break;

            }

            // Menu and reader paths pass true to persist the choice; Load passes false.
            if (bCheckConfigSaving) checkConfigSaving();
        }

        /*
         * 연결시 카메라 번호 설정
         */
        private void frmMenuStrip_ReSelectCam(object sender, EventArgs e)
        {
            //AUTO_CAM
            checkConfigSaving();
            // The settings are saved before the old camera is closed, using the camera name that
            // was current until now; MyWebCam is then null, so tm_Tick skips its check until a new
            // camera starts.
            CloseVideoSource();

            try
            {
                // Devices are enumerated again so that ones added since the window opened are
                // found.
                videoDevices = new FilterInfoCollection(FilterCategory.VideoInputDevice);

                if (videoDevices.Count == 0)
                {
                    throw new ApplicationException();
                }

                // With one device it is started at once; with several, CamSelectForm opens and
                // callback_SetCamWindow is where the chosen camera is started or the window is
                // closed.
                if (videoDevices.Count == 1)
                {
                    setCamWindow(0);
                }
                else
                {
                    CamSelectForm camselect = new CamSelectForm(this);
                    camselect.Show();
                }
                bDeviceExist = true;
            }
            catch (ApplicationException ex)
            {
                Logger.Instance.WriteException("frmMenuStrip_ReSelectCam::setCamWindow", ex);

                bDeviceExist = false;

                MessageBox.Show("캠 장치를 연결해주십시오.");
                Close();
            }
        }

        //REQ
        /*
        * Form이 닫을 때 timer 초기화 
        * 닫으려는 대상에 카메라 포트를 초기화 작업 진행
        */
        private void frmCamWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The poll is stopped first, so no restart is requested for a window that is closing;
            // then the camera is released and frmmain is told which window closed.
            tm.Stop();
            CloseVideoSource();
            frmmain.camClose(frmCamWindowNum);
        }

        //REQ
        /*
        * Form에 닫기 버튼
        */
        private void frmMenuStrip_FromClosing(object sender, EventArgs e)
        {
            this.Close();
        }

        //REQ
        /*
         * 카메라 화면 기능에 회전 기능을 생성 
         */
        private void frmMenuStrip_camRotateClick(object sender, EventArgs e)
        {
            if (sender is ToolStripMenuItem)
            {
                var menuitem = (ToolStripMenuItem)sender;

                도ToolStripMenuItem.Checked = false;
                도ToolStripMenuItem1.Checked = false;
                도ToolStripMenuItem2.Checked = false;
                도ToolStripMenuItem3.Checked = false;

                menuitem.Checked = true;

                // Tags "1".."4" become 0..3, the same ordinals as tCameraRotation, so Load
                // restores the choice after a restart.
                Util.RotateFlipType = (System.Convert.ToInt32(menuitem.Tag) - 1);

                // Only the rotation field changes here; MyWebCam_NewFrame reads it for each later
                // frame.
                switch (Convert.ToInt32(menuitem.Tag))
                {
                    case 1:
                        tCurrentCameraRotation = tCameraRotation.rotate0;
                        break;
                    case 2:
                        tCurrentCameraRotation = tCameraRotation.rotate90;
                        break;
                    case 3:
                        tCurrentCameraRotation = tCameraRotation.rotate180;
                        break;
                    case 4:
                        tCurrentCameraRotation = tCameraRotation.rotate270;
                        break;
                }
            }
        }

        //REQ
        /*
         * 포트설정에서 고정하기 클릭
         */
        private void 포트고정ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The item does not check itself on click, so this handler flips Checked on its own.
            var menuitem = (ToolStripMenuItem)sender;

            // Checked means the item is being released: the saved camera and port for this window
            // are reset to "-1" and -1.
            if (menuitem.Checked)
            {
                switch (frmCamWindowNum)
                {
                    case 1:
                        Util.USB1 = "-1";
                        Util.Port1 = -1;
                        break;
                    case 2:
                        Util.USB2 = "-1";
                        Util.Port2 = -1;
                        break;
                }
                menuitem.Checked = false;
            }
            else
            {
                // Unchecked means the item is being fixed: the current camera name and port are
                // stored. Windows other than 1 and 2 only toggle the check.
                switch (frmCamWindowNum)
                {
                    case 1:
                        Util.USB1 = strCamInfo;
                        Util.Port1 = nPortNum;
                        break;
                    case 2:
                        Util.USB2 = strCamInfo;
                        Util.Port2 = nPortNum;
                        break;
                }
                menuitem.Checked = true;
            }

          
        }

        //REQ
        /*
         * 카메라 선택 결과 처리, 취소 시 고정 설정을 초기화하고 창을 닫음
         */
        public void callback_SetCamWindow(int retValue, int selectedIndex)
        {
            // Re-enables the form that Shown disabled while the selection dialog was open.
            Enabled = true;

            // A retValue of 0 or a negative index counts as cancel: the fixed settings for this
            // window are cleared so the next start does not try the same camera, then the window
            // closes.
            if (retValue == 0 || selectedIndex < 0)
            {
                switch (frmCamWindowNum)
                {
                    case 1:
                        Util.USB1 = "-1";
                        Util.Port1 = -1;
                        break;
                    case 2:
                        Util.USB2 = "-1";
                        Util.Port2 = -1;
                        break;
                }
                포트고정ToolStripMenuItem.Checked = false;

                Close();
            }
            else
            {
                // strCamInfo is not changed on this path; only setCamWindow sets it from the
                // device list.
                InitCam(selectedIndex);
            }
        }

        //REQ
        /*
        * 카메라 갱신 진행
        */
        private void setCamWindow(int selectedIndex)
        {
            // Records the device name first so the fixed-port save and the camera info item show
            // this device.
            strCamInfo = videoDevices[selectedIndex].Name;
            InitCam(selectedIndex);
        }

        //REQ
        /*
        * 등록된 카메라의 위치를 설장하여 생성 진행
        */
        public void InitCam(int selectedIndex)
        {
            // selectedIndex must be a valid index into videoDevices as last enumerated.
            MyWebCam = new Camera() ;
            MyWebCam.SetCamera(new VideoCaptureDevice(videoDevices[selectedIndex].MonikerString));
            // Handlers are attached before Start, so the first frame and any early error are
            // delivered.
            MyWebCam.NewFrame += MyWebCam_NewFrame;
            MyWebCam.VideoSourceError += MyWebCam_VideoSourceError;
            MyWebCam.Start();
        }

        //REQ
        /*
        * Window 오류가 발생하였을시 알림창 처리
        */
        private void MyWebCam_VideoSourceError(object sender, EventArgs e)
        {
            MessageBox.Show("?!!");
        }

        //REQ
        /*
        * PictureBox에 이미지 설정
        */
        public void Delegate_setPictureBoxImage_Method(PictureBox pb, Image img)
        {
            try
            {
                // Runs on the UI thread through Invoke from MyWebCam_NewFrame; a failure is logged
                // and the previous image stays.
                pb.Image = img;
            }
            catch(Exception ex)
            {
                Logger.Instance.WriteException("Delegate_setPictureBoxImage_Method::set image", ex);
            }
        }

        //REQ
        /*
         * 카메라의 새 프레임을 화면에 표시
         */
        private void MyWebCam_NewFrame(object sender, EventArgs e)
        {
            // Frames arrive off the UI thread; ObjectDisposedException, as when Invoke targets a
            // form that has been disposed, is ignored, and other errors are logged.
            try
            {
                // Rotation and brightness are applied to this bitmap in place, before it is cloned
                // for display.
                Bitmap bImg = MyWebCam.LastFrame;

                // rotate90 and rotate270 swap width and height, so a 640x480 frame is shown as
                // 480x640.
                switch (tCurrentCameraRotation)
                {
                    case tCameraRotation.rotate90:
                        bImg.RotateFlip(RotateFlipType.Rotate90FlipNone);
                        break;
                    case tCameraRotation.rotate180:
                        bImg.RotateFlip(RotateFlipType.Rotate180FlipNone);
                        break;
                    case tCameraRotation.rotate270:
                        bImg.RotateFlip(RotateFlipType.Rotate270FlipNone);
                        break;
                    case tCameraRotation.rotate0:
                        break;
                }

                // Uses the shared static nBrightness, so a change in any window affects every
                // window.
                setBrightness(bImg);

                if (setPictureBoxImage == null)
                {
                    setPictureBoxImage = new Delegate_setPictureBoxImage(Delegate_setPictureBoxImage_Method);
                }

                // Alternation: frame 1 goes to switchImg1; frame 2 goes to switchImg2 and frees
                // switchImg1; frame 3 goes to switchImg1 again and frees switchImg2. Invoke waits
                // until the PictureBox has the new image, so only the image it no longer shows is
                // disposed.
                if(switchImg1 == null)
                {
                    switchImg1 = bImg.Clone() as Image;
                    Invoke(setPictureBoxImage, pictureBox1, switchImg1);

                    if (switchImg2 != null)
                    {
                        switchImg2.Dispose();
                        switchImg2 = null;
                    }
                }
                else
                {
                    switchImg2 = bImg.Clone() as Image;
                    Invoke(setPictureBoxImage, pictureBox1, switchImg2);

                    if (switchImg1 != null)
                    {
                        switchImg1.Dispose();
                        switchImg1 = null;
                    }
                }
            }
            catch(ObjectDisposedException)
            {

            }
            catch (Exception ex)
            {
                Logger.Instance.WriteException("MyWebCam_NewFrame", ex);
            }
        }

        //REQ
        /*
         * 카메라 포트 삭제
         */
        private void CloseVideoSource()
        {
            // Safe to call twice; after the first call MyWebCam is null and tm_Tick skips its
            // check.
            if(MyWebCam != null)
            {
                MyWebCam.closeWebCam();
                MyWebCam = null;
            }
        }

        //REQ
        /*
         * MIME 형식에 맞는 이미지 인코더 검색
         */
        private static ImageCodecInfo GetEncoderInfo(string mimeType)
        {
            // Compares MIME types exactly, for example "image/jpeg", and returns the first
            // matching encoder.
            ImageCodecInfo[] encoders;
            encoders = ImageCodecInfo.GetImageEncoders();

            for (int i = 0; i < encoders.Length ; ++i)
            {
                if(encoders[i].MimeType == mimeType)
                {
                    return encoders[i];
                }
            }

            // null when no installed encoder has that MIME type.
            return null;
        }

        //REQ
        /*
         * 현재 화면 이미지 반환
         */
        public Image GetSaveImg
        {
            get
            {
                // The clone belongs to the caller, so later frames disposing switchImg1 or
                // switchImg2 do not affect it.
                return (Image)pictureBox1.Image.Clone();
            }
            
        }

        //REQ
        /*
         * 이미지 저장경로 지정 및 JPEG 저장
         */
        public int saveImageToLocal(Image img, string stuName)
        {
            // strRoot is static and shared; when it is null or empty the files go under c:\.
            if(strRoot == null ||strRoot.Length == 0)
            {
                strRoot = @"c:\";
            }

            try
            {
                DateTime dt = System.DateTime.Now;
                // The date prefix is the year and month, "yyyy-MM-" (the first 8 characters of a
                // Korean date), whatever the current culture; strRoot stays the folder.
                string strPath = strRoot + dt.ToString("yyyy-MM-", System.Globalization.CultureInfo.InvariantCulture);

                strPath += stuName;

                // JPEG quality is on a 0..100 scale; 50 trades size against detail.
                long quality = 50;
                EncoderParameters myEncoderParameters = new EncoderParameters(1);
                myEncoderParameters.Param[0] = new EncoderParameter(Encoder.Quality, quality);
                ImageCodecInfo jgpEncoder = GetEncoderInfo("image/jpeg");

                // stuName is appended as-is, so it must carry the file name and any extension.
                img.Save(strPath, jgpEncoder , myEncoderParameters);

                // Returns 1 on success and 0 after logging and showing the error.
                return 1;
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteException("saveImageToLocal", ex);
                

                MessageBox.Show(ex.Message);
                return 0;
            }
        }

        /*
         * 사용하지 않음
         */
        private void webCamCapture1_ImageCaptured(object source, WebcamEventArgs e)
        {
        }

        /*
         * 이미지 밝기 보정
         */
        public static bool setBrightness(Bitmap b)
        {
            // Locks the bitmap as 24-bit RGB, so each pixel is three bytes (blue, green, red) and
            // each channel is adjusted separately.
            BitmapData srcData = b.LockBits(new Rectangle(0, 0, b.Width, b.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            int stride = srcData.Stride;

            unsafe
            {
                byte* pSrc = (byte*)(void*)srcData.Scan0;
                // nOffset skips the row padding: with width 101, a row has 303 bytes and a stride
                // of 304, so 1 byte is skipped per row.
                int nOffset = stride - b.Width * 3;
                int nWidth = b.Width * 3;

                for (int y = 0; y < b.Height; ++y)
                {
                    for (int x = 0; x < nWidth; ++x)
                    {
                        // Each byte is shifted and clamped: with nBrightness 40, 230 becomes 255
                        // and 10 becomes 50; with -40, 30 becomes 0.
                        int nVal = pSrc[0] + nBrightness;

                        if (nVal < 0) { nVal = 0; }
                        if (nVal > 255) { nVal = 255; }
                        pSrc[0] = (byte)(nVal);
                        ++pSrc;
                    }

                    pSrc += nOffset;
                }
            }

            b.UnlockBits(srcData);
            return true;
        }

        //REQ
        /*
         * 포트설정 변경이 가능 상태인지 defaul 설정 작업
         */
        private void port설정ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The menu text holds the mode: the setting text means idle, the cancel text means
            // waiting for a port.
            if(port설정ToolStripMenuItem.Text.Equals(Resource1.MenuPortSetting))
            {
                try
                {

                    port설정ToolStripMenuItem.Text = Resource1.MenuCancelPortSetting;
                    port설정ToolStripMenuItem.BackColor = Color.Aquamarine;
                    // Entering the mode only sets the flag and the highlight; the port arrives
                    // later through finishAutoPortSetting.
                    bAutoPortSetting = true;
                }
                catch(Exception ex)
                {
                    Logger.Instance.WriteException("port설정ToolStripMenuItem_Click:: Port Setting", ex);
                    port설정ToolStripMenuItem.Text = Resource1.MenuPortSetting;
                    MessageBox.Show(ex.Message, Resource1.MsgBoxFailSetting);
                }
            }
            else
            {
                port설정ToolStripMenuItem.Text = Resource1.MenuPortSetting;
                // Leaving the mode by hand restores the default look and clears the flag without
                // changing the port.
                port설정ToolStripMenuItem.BackColor=Color.FromArgb(240,240,240,255);
                bAutoPortSetting = false;
            }
        }

        //REQ
        /*
         * 포트설정을 종료
         */
        public void finishAutoPortSetting(int portNum)
        {
            // Callable from any thread; an off-thread call is resent to the UI thread by Invoke
            // and waits for it.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(delegate
                {
                    finishAutoPortSetting(portNum);
                }));
            }
            else
            {
                // A port is applied only while the window is in setting mode, so calls at other
                // times are ignored; it is saved as fixed.
                if (port설정ToolStripMenuItem.Text.Equals(Resource1.MenuCancelPortSetting))
                {
                    setPortWith(portNum, true);

                    port설정ToolStripMenuItem.Text = Resource1.MenuPortSetting;
                    port설정ToolStripMenuItem.BackColor = Color.FromArgb(240, 240, 240, 255);
                    bAutoPortSetting = false;
                }

            }
        }

        //REQ
        private void 캠정보ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Shows the stored camera name, which is set only by Load and setCamWindow.
            frmCamInfo info = new frmCamInfo(strCamInfo);
            info.Show();
        }


        //REQ
        /*
        * 카메라 윈도우창의 밝기 조절
        */
        private void toolStripTextBox_Brightness_TextChanged(object sender, EventArgs e)
        {
            int brighter = 0;

            // A valid integer goes straight into the shared static nBrightness, bypassing the
            // property, so Util.Brightness is not updated here and negative values darken the
            // image. Text that is not a number resets the box to "0", which raises this handler
            // again and sets the offset to 0.
            if(int.TryParse(toolStripTextBox_Brightness.Text,out brighter))
            {
                nBrightness = brighter;
            }
            else
            {
                MessageBox.Show(Resource1.MsgBoxOnlyNoText, Resource1.MsgBoxOnlyNoCaption);
                toolStripTextBox_Brightness.Text = "0";
            }   
        }

        /// <summary>
        /// 윈도우 부착 상태로 전환
        /// </summary>
        //AUTO_CAM
        //REQ
        /*
         * 창을 메인 폼 옆에 붙이는 Function
         */
        public void AttachToMainForm()
        {
            // Moves only windows whose Fixed1 or Fixed2 flag is "true", so a detached window stays
            // put.
            if (frmCamWindowNum == 1 && !Util.Fixed1.Equals("true")) return;
            if (frmCamWindowNum == 2 && !Util.Fixed2.Equals("true")) return;

            int width = SystemInformation.BorderSize.Width;
            int height = SystemInformation.CaptionHeight;
            int border = SystemInformation.BorderSize.Height;

            if (frmCamWindowNum == 1)
            {
                // Window 1 sits at the main form's right edge, level with its top: a main form at
                // (100, 50) and 400 wide puts it at (500, 50).
                Location = new Point(frmmain.Location.X + frmmain.Size.Width, frmmain.Location.Y);
            }
            else if (frmCamWindowNum == 2)
            {
                // Window 2 sits below that, offset by its own height; after attaching that height
                // is 290, so in the example it goes to (500, 340).
                Location = new Point(frmmain.Location.X + frmmain.Size.Width, frmmain.Location.Y + this.Size.Height);
            }
            this.BringToFront();
        }

        //REQ
        /*
         * 메인 폼에 창을 붙이거나 해제하는 기능
         */
        public void 창붙이기ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // CheckOnClick has already flipped Checked before this runs, so Checked gives the new
            // state.
            if (창붙이기ToolStripMenuItem.Checked)
            {
                if (frmCamWindowNum == 1)
                {
                    Util.Fixed1 = "true";
                }
                else if (frmCamWindowNum == 2)
                {
                    Util.Fixed2 = "true";
                }
                // The size and location are saved before resizing so that detaching can restore
                // them.
                OriginSize = Size;
                OriginLocation = Location;
                // The fixed 360x290 size is what lets AttachToMainForm stack window 2 directly
                // under window 1.
                Size = new Size(360, 290);

                ShowInTaskbar = false;
                FormBorderStyle = FormBorderStyle.None;
                MinimizeBox = false;
                MaximizeBox = false;
                AttachToMainForm();
            }
            else
            {
                // Clearing the flag keeps AttachToMainForm from moving this window, and the size
                // and location saved when it was attached are restored.
                if (frmCamWindowNum == 1)
                {
                    Util.Fixed1 = "false";

                }
                else if (frmCamWindowNum == 2)
                {
                    Util.Fixed2 = "false";
                }
                ShowInTaskbar = true;
                FormBorderStyle = FormBorderStyle.Sizable;
                this.MinimizeBox = true;
                this.MaximizeBox = true;
                Size = OriginSize;
                Location = OriginLocation;
            }
        }
    }
}
