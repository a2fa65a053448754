/*
 * Declares the dispatch-only interface that SYTETORStandardClass implements, so calls through it
 * are late-bound. The runtime resolves each member by its DispId and invokes it through IDispatch
 * rather than through a vtable slot. For that reason the order of members here fixes no binary
 * layout. Changing a DispId or a parameter shape, however, breaks the binding to the component.
 * PreserveSig leaves each int result as a value for the caller to inspect.
 */
namespace JaldeZo {
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    
    
    /// <summary>
    /// FDispatchable together with InterfaceIsIDispatch marks the interface as reachable only
    /// through dispatch. The Guid is the interface ID that is queried when a COM object is cast to
    /// this type.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [Guid("EF3BC5F6-8582-4A2C-848E-3581FBE3C658")]
    [ComImport()]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _DSFEStandard {
        
        /// <summary>
        /// The DispIds here must stay the same as those on SYTETORStandardClass, since both name the
        /// same dispatch members.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        int Open([MarshalAs(UnmanagedType.BStr)] string strDBFileName, int nSensorType, int nSensorBrAdjust);
        
        /// <summary>
        /// Close takes no arguments and touches no managed state, since neither this interface nor
        /// the class declares any fields.
        /// </summary>
        [DispId(2)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        int Close();
         
        [DispId(3)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        int GetEnrollCount();
        
        [DispId(4)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        int Delete(int nID, int nFingerNum);
        
        [DispId(5)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        int DeleteID(int nID);
        
        [DispId(6)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        int DeleteAll();
        
        /// <summary>
        /// pnID travels as a by-reference dispatch argument, so a value the component writes
        /// becomes visible in the caller's variable once the call returns.
        /// </summary>
        [DispId(7)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        int SearchID(ref int pnID);

        [DispId(8)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        int SearchFingerNum(int nID, ref int pnFingerNum);
        
        [DispId(9)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        int CheckID(int nID);
        
        [DispId(10)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        int CheckFingerNum(int nID, int nFingerNum);
        
        [DispId(11)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        int CheckManager(int nID, int nFingerNum);
        
        /// <summary>
        /// nID goes by value and pnFingerNum by reference, the same split used by SearchFingerNum
        /// and VerifyID.
        /// </summary>
        [DispId(12)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        int CheckManagerID(int nID, ref int pnFingerNum);
        
        [DispId(13)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        int AdjustSensor();
        
        [DispId(14)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        int Capture();
        
        [DispId(15)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        int IsFinger();
        
        /// <summary>
        /// pImage is a single int passed by reference, not an array, so the marshaler carries one
        /// 32-bit value in each direction.
        /// </summary>
        [DispId(16)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        int GetImage(ref int pImage);
        
        [DispId(17)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        int SetImage(ref int pImage);
        
        [DispId(18)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        int EnrollStart();
        
        [DispId(19)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        int EnrollNth(int nNth);
        
        /// <summary>
        /// Manager is a by-value int in third position, after nID and nFingerNum, both here and in
        /// TemplateEnroll.
        /// </summary>
        [DispId(20)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        int EnrollEnd(int nID, int nFingerNum, int Manager);
        
        [DispId(21)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        int Identify(ref int pnID, ref int pnFingerNum);

        [DispId(22)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        int Verify(int nID, int nFingerNum);
        
        [DispId(23)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        int VerifyID(int nID, ref int pnFingerNum);
        
        [DispId(24)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        int TemplateGetFromImage(ref int pTemplate);
        
        [DispId(25)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        int TemplateGetFromDB(int nID, int nFingerNum, ref int pTemplate);
        
        [DispId(26)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        int TemplateEnroll(int nID, int nFingerNum, int Manager, ref int pTemplate);

        /// <summary>
        /// All three parameters are by reference, so one call can change every one of the caller's
        /// variables.
        /// </summary>
        [DispId(27)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        int TemplateIdentify(ref int pnID, ref int pnFingerNum, ref int pTemplate);
        
        [DispId(28)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        int TemplateVerify(int nID, int nFingerNum, ref int pTemplate);
        
        [DispId(29)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        int TemplateVerifyID(int nID, ref int pnFingerNum, ref int pTemplate);
        
        /// <summary>
        /// The BStr attribute converts the managed path to a BSTR, and a null string reaches the
        /// component as a null BSTR.
        /// </summary>
        [DispId(30)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        int LoadImageFromFile([MarshalAs(UnmanagedType.BStr)] string strImageFileName, ref int pImage);
        
        [DispId(31)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        int SaveImageToFile([MarshalAs(UnmanagedType.BStr)] string strImageFileName, ref int pImage);
        
        [DispId(32)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        int LoadTemplateFromFile([MarshalAs(UnmanagedType.BStr)] string strTemplFileName, ref int pTemplate);
        
        [DispId(33)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        int SaveTemplateToFile([MarshalAs(UnmanagedType.BStr)] string strTemplFileName, ref int pTemplate);

        /// <summary>
        /// DotNET and AboutBox are the only members that return void, so they give no status value
        /// to check.
        /// </summary>
        [DispId(34)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void DotNET();

        [DispId(35)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        int LedControl(int nType, int nCount, int nInterval);
        
        /// <summary>
        /// -552 is the fixed, standard ActiveX dispatch ID for an about box, not part of the 1 to
        /// 35 sequence.
        /// </summary>
        [DispId(-552)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void AboutBox();
    }
}
