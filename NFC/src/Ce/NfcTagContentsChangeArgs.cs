/*
 * Event arguments for OnTagContentsChanged that carry one NdefMessage, set at construction and
 * read through Message. The reference is kept as given, so later changes to that message object
 * show through.
 */
using System;
using NFC.Ndef;

namespace NFC.Ce
{
    public class NfcTagContentsChangeArgs : EventArgs
    {
        #region member variables

        private NdefMessage        mMessage;

        #endregion

        #region constructor/destructor

        public NfcTagContentsChangeArgs(NdefMessage message)
        {
            mMessage = message;
        }

        #endregion

        #region properties

        public NdefMessage Message
        {
            get { return mMessage; }
        }
        #endregion
    }
}
