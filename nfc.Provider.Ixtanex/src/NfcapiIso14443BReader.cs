/*
 * ISO 14443 type B reader that adds nothing to the ISO 14443 reader but the IIso14443BReader type.
 */
namespace NFC.Provider.Ixtanex
{
    class NfcapiIso14443BReader : NfcapiIso14443Reader, IIso14443BReader
    {
        public NfcapiIso14443BReader(ITagListener listener) : base(listener)
        {

        }
    }
}
