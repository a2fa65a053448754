/*
 * A tag connection that can also send a byte-array response back.
 */
namespace NFC.Ce
{
    public interface IHostCeConnection : ITagConnection
    {
        void SendResponse(byte[] response);
    }
}
