using System;

namespace NFC
{
    /// <summary>
    /// Handler for an incoming P2P NDEF message.
    /// </summary>
    public delegate void NfcNdefRecordHandler(Object sender, NfcTagEventArgs args);

    /// <summary>
    /// This interface is used to unify the p2p messaging for ndef
    /// records. This offers the NDEF message listener and the NFC
    /// handover server.
    /// </summary>
    public interface INfcNdefMessage
    {
        /// <summary>
        /// Called when a message is arriving.
        /// </summary>
        event NfcNdefRecordHandler OnNdefMessageDiscovered;
    }
}
