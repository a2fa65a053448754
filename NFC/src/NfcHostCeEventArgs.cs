/*
 * Event arguments for host card emulation. One constructor records the emulated card type and the
 * listener; the other records only an NdefMessage, leaving CardType at None and the listener null.
 */
using System;
using NFC.Ndef;
using NFC.Ce;

namespace NFC
{
    public delegate void NfcHostCeHandler(object sender, NfcHostCeEventArgs args);

    public class NfcHostCeEventArgs : EventArgs
    {
        #region member variables

        /// <summary>
        /// The fields are protected, so derived argument classes can read them directly.
        /// </summary>
        protected NfcTargetType        mCardType;
        protected NdefMessage          mMessage = null;
        protected IHostCeListener      mListener = null;

        #endregion

        #region constructor/destructor
        public NfcHostCeEventArgs(NfcTargetType cardType, IHostCeListener listener)
        {
            mCardType = cardType;
            mListener = listener;
        }

        public NfcHostCeEventArgs(NdefMessage message)
        {
            mMessage = message;
        }
        
        #endregion

        #region properties

        public NfcTargetType CardType
        {
            get { return mCardType; }
        }

        public NdefMessage Message
        {
            get { return mMessage; }
        }
        #endregion
    }
}
