/*
 * Hosts a COM control, identified by a fixed CLSID, as a Windows Forms control and exposes the
 * control's methods as .NET methods. AxHost calls AttachInterfaces to cast the created control to
 * JaldeZo._DSFEStandard and store it in ocx. Every public method then checks ocx and forwards its
 * arguments unchanged, returning the control's int result as is. CreateSink ties an
 * AxSYTETORStandardEventMulticaster to the control's event connection point, and DetachSink
 * releases that link. All three overrides swallow exceptions, so a failed attach leaves ocx null,
 * and every later call then throws InvalidActiveXStateException.
 */
namespace AxJaldeZo
{
    #pragma warning disable 1591

    /// <summary>
    /// The GUID in this attribute and the string passed to the base constructor are the same CLSID.
    /// Both must change together, or the designer and the runtime would refer to different COM
    /// classes.
    /// </summary>
    [System.Windows.Forms.AxHost.ClsidAttribute("{29a023fa-e68e-4690-9828-b51a9a76019c}")]
    [System.ComponentModel.DesignTimeVisible(true)]
    public class AxSYTETORStandard : System.Windows.Forms.AxHost
    {
        /// <summary>
        /// Stays null until AttachInterfaces casts GetOcx() successfully. Each wrapper method
        /// checks this field before calling through it.
        /// </summary>
        private JaldeZo._DSFEStandard ocx;
        /// <summary>
        /// Created in CreateSink. It is the object the control calls back on through the
        /// _DSFEStandardEvents connection point.
        /// </summary>
        private AxSYTETORStandardEventMulticaster eventMulticaster;
        /// <summary>
        /// Holds the connection made in CreateSink so that DetachSink can call Disconnect on it. It
        /// stays null if the constructor in CreateSink threw.
        /// </summary>
        private System.Windows.Forms.AxHost.ConnectionPointCookie cookie;
        /// <summary>
        /// The base constructor receives the CLSID and uses it to create the COM instance. The
        /// about-box delegate routes AxHost's about-box request to AboutBox below.
        /// </summary>
        public AxSYTETORStandard()
            : base("29a023fa-e68e-4690-9828-b51a9a76019c") {
            SetAboutBoxDelegate(new System.Windows.Forms.AxHost.AboutBoxDelegate(AboutBox));
        }
        
        /// <summary>
        /// The ref parameter passes the caller's variable by reference, so any value the control
        /// writes into pTemplate is visible after the call returns.
        /// </summary>
        public virtual int SaveTemplateToFile(string strTemplFileName, ref int pTemplate) {
            // The exception carries the member name and the invoke kind. A caller can then tell
            // which call was made before the control was attached, or after attaching failed.
            if (ocx == null) throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SaveTemplateToFile", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            return ocx.SaveTemplateToFile(strTemplFileName, ref pTemplate);
        }

        /// <summary>
        /// This is the only forwarded method besides AboutBox with no return value, so the control
        /// cannot report a status through it.
        /// </summary>
        public virtual void DotNET() {
            if (ocx == null) throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DotNET", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            ocx.DotNET();
        }

