/*
 * Builds Mifare Classic command frames in one shared 18-byte buffer and sends them through the
 * base Transceive. The supported commands are authentication with key A or B, a 16-byte block
 * write and a block read. Every call overwrites the same buffer, so each call needs the buffer to
 * itself until Transceive has copied the frame out. Value-block operations and the generic Read
 * and Write throw NfcNotSupportedException.
 */
using System;
using NFC;

namespace NFC.Provider.Ixtanex
{
    class NfcapiMifareReader : NfcapiReader, IMifareReader
    {
        /// <summary>
        /// Command codes placed in pdu[0] of each frame.
        /// </summary>
        private const byte MIFARE_AUTHENT_A = 0x60;
        private const byte MIFARE_AUTHENT_B = 0x61;
        private const byte MIFARE_READ = 0x30;
        private const byte MIFARE_WRITE = 0xA0;
        private const byte MIFARE_WRITE4 =  0xA2;
        private const byte MIFARE_INCREMENT = 0xC1;
        private const byte MIFARE_DECREMENT = 0xC0;
        private const byte MIFARE_RESTORE = 0xC2;
        private const byte MIFARE_TRANSFER = 0xB0;

        /// <summary>
        /// Sized for the longest frame: 1 command byte, 1 block byte and 16 data bytes.
        /// </summary>
        byte[] pdu;

        public NfcapiMifareReader(ITagListener listener) : base(listener)
        {
            pdu = new byte[18];
        }
        /*=======================================================================*/
        public void AuthenticateA(int blockIndex, byte[] key)
        {
            pdu[0] = MIFARE_AUTHENT_A;
            // The block index is cut to one byte, so 256 is sent as 0 and 300 as 44.
            pdu[1] = (byte)blockIndex;
            // Exactly 6 key bytes are taken, so a shorter key makes Array.Copy throw and extra
            // bytes are ignored; the frame is 8 bytes: code, block, key.
            Array.Copy(key, 0, pdu, 2, 6);
            // The reply is discarded; a rejected key surfaces as NfcAuthenticationException from
            // Transceive.
            Transceive(pdu, 0, 8);
        }
        /*=======================================================================*/
        public void AuthenticateB(int blockIndex, byte[] key)
        {
            pdu[0] = MIFARE_AUTHENT_B;
            pdu[1] = (byte)blockIndex;
            Array.Copy(key, 0, pdu, 2, 6);
            Transceive(pdu, 0, 8);
        }
        /*=======================================================================*/
        public void Write(int blockIndex, byte[] data, int offset)
        {
            // Needs 16 bytes from offset; for example, a 20-byte array allows offsets 0 to 4, and
            // offset 5 throws.
            if (data.Length - offset < 16)
            {
                throw new NfcIllegalArgumentException();
            }
            pdu[0] = MIFARE_WRITE;
            pdu[1] = (byte)blockIndex;
            Array.Copy(data, offset, pdu, 2, 16);
            // Sends the full 18-byte frame and ignores any reply.
            Transceive(pdu, 0, 18);
        }
        /*=======================================================================*/
        public byte[] Read(int blockIndex)
        {
            pdu[0] = MIFARE_READ;
            pdu[1] = (byte)blockIndex;
            // Only the 2-byte command is sent; the result is the tag's reply, or null when the
            // reply is empty.
            return Transceive(pdu, 0, 2);
        }
        /*=======================================================================*/
        public void ValueIncrement(int blockIndex, UInt32 value)
        {
            throw new NfcNotSupportedException();
        }
        /*=======================================================================*/
        public void ValueDecrement(int blockIndex, UInt32 value)
        {
            throw new NfcNotSupportedException();
        }
        /*=======================================================================*/
        public void Transfer(int blockIndex)
        {
            throw new NfcNotSupportedException();
        }
        /*=======================================================================*/
        public void Restore(int blockIndex)
        {
            throw new NfcNotSupportedException();
        }
        /*=======================================================================*/
        public bool Write(int address, byte[] data, int offset, int length)
        {
            throw new NfcNotSupportedException();
        }
        /*=======================================================================*/
        public bool Read(int address, byte[] data, int offset, int length)
        {
            throw new NfcNotSupportedException();
        }
    }
}
