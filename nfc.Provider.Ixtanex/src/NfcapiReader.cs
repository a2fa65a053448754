/*
 * Base class for the tag readers. It holds the listener handle and two 1024-byte unmanaged
 * buffers, one for outgoing and one for incoming frames, which every exchange reuses. Transceive
 * copies a command into the input buffer, calls the native exchange and copies the reply into a
 * new array; TransmitPdu sends without a reply. Failed native status codes become
 * NfcAuthenticationException or NfcContactlessException. Dispose and the finalizer both release
 * the buffers, and releaseMemory zeroes each pointer after freeing it, so the second call does
 * nothing.
 */
using System;
using NFC;
using System.Runtime.InteropServices;
using NFC.Ndef;

namespace NFC.Provider.Ixtanex
{
    class NfcapiReader : NfcNative, IDisposable
    {
        /* Base class for nfcapi based readers */
        public NfcapiReader(INfcListener listener) : base()
        {
            // The cast throws InvalidCastException for any other listener type; every native call
            // here uses its Handle.
            mListener = (NfcapiListener)listener;
            mInputBuffer = Marshal.AllocHGlobal(IoBufferSize);
            mOutputBuffer = Marshal.AllocHGlobal(IoBufferSize);
            if (mInputBuffer == (IntPtr)0 || mOutputBuffer == (IntPtr)0)
            {
                throw new OutOfMemoryException("! Cannot alloc unmanaged memory");
            }
        }
        ~NfcapiReader()
        {
            releaseMemory();
        }
        public void Dispose()
        {
            releaseMemory();
        }
        /*=======================================================================*/
        public void TransmitPdu(byte[] input)
        {
            // Inputs of up to 1024 bytes are accepted, and the whole array is always sent.
            if (input.Length > IoBufferSize)
            {
                throw new NfcIllegalArgumentException();
            }
            Marshal.Copy(input, 0, mInputBuffer, input.Length);
            NfcapiStatus status = nfcTransmitPdu(mListener.Handle, mInputBuffer, (ushort)input.Length);
            switch (status)
            {
                case NfcapiStatus.Success:
                    break;
                default:
                    throw new NfcContactlessException("NFCAPI nfcExchangePdu() failed with " + status.ToString());
            }
        }
        /*=======================================================================*/
        public byte[] Transceive(byte[] input)
        {
            return Transceive(input, 0, input.Length);
        }
        /*=======================================================================*/
        public byte[] Transceive(byte[] input, int offset)
        {
            // Sends from offset to the end; for example, a 10-byte array with offset 2 sends 8
            // bytes.
            return Transceive(input, offset, input.Length - offset);
        }
        /*=======================================================================*/
        public byte[] Transceive(byte[] input, int offset, int length)
        {
            byte[] output = null;
            // A length of 0 is accepted; an offset plus length beyond the input makes Marshal.Copy
            // throw.
            if (length < 0 || length > IoBufferSize)
            {
                throw new NfcIllegalArgumentException();
            }
            Marshal.Copy(input, offset, mInputBuffer, length);
            // The 32 is replaced by the out value from the native call.
            ushort outputLength = 32;
            NfcapiStatus status = nfcExchangePdu(mListener.Handle, mInputBuffer, (ushort)length, mOutputBuffer, out outputLength);
            switch (status)
            {
                case NfcapiStatus.Success:
                    break;
                case NfcapiStatus.AuthenticationFailed:
                    throw new NfcAuthenticationException("Authentication failed");
                default:
                    throw new NfcContactlessException("NFCAPI nfcExchangePdu() failed with " + status.ToString());
            }
            // A reported reply length above the buffer size is rejected before anything is copied.
            if (outputLength > IoBufferSize)
            {
                throw new NfcContactlessException("NFCAPI nfcExchangePdu() returned invalid length " + outputLength);
            }
            // An empty reply gives null, not an empty array, so callers such as Mifare Read can
            // return null.
            if (outputLength != 0)
            {
                output = new byte[outputLength];
                Marshal.Copy(mOutputBuffer, output, 0, outputLength);
            }
            return output;
        }
        /*=======================================================================*/
        public bool Check()
        {
            // Check does not contact the tag; it returns true for every reader.
            return true;
        }
        /// <summary>
        /// Each pointer is zeroed after it is freed, so calls from both Dispose and the finalizer
        /// free each block only once.
        /// </summary>
        private void releaseMemory()
        {
            if (mInputBuffer != (IntPtr)0)
            {
                Marshal.FreeHGlobal(mInputBuffer);
                mInputBuffer = (IntPtr)0;
            }
            if (mOutputBuffer != (IntPtr)0)
            {
                Marshal.FreeHGlobal(mOutputBuffer);
                mOutputBuffer = (IntPtr)0;
            }
        }
        /// <summary>
        /// Bounds both command and reply lengths and sets the size of both unmanaged buffers.
        /// </summary>
        private const int IoBufferSize = 1024;
        protected NfcapiListener mListener;
        protected byte[] mIoBuffer;
        protected IntPtr mInputBuffer;
        protected IntPtr mOutputBuffer;
    }
}
