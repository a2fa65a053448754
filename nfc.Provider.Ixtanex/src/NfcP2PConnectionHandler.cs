using System;

namespace NFC.Provider.Ixtanex
{
    /// <summary>
    /// Delegate for receiveing notificiations when a connection is established or lost
    /// </summary>
    public delegate void NfcP2PConnectionHandler(object sender, NfcP2PEventArgs args);
}
