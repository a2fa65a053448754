/*
 * Contract for emulating a tag from an NdefMessage: it can be started and stopped, and it raises
 * OnTagContentsChanged with NfcTagContentsChangeArgs.
 */
using NFC.Ndef;

namespace NFC.Ce
{
    public delegate void OnTagContentsChangedHandler(object sender, NfcTagContentsChangeArgs args);

    public interface INdefCardEmulation
    {
        event OnTagContentsChangedHandler OnTagContentsChanged;

        void Start();

        void Stop();

        NdefMessage Message { get; set; }
    }
}
