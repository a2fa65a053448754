namespace JaldeZo {
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Coclass interface: the control's dispatch members and its events, created as SYTETORStandardClass.
    /// </summary>
    [CoClass(typeof(SYTETORStandardClass))]
    [Guid("EF3BC5F6-8582-4A2C-848E-3581FBE3C658")]
    [ComImport()]
    public interface SYTETORStandard : _DSFEStandard, _DSFEStandardEvents_Event {
    }
}
