/*
 * Exposes a tag's NDEF message as one readable and writable property.
 */
using NFC.Ndef;

namespace NFC.Provider {
    public interface INdefReader : ITagReader {
        NFC.Ndef.NdefMessage Message { set; get; }
    }
}
