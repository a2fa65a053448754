namespace JaldeZo {
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Event dispinterface of the control; its IID is the one Init looks the connection point up by.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
    [Guid("30205BF3-9F92-4C77-B6AA-B32C260FA8EB")]
    [ComImport()]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _DSFEStandardEvents {
    }
}