        /// <summary>
        /// All three ints go to the control unchanged, with no range checks in the wrapper.
        /// </summary>
        public virtual int LedControl(int nType, int nCount, int nInterval) {
            if (ocx == null) throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("LedControl", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            return ocx.LedControl(nType, nCount, nInterval);
        }

        /// <summary>
        /// Also reached through the delegate registered in the constructor, so an about-box request
        /// before attachment throws like any other call.
        /// </summary>
        public virtual void AboutBox() {
            if (ocx == null) throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("AboutBox", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            ocx.AboutBox();
        }

        /// <summary>
        /// The wrapper keeps no open or closed state of its own. Calls made before Open or after
        /// Close go straight to the control, which decides the result.
        /// </summary>
        public virtual int Open(string strDBFileName, int nSensorType, int nSensorBrAdjust) {
            if (ocx == null) throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Open", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            return ocx.Open(strDBFileName, nSensorType, nSensorBrAdjust);
        }

        public virtual int Close() {
            if (ocx == null) throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Close", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            return ocx.Close();
        }

        public virtual int GetEnrollCount() {
            if (ocx == null) throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetEnrollCount", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            return ocx.GetEnrollCount();
        }

        public virtual int Delete(int nID, int nFingerNum) {
            if (ocx == null) throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Delete", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            return ocx.Delete(nID, nFingerNum);
        }

        public virtual int DeleteID(int nID) {
            if (ocx == null) throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DeleteID", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            return ocx.DeleteID(nID);
        }

        /// <summary>
        /// Forwards with no confirmation or guard in the wrapper. The returned int is whatever the
        /// control reports.
        /// </summary>
        public virtual int DeleteAll() {
            if (ocx == null) throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DeleteAll", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            return ocx.DeleteAll();
        }

        /// <summary>
        /// pnID is passed by reference, so the control's result can come back both through this
        /// variable and through the return value.
        /// </summary>
        public virtual int SearchID(ref int pnID) {
            if (ocx == null) throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SearchID", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            return ocx.SearchID(ref pnID);
        }

        public virtual int SearchFingerNum(int nID, ref int pnFingerNum) {
            if (ocx == null) throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SearchFingerNum", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            return ocx.SearchFingerNum(nID, ref pnFingerNum);
        }

        public virtual int CheckID(int nID) {
            if (ocx == null) throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("CheckID", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            return ocx.CheckID(nID);
        }

        public virtual int CheckFingerNum(int nID, int nFingerNum) {
            if (ocx == null) throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("CheckFingerNum", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            return ocx.CheckFingerNum(nID, nFingerNum);
        }

        public virtual int CheckManager(int nID, int nFingerNum) {
            if (ocx == null) throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("CheckManager", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            return ocx.CheckManager(nID, nFingerNum);
        }

        public virtual int CheckManagerID(int nID, ref int pnFingerNum) {
            if (ocx == null) throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("CheckManagerID", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            return ocx.CheckManagerID(nID, ref pnFingerNum);
        }

        public virtual int AdjustSensor() {
            if (ocx == null) throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("AdjustSensor", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            return ocx.AdjustSensor();
        }

        public virtual int Capture() {
            if (ocx == null) throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Capture", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            return ocx.Capture();
        }

        public virtual int IsFinger() {
            if (ocx == null) throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("IsFinger", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            return ocx.IsFinger();
        }

        /// <summary>
        /// GetImage and SetImage both take pImage by reference, so the same int variable can carry
        /// a value in and out of the control.
        /// </summary>
        public virtual int GetImage(ref int pImage) {
            if (ocx == null) throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetImage", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            return ocx.GetImage(ref pImage);
        }

        public virtual int SetImage(ref int pImage) {
            if (ocx == null) throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetImage", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            return ocx.SetImage(ref pImage);
        }

        /// <summary>
        /// EnrollStart, EnrollNth and EnrollEnd are forwarded independently. The wrapper does not
        /// enforce any order between them, so an out-of-order call is left for the control to
        /// report.
        /// </summary>
        public virtual int EnrollStart() {
            if (ocx == null) throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("EnrollStart", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            return ocx.EnrollStart();
        }

        public virtual int EnrollNth(int nNth) {
            if (ocx == null) throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("EnrollNth", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            return ocx.EnrollNth(nNth);
        }

        public virtual int EnrollEnd(int nID, int nFingerNum, int manager) {
            if (ocx == null) throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("EnrollEnd", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            return ocx.EnrollEnd(nID, nFingerNum, manager);
        }

        /// <summary>
        /// Both ID and finger number come back through ref parameters. The int return is passed
        /// through untouched.
        /// </summary>
        public virtual int Identify(ref int pnID, ref int pnFingerNum) {
            if (ocx == null) throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Identify", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            return ocx.Identify(ref pnID, ref pnFingerNum);
        }

        public virtual int Verify(int nID, int nFingerNum) {
            if (ocx == null) throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Verify", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            return ocx.Verify(nID, nFingerNum);
        }

        public virtual int VerifyID(int nID, ref int pnFingerNum) {
            if (ocx == null) throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("VerifyID", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            return ocx.VerifyID(nID, ref pnFingerNum);
        }

        /// <summary>
        /// This method and the other Template methods pass pTemplate by reference, so the control
        /// may read from it or write to it.
        /// </summary>
        public virtual int TemplateGetFromImage(ref int pTemplate) {
            if (ocx == null) throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("TemplateGetFromImage", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            return ocx.TemplateGetFromImage(ref pTemplate);
        }

        public virtual int TemplateGetFromDB(int nID, int nFingerNum, ref int pTemplate) {
            if (ocx == null) throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("TemplateGetFromDB", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            return ocx.TemplateGetFromDB(nID, nFingerNum, ref pTemplate);
        }

        public virtual int TemplateEnroll(int nID, int nFingerNum, int manager, ref int pTemplate) {
            if (ocx == null) throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("TemplateEnroll", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            return ocx.TemplateEnroll(nID, nFingerNum, manager, ref pTemplate);
        }

        /// <summary>
        /// Three ref parameters are handed to the control in the same order they were declared.
        /// </summary>
        public virtual int TemplateIdentify(ref int pnID, ref int pnFingerNum, ref int pTemplate) {
            if (ocx == null) throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("TemplateIdentify", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            return ocx.TemplateIdentify(ref pnID, ref pnFingerNum, ref pTemplate);
        }

        public virtual int TemplateVerify(int nID, int nFingerNum, ref int pTemplate) {
            if (ocx == null) throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("TemplateVerify", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            return ocx.TemplateVerify(nID, nFingerNum, ref pTemplate);
        }

        public virtual int TemplateVerifyID(int nID, ref int pnFingerNum, ref int pTemplate) {
            if (ocx == null) throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("TemplateVerifyID", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            return ocx.TemplateVerifyID(nID, ref pnFingerNum, ref pTemplate);
        }

        /// <summary>
        /// The file name string goes straight to the control. Any path handling and file errors are
        /// the control's to report through the return value.
        /// </summary>
        public virtual int LoadImageFromFile(string strImageFileName, ref int pImage) {
            if (ocx == null) throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("LoadImageFromFile", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            return ocx.LoadImageFromFile(strImageFileName, ref pImage);
        }

        public virtual int SaveImageToFile(string strImageFileName, ref int pImage) {
            if (ocx == null) throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SaveImageToFile", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            return ocx.SaveImageToFile(strImageFileName, ref pImage);
        }

        public virtual int LoadTemplateFromFile(string strTemplFileName, ref int pTemplate) {
            if (ocx == null) throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("LoadTemplateFromFile", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            return ocx.LoadTemplateFromFile(strTemplFileName, ref pTemplate);
        }
        /// <summary>
        /// Uses ocx as the event source, so it relies on AttachInterfaces having set it. Any
        /// exception from creating the multicaster or the cookie is swallowed. In that case the
        /// cookie stays unset and events from the control are not connected.
        /// </summary>
        protected override void CreateSink() {
            try {
                eventMulticaster = new AxSYTETORStandardEventMulticaster(this);
                cookie = new System.Windows.Forms.AxHost.ConnectionPointCookie(ocx, eventMulticaster, typeof(JaldeZo._DSFEStandardEvents));
            }
            catch (System.Exception) {
            }
        }
        
        /// <summary>
        /// If CreateSink failed and cookie is null, the exception from Disconnect is caught here as
        /// well, so detaching never propagates an error.
        /// </summary>
        protected override void DetachSink() {
            try {
                cookie.Disconnect();
            }
            catch (System.Exception) {
            }
        }
        
        /// <summary>
        /// GetOcx returns the underlying COM object, and the cast asks for the _DSFEStandard
        /// interface. If the cast throws, ocx stays null and the public methods report
        /// InvalidActiveXStateException instead.
        /// </summary>
        protected override void AttachInterfaces() {
            try {
                ocx = ((JaldeZo._DSFEStandard)(GetOcx()));
            }
            catch (System.Exception) {
            }
        }
    }
    
    /// <summary>
    /// ClassInterfaceType.None keeps COM from generating a class interface. Callers through COM
    /// therefore see only the implemented _DSFEStandardEvents interface, which is the one the
    /// connection point asks for.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class AxSYTETORStandardEventMulticaster : JaldeZo._DSFEStandardEvents {
        
        /// <summary>
        /// Set once by the constructor below and not reassigned afterwards.
        /// </summary>
        private AxSYTETORStandard parent;
        
        /// <summary>
        /// The parent is assigned once here. CreateSink passes the hosting AxSYTETORStandard instance.
        /// </summary>
        public AxSYTETORStandardEventMulticaster(AxSYTETORStandard parent) {
            this.parent = parent;
        }
    }
    #pragma warning restore 1591
}
