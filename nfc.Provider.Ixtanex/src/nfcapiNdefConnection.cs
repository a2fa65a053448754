using System;
using System.Runtime.InteropServices;

using NFC;
using NFC.Ndef;

namespace NFC.Provider.Ixtanex {
	/// <summary>
	/// Generic standard enabled tag connection class
	/// </summary>
	public class NfcapiNdefConnection : NfcNative, INdefConnection, IRfidTagConnection, ITagConnection {

		private NfcapiProvider mNfcReader;

		private IntPtr hInstance;

		#region Constructor

		/// <param name="reader"></param>
		/// <param name="hInstance"></param>
		public NfcapiNdefConnection (NfcapiProvider reader, IntPtr hInstance) {
			mNfcReader = reader;
			this.hInstance = hInstance;
		}

		#endregion

		#region Implementation of INdefConnection

		public NdefMessage Message {

			get {
				// Each get performs a fresh native read of the tag rather than returning a cached
				// message.
				return readNdefMessage ();
			}

			set {
				writeNdefMessage (value);
			}
		}

		#endregion

		#region Implementation of ITagConnection

		public NfcUid Uid {
			get {
				// This connection has no UID available and callers must handle null.
				return null;
			}
		}

		public NfcTargetType TagType {
			get {
				return NfcTargetType.Ndef;
			}
		}

		/// <summary>
		/// Raw exchange is refused in every overload; only NDEF-level access goes through this
		/// connection.
		/// </summary>
		public byte[] Transceive (byte[] input) {
			throw new NotSupportedException ("Raw access for NDefConnection not supported");
		}

		public byte[] Transceive (byte[] input, int offset) {
			throw new NotSupportedException ("Raw access for NDefConnection not supported");
		}

		/// <summary>
		/// Raw reader access is not supported for NDef connections.
		/// </summary>
		/// <param name="input"></param>
		/// <param name="offset"></param>
		/// <param name="length"></param>
		/// <returns></returns>
		public byte[] Transceive (byte[] input, int offset, int length) {
			throw new NotSupportedException ("Raw access for NDefConnection not supported");
		}

		#endregion

		#region Implementation of NfcControllerInterface

		/// <summary>
		/// Checks whether a target is in the field
		/// </summary>
		/// <returns></returns>
		public bool PollTag () {
            // Any status other than Success, including errors, counts as no tag present.
            NfcapiStatus status = nfcCheckTag(this.hInstance);
			return (status == NfcapiStatus.Success);
		}

		#endregion

		#region Nfc Ndef Higher protocol access

		/// <summary>
		/// Reads the NDef message of the registered target.
		/// </summary>
		/// <returns></returns>
		private NdefMessage readNdefMessage () {
			IntPtr pBuffer;
			// Capacity passed in and replaced by the native call with the number of message bytes
			// it returned.
			ushort length = 4096;
			pBuffer = Marshal.AllocHGlobal (4096);
			if (pBuffer == IntPtr.Zero) {
				throw new OutOfMemoryException ("! Cannot alloc unmanaged memory");
			}
	        NfcapiStatus status = nfcReadNdefMessage (
	            this.hInstance, 
	            pBuffer,
	            out length);
			// Checked before any copy, so length is only trusted after a successful read; a
			// failure frees the buffer first.
			if (status != NfcapiStatus.Success) {
				Marshal.FreeHGlobal (pBuffer);
			}
			validateStatus (status);
	        NdefMessage nm = null;

			// The native read writes past a reader-specific offset, so the message starts
			// TransferOffset bytes into the buffer. ToInt64 keeps a 64-bit pointer whole.
			IntPtr p = new IntPtr (pBuffer.ToInt64 () + mNfcReader.TransferOffset);
			byte[] data = new byte[length];
			Marshal.Copy (p, data, 0, length);
            Marshal.FreeHGlobal (pBuffer);
	        nm = new NdefMessage(data);

	        return nm;
	    }

	    /// <param name="message"></param>
	    private void writeNdefMessage (NdefMessage message) {
			// The message is written whole from the start of the buffer, as NfcapiNdefReader does.
			byte[] data = message.ToByteArray ();
			if (data.Length > 4096) {
				throw new NfcIllegalArgumentException ();
			}
			var pBuffer = Marshal.AllocHGlobal (4096);
			if (pBuffer == IntPtr.Zero) {
				throw new OutOfMemoryException ("! Cannot alloc unmanaged memory");
			}
			Marshal.Copy (data, 0, pBuffer, data.Length);
			NfcapiStatus status = nfcWriteNdefMessage (this.hInstance, pBuffer, (ushort) data.Length);
            Marshal.FreeHGlobal (pBuffer);
			validateStatus (status);
	    }

		#endregion
	}
}
