/*
 * Carries one integer and an optional byte array to peer-to-peer connection handlers. The same
 * field serves as Cause for connection events and as Size for data events, so both properties read
 * one value.
 */
using System;
using NFC;

namespace NFC.Provider.Ixtanex
{
    public class NfcP2PEventArgs : EventArgs
    {
        public NfcP2PEventArgs()
        {
            cause = 0;
        }
        public NfcP2PEventArgs(int cause)
        {
            this.cause = cause;
        }
        public NfcP2PEventArgs(byte[] data)
        {
            this.mData = data;
            // For a data buffer the count starts as the array length, and later DataNode.Copy
            // calls set it to the bytes actually held.
            this.cause = data.Length;
        }
        public byte[] Data
        {
            get
            {
                return mData;
            }
        }
        public int Cause
        {
            get
            {
                return cause;
            }
        }
        public int Size
        {
            get
            {
                return cause;
            }
            internal set
            {
                cause = value;
            }
        }
        private int cause;
        private byte[] mData;
    }
}
