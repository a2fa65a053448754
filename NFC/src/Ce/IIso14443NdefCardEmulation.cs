namespace NFC.Ce
{
    /// <summary>
    /// NDEF emulation of an ISO 14443-4 (type 4) tag, run through a host CE listener.
    /// </summary>
    public interface IIso14443NdefCardEmulation : INdefCardEmulation
    {
        IHostCeListener Listener { get; }
    }
}
