/*
 * Jewel reader in which every read and write method throws NfcNotSupportedException, so only
 * inherited operations such as Transceive and TransmitPdu reach the tag.
 */
namespace NFC.Provider.Ixtanex
{
    class NfcapiJewelReader : NfcapiReader, IJewelReader
    {
        public NfcapiJewelReader(ITagListener listener) : base(listener) { }
        /*=======================================================================*/
        public byte[] ReadAll()
        {
            // Callers get an exception rather than empty data; nothing here falls back to a raw
            // exchange.
            throw new NfcNotSupportedException();
        }
        /*=======================================================================*/
        public byte[] Read(int address, int length)
        {
            throw new NfcNotSupportedException();
        }
        /*=======================================================================*/
        public void WriteErase(int address, byte[] data)
        {
            // Both WriteErase overloads throw before looking at data, so null or short arrays give
            // the same NfcNotSupportedException.
            throw new NfcNotSupportedException();
        }
        /*=======================================================================*/
        public void WriteErase(int address, byte[] data, int offset, int length)
        {
            throw new NfcNotSupportedException();
        }
        /*=======================================================================*/
        public void WriteNotErase(int address, byte[] data)
        {
            // WriteNotErase behaves the same way in both overloads.
            throw new NfcNotSupportedException();
        }
        /*=======================================================================*/
        public void WriteNotErase(int address, byte[] data, int offset, int length)
        {
            throw new NfcNotSupportedException();
        }
        /*=======================================================================*/
        public bool Read(int address, byte[] data, int offset, int length)
        {
            // The generic Read and Write also throw instead of returning false, so a bool result
            // never reaches the caller.
            throw new NfcNotSupportedException();
        }
        /*=======================================================================*/
        public bool Write(int address, byte[] data, int offset, int length)
        {
            throw new NfcNotSupportedException();
        }
    }
}
