namespace NFC
{
    /// <summary>
    /// Uid has its own field here; the base UID property carries the same value.
    /// </summary>
    public class NfcListenerEventArgs : NfcTagEventArgs
    {
        #region member variables

        private NfcUid      mUid;

        #endregion

        #region constructor/destructor

        public NfcListenerEventArgs(NfcTargetType cardType, NfcUid uid)
        {
            mCardType = cardType;
            mUid = mUID = uid;
        }

        #endregion

        #region properties

        public NfcUid Uid
        {
            get { return mUid; }
        }
        #endregion
    }
}
