namespace NFC.Ndef
{
    /// <summary>
    /// NFC Forum well-known text record "T": the status byte (UTF-8, language code length 2), the
    /// language code "en", then the text in UTF-8.
    /// </summary>
    public class NdefRecordText : NdefRecord
    {
        public NdefRecordText(string text)
            : base(NdefRecordType.NfcForumRtd, "T", null, System.Text.Encoding.UTF8.GetBytes("\u0002en" + text))
        {
        }
    }
}
