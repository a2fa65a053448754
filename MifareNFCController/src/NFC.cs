namespace Mifare_NFC_Controller
{
    /// <summary>
    /// Base class of the NFC reader classes. MifareClassic1K4K uses no member of it.
    /// </summary>
    public class NFC
    {
    }
}
