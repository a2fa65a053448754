namespace NFC
{
    /// <summary>
    /// Listener the provider hands out for plain tags; its tag readers are built on it.
    /// </summary>
    public interface ITagListener : INfcListener
    {
    }
}
