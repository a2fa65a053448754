namespace NFC
{
    /// <summary>
    /// Listener the provider hands out for NDEF tags; its NDEF reader is built on it.
    /// </summary>
    public interface INdefListener : INfcListener
    {
    }
}
