/*
 * Outcome codes for NFC operations, with success as the zero value.
 */
namespace NFC
{
    public enum NfcStatus
    {
        success,
        initFailed,
        deviceError,
        authenticationError,
    }
}
