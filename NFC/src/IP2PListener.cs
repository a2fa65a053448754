namespace NFC
{
    /// <summary>
    /// Handler for peer-to-peer link events.
    /// </summary>
    public delegate void NfcP2PHandler(object sender, NfcTagEventArgs args);

    #region IP2PListener interface
    /// <summary>
    /// A listener that can act either as P2P target or as initiator.
    /// </summary>
    public interface IP2PListener : INfcListener
    {
        /// <summary>
        /// Start target communication to other ndef listeners
        /// </summary>
        void StartTarget();

        /// <summary>
        /// Start initiator communication.
        /// </summary>
        void StartInitiator();
    }
    #endregion
}
