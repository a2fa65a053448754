/*
 * Desfire reader that adds no behaviour of its own to the ISO 14443 reader, only the
 * IDesfireReader type.
 */
namespace NFC.Provider.Ixtanex
{
    class NfcapiDesfireReader : NfcapiIso14443Reader, IDesfireReader
    {
        public NfcapiDesfireReader(ITagListener listener) : base(listener)
        {

        }
    }
}
