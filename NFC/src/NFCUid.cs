using System;

namespace NFC {
	public sealed class NfcUid {

#region fields
		private Byte[] mUid;
#endregion

#region constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="NFC.NfcUid"/> class.
		/// </summary>
		/// <param name="uid">Uid.</param>
		public NfcUid(Byte[] uid) {
			if (uid == null) {
				throw new NullReferenceException("! uid cannot be null");
			}
			
			// Copy the bytes so that later changes to the caller's array leave this identifier
			// unchanged. An empty array is accepted and gives Length 0.
			mUid = new Byte[uid.Length];
			uid.CopyTo(mUid, 0);
		}
#endregion

#region properties
		/// <summary>
		/// Gets the uid.
		/// </summary>
		/// <value>The uid.</value>
		public Byte[] Uid {
			get {
				return mUid;
			}
		}

		/// <summary>
		/// Gets the length.
		/// </summary>
		/// <value>The length.</value>
		public Byte Length {
			get {
				// The cast to Byte keeps only the low eight bits, so a 300-byte identifier reports
				// 44.
				return (mUid != null) ? (Byte)mUid.Length : (Byte)0;
			}
		}
		
#endregion

#region indexer
		/// <summary>
		/// Gets the byte at the specified index.
		/// </summary>
		/// <param name="index">Index.</param>
		public Byte this [Int32 index] {
			get {
				// Throws IndexOutOfRangeException for an index outside 0 to Length - 1.
				return mUid[index];
			}
		}
#endregion

#region accessors
		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="NFC.NfcUid"/>.
		/// </summary>
		/// <returns>A <see cref="System.String"/> that represents the current <see cref="NFC.NfcUid"/>.</returns>
		public override String ToString () {
			return base.ToString ();
		}
#endregion
	}
}
