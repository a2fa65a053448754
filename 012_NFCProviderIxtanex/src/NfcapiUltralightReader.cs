using System;
using System.Runtime.InteropServices;
using NFC;

namespace NFC.Provider.Ixtanex
{
    /// <summary>
    /// Ultralight reader whose reads always return 16 bytes; writes are not performed and always
    /// report false.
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
            // Reads 16 bytes from the given address whatever the requested length; the length
            // parameter is ignored.
            NfcapiStatus status = nfcUltralightRead(mListener.Handle, (ushort)address, mOutputBuffer, 16);
            if (status == NfcapiStatus.Success)
            {
                Marshal.Copy(mOutputBuffer, mTransferBuffer, 0, 16);
                // data must have at least 16 bytes free from offset, or Array.Copy throws
                // ArgumentException.
                Array.Copy(mTransferBuffer, 0, data, offset, 16);
                return true;
            }
            // Any non-success status reports false without raising an exception.
            return false;
        }
        private byte[] mTransferBuffer = new byte[16];
    }
}
