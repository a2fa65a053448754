/*
 * Reads and writes a whole NDEF message through the Message property. The bytes travel through a
 * 4096-byte unmanaged block that is allocated for each call and freed before the call returns.
 * Native status codes are turned into exceptions by validateStatus, so a failed read or write
 * throws instead of returning a partial result. Block-level Read and Write throw
 * NfcNotSupportedException.
 */
using System;
using System.Runtime.InteropServices;
using NFC.Ndef;

namespace NFC.Provider.Ixtanex
{
    class NfcapiNdefReader : NfcapiReader, INdefReader
    {
        public NfcapiNdefReader(INdefListener listener) : base(listener) { }
        /*=======================================================================*/
        public NdefMessage Message
        {
            get
            {
                return readNdefMessage();
            }
            set
            {
                writeNdefMessage(value);
            }
        }
        /*=======================================================================*/
        public bool Read(int address, byte[] data, int offset, int length)
        {
            throw new NfcNotSupportedException();
        }

        /*=======================================================================*/
        public bool Write(int address, byte[] data, int offset, int length)
        {
            throw new NfcNotSupportedException();
        }
        /*=======================================================================*/
        private NdefMessage readNdefMessage()
        {
            IntPtr pndefMsg;
            // The initial 4096 is replaced by the out value; the block size is what bounds the
            // accepted reply.
            UInt16 length = 4096;
            pndefMsg = Marshal.AllocHGlobal(4096);
            if (pndefMsg == (IntPtr)0)
            {
                throw new OutOfMemoryException("! Cannot alloc unmanaged memory");
            }
            NfcapiStatus status = nfcReadNdefMessage(mListener.Handle, pndefMsg, out length);
            // A failed read frees the 4096-byte block before validateStatus throws.
            if (status != NfcapiStatus.Success)
            {
                Marshal.FreeHGlobal(pndefMsg);
            }
            validateStatus(status);
            // A reported length above 4096 would reach past the block, so the block is freed and
            // the read fails before any copy.
            if (length > 4096)
            {
                Marshal.FreeHGlobal(pndefMsg);
                throw new NfcContactlessException("NFCAPI nfcReadNdefMessage() returned invalid length " + length);
            }
            NdefMessage message;
            // The array is exactly the reported length; for example, a reply of 37 bytes copies
            // bytes 0 to 36 of the block.
            byte[] data = new byte[length];
            Marshal.Copy(pndefMsg, data, 0, length);
            // The message is built from an exact-size managed copy, so the unmanaged block is
            // freed before it, also when the message does not parse.
            Marshal.FreeHGlobal(pndefMsg);
            message = new NdefMessage(data);
            return message;
        }
        /*=======================================================================*/
        private void writeNdefMessage(NdefMessage message)
        {
            // Length must be 0 to 4096, so it fits both the block and the ushort cast below.
            if (message.Length < 0 || message.Length > 4096)
            {
                throw new NfcIllegalArgumentException();
            }
            IntPtr pdata = Marshal.AllocHGlobal(4096);
            if (pdata == (IntPtr)0)
            {
                throw new OutOfMemoryException("! Cannot alloc unmanaged memory");
            }
            UInt16 length = (UInt16)message.Length;
            // Copies length bytes of the serialized message into the start of the block.
            Marshal.Copy(message.ToByteArray(), 0, pdata, length);
            NfcapiStatus status = nfcWriteNdefMessage(mListener.Handle, pdata, length);
            // The block is freed before validateStatus, so a failed write does not leave it
            // allocated.
            Marshal.FreeHGlobal(pdata);
            validateStatus(status);
        }
    }
}
