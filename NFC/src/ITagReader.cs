/*
 * Abstracts a device that exchanges raw byte slices and reads or writes data at an integer
 * address, reporting success as a bool; NfcTagConnection forwards its Transceive calls here.
 */
namespace NFC
{
    #region ITagReader
    public interface ITagReader
    {
        /// <summary>
        /// Read/write access to the nfc device
        /// </summary>
        byte[] Transceive(byte[] input);

        byte[] Transceive(byte[] input, int offset);

        byte[] Transceive(byte[] input, int offset, int length);

        bool Write(int address, byte[] data, int offset, int length);

        bool Read(int address, byte[] data, int offset, int length);

        bool Check();
    }
    #endregion
}
