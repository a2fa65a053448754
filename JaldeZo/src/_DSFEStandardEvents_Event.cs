namespace JaldeZo {
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Managed event interface of _DSFEStandardEvents; the event provider connects it.
    /// </summary>
    [ComEventInterface(typeof(_DSFEStandardEvents), typeof(_DSFEStandardEvents_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public interface _DSFEStandardEvents_Event {
    }
}
