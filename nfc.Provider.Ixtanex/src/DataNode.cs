/*
 * Holds one buffer for a peer-to-peer data unit, along with the event args object that is passed
 * to handlers. Data to send goes into an unmanaged block with a reserved prefix; received data
 * goes into a managed byte array. The unmanaged form is filled with Copy(byte[], int, int) and
 * freed by Dispose. The managed form is filled with Copy(IntPtr, int), and its args wrap that same
 * array, so handlers see the copied bytes without another allocation. Each Copy also updates Size
 * in the args.
 */
using System;
using System.Runtime.InteropServices;

namespace NFC.Provider.Ixtanex
{
    class DataNode : IDisposable
    {
        /*=======================================================================*/
        public DataNode(int size, int offset, bool fUnmanagedBuffer)
        {
            mSize = size;
            mOffset = offset;
            // Exactly one buffer kind is set up: with true, mBuffer stays null, and with false,
            // mUmBuffer and mUmData stay zero, so a node works only with the matching Copy
            // overload.
            if (fUnmanagedBuffer)
            {
                mEventArgs = new NfcP2PEventArgs();
                // The block is size plus offset bytes, so the prefix sits before the payload; for
                // example, size 128 and offset 4 allocates 132 bytes with the payload starting at
                // byte 4.
                mUmBuffer = Marshal.AllocHGlobal(size + offset);
                if (mUmBuffer == (IntPtr)0)
                {
                    throw new OutOfMemoryException("! Cannot alloc unmanaged memory");
                }
                // mUmData points past the reserved prefix; ToInt64 keeps 64-bit pointers whole.
                mUmData = new IntPtr(mUmBuffer.ToInt64() + offset);
            }
            else
            {
                // The managed buffer is exactly size bytes with no prefix, and the args built on
                // it start with Cause and Size equal to size.
                mBuffer = new byte[size];
                mEventArgs = new NfcP2PEventArgs(mBuffer);
            }
        }
        /*=======================================================================*/
        public void Dispose()
        {
            // Managed nodes have nothing to free here; their array is left to the garbage
            // collector.
            if (mUmBuffer != (IntPtr)0)
            {
                Marshal.FreeHGlobal(mUmBuffer);
            }
        }
        /*=======================================================================*/
        /* property UmBuffer                                                     */
        /*=======================================================================*/
        public IntPtr UmBuffer
        {
            get
            {
                return mUmBuffer;
            }
        }
        /*=======================================================================*/
        /* property Buffer                                                       */
        /*=======================================================================*/
        public byte[] Buffer
        {
            get
            {
                return mBuffer;
            }
        }
        /*=======================================================================*/
        /* property Size                                                         */
        /*=======================================================================*/
        public int Size
        {
            get
            {
                return mSize;
            }
        }
        /*=======================================================================*/
        /* property Args                                                         */
        /*=======================================================================*/
        public NfcP2PEventArgs Args
        {
            get
            {
                return mEventArgs;
            }
        }
        /*=======================================================================*/
        /* method Copy(byte[], int, int)                                         */
        /*=======================================================================*/
        public void Copy(byte[] data, int offset, int length)
        {
            // The payload is written at mUmData, after the prefix, so length must fit within the
            // size given to the constructor; Size is set before the copy.
            mSize = length;
            mEventArgs.Size = length;
            Marshal.Copy(data, offset, mUmData, length);
        }
        /*=======================================================================*/
        /* method Copy(IntPtr, int)                                              */
        /*=======================================================================*/
        public void Copy(IntPtr p, int length)
        {
            // Copies length bytes from native memory into the start of the managed array; Size
            // follows only after a successful copy.
            Marshal.Copy(p, mBuffer, 0, length);
            mSize = length;
            mEventArgs.Size = length;
        }
        /// <summary>
        /// Bytes of payload in use: the allocated size at first, then the length of the last Copy.
        /// </summary>
        private int mSize;
        private int mOffset;
        private byte[] mBuffer;
        /// <summary>
        /// mUmData is mUmBuffer plus the prefix; only mUmBuffer is passed to FreeHGlobal.
        /// </summary>
        private IntPtr mUmData;
        private IntPtr mUmBuffer;
        private NfcP2PEventArgs mEventArgs;
    }
}
