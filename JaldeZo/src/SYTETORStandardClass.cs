/*
 * Declares the creatable COM class through which managed code reaches an external component. Each
 * member is an extern stub with no managed body, and the runtime forwards the call to the COM
 * object activated from the class GUID. The class implements _DSFEStandard, whose members carry
 * the same names and dispatch IDs, and it also implements SYTETORStandard and
 * _DSFEStandardEvents_Event. Every member is marked PreserveSig, so the int the component returns
 * reaches the caller as a plain value and the caller has to check it.
 */
namespace JaldeZo {
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    
    
    /// <summary>
    /// The source-interface string is a null-separated list that ends in a double null. With
    /// ClassInterfaceType.None no class interface is generated, so clients see only the implemented
    /// interfaces. ComImport means instances come from COM activation of the GUID below rather than
    /// from a managed constructor body. The type library flags mark the class as creatable and as a
    /// control.
    /// </summary>
    [ComSourceInterfaces("JaldeZo._DSFEStandardEvents\0\0")]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("29A023FA-E68E-4690-9828-B51A9A76019C")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FControl)]
    [ComImport()]
    public class SYTETORStandardClass : _DSFEStandard, SYTETORStandard, _DSFEStandardEvents_Event {
        
        /// <summary>
        /// The BStr attribute converts the managed file name into a COM BSTR for the call, and both
        /// ints are passed by value.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int Open([MarshalAs(UnmanagedType.BStr)] string strDBFileName, int nSensorType, int nSensorBrAdjust);
        
        [DispId(2)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int Close();
        
        [DispId(3)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int GetEnrollCount();
        
        [DispId(4)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int Delete(int nID, int nFingerNum);
        
        [DispId(5)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int DeleteID(int nID);
        
        [DispId(6)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int DeleteAll();
        
        /// <summary>
        /// pnID is passed by reference, so the component receives the address of the caller's
        /// variable and may overwrite it. The value it holds after the call is whatever the
        /// component left there.
        /// </summary>
        [DispId(7)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int SearchID(ref int pnID);

        [DispId(8)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int SearchFingerNum(int nID, ref int pnFingerNum);
        
        [DispId(9)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int CheckID(int nID);
        
        [DispId(10)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int CheckFingerNum(int nID, int nFingerNum);
        
        [DispId(11)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int CheckManager(int nID, int nFingerNum);
        
        [DispId(12)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int CheckManagerID(int nID, ref int pnFingerNum);
        
        [DispId(13)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int AdjustSensor();
        
        [DispId(14)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int Capture();
        
        [DispId(15)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int IsFinger();
        
        /// <summary>
        /// GetImage and SetImage have the same single by-reference int parameter. What the
        /// component reads from or writes to that int is set by the component, not by this
        /// declaration.
        /// </summary>
        [DispId(16)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int GetImage(ref int pImage);
        
        [DispId(17)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int SetImage(ref int pImage);
        
        [DispId(18)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int EnrollStart();
        
        [DispId(19)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int EnrollNth(int nNth);
        
        [DispId(20)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int EnrollEnd(int nID, int nFingerNum, int Manager);
        
        /// <summary>
        /// Both parameters are by reference, so one call can change two caller variables.
        /// </summary>
        [DispId(21)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int Identify(ref int pnID, ref int pnFingerNum);
        
        [DispId(22)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int Verify(int nID, int nFingerNum);
        
        [DispId(23)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int VerifyID(int nID, ref int pnFingerNum);
        
        /// <summary>
        /// TemplateGetFromImage takes only the by-reference pTemplate and no ID or finger number.
        /// </summary>
        [DispId(24)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int TemplateGetFromImage(ref int pTemplate);
        
        [DispId(25)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int TemplateGetFromDB(int nID, int nFingerNum, ref int pTemplate);
        
        /// <summary>
        /// TemplateEnroll, TemplateIdentify, TemplateVerify and TemplateVerifyID take the same
        /// parameters as EnrollEnd, Identify, Verify and VerifyID, followed by a trailing
        /// by-reference pTemplate.
        /// </summary>
        [DispId(26)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int TemplateEnroll(int nID, int nFingerNum, int Manager, ref int pTemplate);

        [DispId(27)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int TemplateIdentify(ref int pnID, ref int pnFingerNum, ref int pTemplate);
        
        [DispId(28)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int TemplateVerify(int nID, int nFingerNum, ref int pTemplate);
        
        [DispId(29)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int TemplateVerifyID(int nID, ref int pnFingerNum, ref int pTemplate);
        
        /// <summary>
        /// All four file members pair a BSTR path with a by-reference int. Load and save share this
        /// parameter shape, so the direction of transfer comes from the method chosen and not from
        /// the signature.
        /// </summary>
        [DispId(30)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int LoadImageFromFile([MarshalAs(UnmanagedType.BStr)] string strImageFileName, ref int pImage);
        
        [DispId(31)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int SaveImageToFile([MarshalAs(UnmanagedType.BStr)] string strImageFileName, ref int pImage);
        
        [DispId(32)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int LoadTemplateFromFile([MarshalAs(UnmanagedType.BStr)] string strTemplFileName, ref int pTemplate);
        
        [DispId(33)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int SaveTemplateToFile([MarshalAs(UnmanagedType.BStr)] string strTemplFileName, ref int pTemplate);

        /// <summary>
        /// DotNET returns void, so unlike the int-returning members it gives the caller no status
        /// value.
        /// </summary>
        [DispId(34)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void DotNET();

        /// <summary>
        /// The three ints go by value, and no range check on them happens on the managed side.
        /// </summary>
        [DispId(35)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int LedControl(int nType, int nCount, int nInterval);
                
        /// <summary>
        /// -552 is the standard ActiveX dispatch ID for a control's about box, so it stands apart
        /// from the 1 to 35 sequence used by the other members.
        /// </summary>
        [DispId(-552)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void AboutBox();
    }
}
