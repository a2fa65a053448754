/*
 * A tag connection exposing a gettable and settable NdefMessage property.
 */
using NFC.Ndef;

namespace NFC
{
    public interface INdefConnection : IRfidTagConnection
    {
        #region properties

        NdefMessage Message { get; set; }
        #endregion
    }
}
