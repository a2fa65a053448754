/*
 * Carries an NfcStatus to NfcProviderHandler subscribers; the status is set in the constructor and
 * is read-only afterwards.
 */
using System;

namespace NFC.Provider {
    public class NfcProviderEventArgs : EventArgs { 
        private NfcStatus mStatus;
        public NfcProviderEventArgs(NfcStatus status) {
            this.mStatus = status;
        }

        public NfcStatus Status { get { return mStatus; } } 
    }
}
