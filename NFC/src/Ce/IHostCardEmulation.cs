/*
 * Contract for host card emulation: incoming byte data arrives through OnDispatchPdu, and replies
 * go out through SendResponse.
 */
namespace NFC.Ce
{
    public delegate void OnIncomingPduHandler(byte[] data);

    public interface IHostCardEmulation
    {
        event OnIncomingPduHandler OnDispatchPdu;

        void SendResponse(byte[] response);
    }
}
