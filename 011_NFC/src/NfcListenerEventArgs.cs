namespace NFC
{
    /// <summary>
    /// Uid has its own field here, so the base UID property stays null for these events.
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
            mUid = uid;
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
