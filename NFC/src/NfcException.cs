/*
 * Exception hierarchy for the NFC code. Every specific exception derives from
 * NfcContactlessException, so a single catch of that type covers them all, and each offers both a
 * parameterless and a message constructor.
 */
using System;

namespace NFC
{
    public class NfcContactlessException : Exception
    {
        public NfcContactlessException()
        { }
        public NfcContactlessException(string message)
            : base(message)
        { }
    }

    public class NfcNoProviderException : NfcContactlessException
    {
        public NfcNoProviderException()
        { }
        public NfcNoProviderException(string message)
            : base(message)
        { }
    }

    public class NfcIllegalApplicationException : NfcContactlessException
    {
        public NfcIllegalApplicationException()
        { }
        public NfcIllegalApplicationException(string message)
            : base(message)
        { }
    }

    /// <summary>
    /// NdefRecord and NdefMessage throw this for bad offsets, lengths and declared sizes, and when
    /// an Empty record is given an ID or payload.
    /// </summary>
    public class NfcIllegalArgumentException : NfcContactlessException
    {
        public NfcIllegalArgumentException()
        { }
        public NfcIllegalArgumentException(string message)
            : base(message)
        { }
    }

    public class NfcAuthenticationException : NfcContactlessException
    {
        public NfcAuthenticationException()
        { }
        public NfcAuthenticationException(string message)
            : base(message)
        { }
    }

    public class NfcNotSupportedException : NfcContactlessException
    {
        public NfcNotSupportedException()
        { }
        public NfcNotSupportedException(string message)
            : base(message)
        { }
    }
}
