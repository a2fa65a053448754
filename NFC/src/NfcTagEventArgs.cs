/*
 * Event arguments describing a detected tag: its type flags, its UID, whether it carries NDEF and,
 * when given, a connection to it. Every constructor that takes a card type derives NdefFormat from
 * the Ndef bit of that type.
 */
using System;

namespace NFC
{
    public class NfcTagEventArgs : EventArgs
    {
        #region member variables

        protected NfcUid            mUID = null;
        protected NfcTargetType     mCardType;
        protected bool              mNdefFormat;
        protected ITagConnection    mConnection = null;

        #endregion

        #region constructor/destructor
        
        /// <summary>
        /// Leaves UID and Connection null, CardType at None and NdefFormat false. Derived classes
        /// such as NfcListenerEventArgs then fill the protected fields themselves.
        /// </summary>
        public NfcTagEventArgs()
        {}

        public NfcTagEventArgs(NfcTargetType cardType, NfcUid uid, IRfidTagConnection connection)
        {
            mCardType = cardType;
            mUID = uid;
            // Example: NdefMifareUL includes the Ndef bit, so NdefFormat is true; MifareUL alone
            // gives false.
            mNdefFormat = ((cardType & NfcTargetType.Ndef) != 0);
            mConnection = connection;
        }

        public NfcTagEventArgs(NfcTargetType cardType, NfcUid uid, bool ndef)
        {
            mCardType = cardType;
            mUID = uid;
            mNdefFormat = ((cardType & NfcTargetType.Ndef) != 0);
            mConnection = null;
        }

        public NfcTagEventArgs(NfcTargetType cardType, NfcUid uid)
        {
            mCardType = cardType;
            mUID = uid;
            mNdefFormat = ((cardType & NfcTargetType.Ndef) != 0);
            mConnection = null;
        }      
        #endregion  

        #region properties

        public NfcUid UID
        {
            get { return mUID; }
        }

        public NfcTargetType CardType
        {
            get { return mCardType; }
        }

        public bool NdefFormat
        {
            get { return mNdefFormat; }
        }

        public ITagConnection Connection
        {
            get { return mConnection; }
        }
        #endregion
    }
}
