/*
 * Wraps a COM object's connection point container: the constructor stores the container, Init
 * looks up the connection point for a fixed interface ID and starts an empty sink list, and
 * Dispose releases that connection point.
 */
namespace JaldeZo {
    
    
    internal sealed partial class _DSFEStandardEvents_EventProvider : _DSFEStandardEvents_Event, System.IDisposable {
        
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        private void Init() {
            System.Guid _DSFEStandardEvents_Event_IID = new System.Guid(new byte[] {
                        243,
                        91,
                        32,
                        48,
                        146,
                        159,
                        119,
                        76,
                        182,
                        170,
                        179,
                        44,
                        38,
                        15,
                        168,
                        235});
            // A failing HRESULT here throws a COMException, so the sink list below is left unset.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref _DSFEStandardEvents_Event_IID, out this.m_ConnectionPoint);
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        public _DSFEStandardEvents_EventProvider(object container) {
            // The cast throws InvalidCastException when container lacks the interface, so a wrong
            // object fails here rather than in Init.
            this.m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(container));
        }
        
        public void Dispose() {
            // The null check makes Dispose harmless if Init never ran; the container is not
            // released here.
            if (this.m_ConnectionPoint != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
            System.GC.SuppressFinalize(this);
        }
    }
}
