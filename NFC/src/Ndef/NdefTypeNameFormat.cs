/*
 * Type name format codes; values 0 to 7 fit the three-bit header field, while Invalid (8) does
 * not.
 */
namespace NFC.Ndef
{
    public enum NdefTypeNameFormat
    {
        Empty = 0,
        RTDWellKnown = 1,
        MIME = 2,
        AbsoluteURI = 3,
        RTDExternal = 4,
        Unknown = 5,
        Unchanged = 6,
        Reserved = 7,
        Invalid = 8
    }
}
