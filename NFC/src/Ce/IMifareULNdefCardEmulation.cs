namespace NFC.Ce
{
    /// <summary>
    /// NDEF emulation of a Mifare Ultralight tag.
    /// </summary>
    public interface IMifareULNdefCardEmulation
    {
    }
}
