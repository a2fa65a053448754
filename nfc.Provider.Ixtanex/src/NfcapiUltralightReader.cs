using System;
using System.Runtime.InteropServices;
using NFC;

namespace NFC.Provider.Ixtanex
{
    /// <summary>
    /// Ultralight reader whose reads return the requested bytes of one 16-byte read; writes are not
    /// performed and always report false.
    /// </summary>
    class NfcapiUltralightReader : NfcapiReader, IMifareULReader
    {
        public NfcapiUltralightReader(ITagListener listener) : base(listener){    }
        /*======================================================================*/
        public bool Write(int address, byte[] data, int offset, int length)
        {
            // Always returns false without writing anything.
            return false;
        }
        /*======================================================================*/
        public bool Read(int address, byte[] data, int offset, int length)
        {
            // Reads 16 bytes from the given address and gives the first length of them, at most 16.
            NfcapiStatus status = nfcUltralightRead(mListener.Handle, (ushort)address, mOutputBuffer, 16);
            if (status == NfcapiStatus.Success)
            {
                Marshal.Copy(mOutputBuffer, mTransferBuffer, 0, 16);
                // data must have at least that many bytes free from offset, or Array.Copy throws
                // ArgumentException.
                Array.Copy(mTransferBuffer, 0, data, offset, Math.Min(length, 16));
                return true;
            }
            // Any non-success status reports false without raising an exception.
            return false;
        }
        private byte[] mTransferBuffer = new byte[16];
    }
}
