namespace NFC.Ce
{
    /// <summary>
    /// NDEF emulation of a Mifare tag.
    /// </summary>
    public interface IMifareNdefCardEmulation
    {
    }
}
