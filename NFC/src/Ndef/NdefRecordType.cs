/*
 * Record kinds numbered 0 to 5; NdefRecord reads them from the low three header bits.
 */
namespace NFC.Ndef
{
    public enum NdefRecordType
    {
        Empty = 0,
        NfcForumRtd,
        Mime,
        Uri,
        ExternalRtd,
        Unknown
    }
}
