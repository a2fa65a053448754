/*
 * A hidden, sealed class implementing _DSFEStandardEvents, whose only state is a public cookie
 * field set to 0 at construction.
 */
namespace JaldeZo {
    using System.Runtime.InteropServices;
    
    
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _DSFEStandardEvents_SinkHelper : _DSFEStandardEvents {
        public int m_dwCookie;
        
        internal _DSFEStandardEvents_SinkHelper() {
            m_dwCookie = 0;
        }
    }
}
