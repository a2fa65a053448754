namespace NFC.Ndef
{
    /// <summary>
    /// Built through the base default constructor, so it starts as an Empty record of size 3.
    /// </summary>
    public class NdefRecordText : NdefRecord
    {
        public NdefRecordText(string text)
        {
        }
    }
}
