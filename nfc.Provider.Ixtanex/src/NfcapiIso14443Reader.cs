/*
 * ISO 14443 reader whose Exchange passes a raw command to the base Transceive and returns the
 * reply, or null for an empty one; block Read and Write throw NfcNotSupportedException.
 */
namespace NFC.Provider.Ixtanex
{
    class NfcapiIso14443Reader : NfcapiReader, IIso14443Reader
    {
        public NfcapiIso14443Reader(ITagListener listener) : base(listener)
        {

        }
        public byte[] Exchange(byte[] input)
        {
            return Transceive(input);
        }
        public bool Read(int address, byte[] data, int offset, int length)
        {
            throw new NfcNotSupportedException();
        }
        public bool Write(int address, byte[] data, int offset, int length)
        {
            throw new NfcNotSupportedException();
        }
    }
}
