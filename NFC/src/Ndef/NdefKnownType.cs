/*
 * Each known type packs the type name format into the low byte (RTDWellKnown is 1) and a type
 * index into the second byte, so RTDUri is 1 | (2 << 8) = 513.
 */
namespace NFC.Ndef
{
    public enum NdefKnownType
    {
        None                = 0,
        RTDText             = (int)NdefTypeNameFormat.RTDWellKnown | (1 << 8),
        RTDUri              = (int)NdefTypeNameFormat.RTDWellKnown | (2<<8),
        RTDSmartPoster      = (int)NdefTypeNameFormat.RTDWellKnown | (3<<8),
        RTDAction           = (int)NdefTypeNameFormat.RTDWellKnown | (4<<8),
        RTDSize             = (int)NdefTypeNameFormat.RTDWellKnown | (5<<8),
        RTDType             = (int)NdefTypeNameFormat.RTDWellKnown | (6<<8)
    }
}
