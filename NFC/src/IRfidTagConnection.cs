namespace NFC
{
    #region IRfidTagConnection interface
    /// <summary>
    /// Tag connection addressed by UID. Offset overloads send from offset to the end or for the
    /// given length.
    /// </summary>
    public interface IRfidTagConnection : ITagConnection
    {
        #region properties

        /// <summary>
        /// NFC-UID property
        /// </summary>
        NfcUid Uid { get; }
        #endregion

        #region public methods

        /// <summary>
        /// Transceive data
        /// </summary>
        byte[] Transceive(byte[] input);

        /// <summary>
        /// Transceive data
        /// </summary>
        byte[] Transceive(byte[] input, int offset);

        /// <summary>
        /// Transceive data
        /// </summary>
        byte[] Transceive(byte[] input, int offset, int length);

        /// <summary>
        /// Poll tag - to check if still in range .
        /// </summary>
        bool PollTag();
        #endregion
    }
    #endregion
}
