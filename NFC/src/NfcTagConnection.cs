/*
 * Base class for tag connections that routes every Transceive overload into the three-argument
 * form, which passes the byte slice to the ITagReader given at construction. Subclasses supply
 * TagType and PollTag.
 */
namespace NFC
{
    public abstract class NfcTagConnection : IRfidTagConnection
    {
        protected ITagReader    m_TagReader;
        protected NfcUid        m_Uid;

        public abstract NfcTargetType TagType
        { get; }

        public abstract bool PollTag();

        public NfcTagConnection(ITagReader reader, NfcUid uid)
        {
            m_TagReader = reader;
            m_Uid = uid;
        }

        public NfcUid Uid
        {
            get { return m_Uid; }
        }

        public byte[] Transceive(byte[] input)
        {
            return Transceive(input, 0, input.Length);
        }

        public byte[] Transceive(byte[] input, int offset)
        {
            // Sends the bytes from offset to the end; for example, a 10-byte input with offset 2
            // sends 8 bytes.
            return Transceive(input, offset, input.Length - offset);
        }

        public byte[] Transceive(byte[] input, int offset, int length)
        {
            return m_TagReader.Transceive(input, offset, length);
        }
    }
}
