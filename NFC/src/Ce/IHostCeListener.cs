/*
 * A listener started with a UID, SAK and ATQA that raises OnDispatchPdu and sends byte responses.
 */
namespace NFC.Ce
{
    public interface IHostCeListener : INfcListener
    {
        event OnIncomingPduHandler OnDispatchPdu;

        void Start(NfcUid uid, byte sak, ushort atqa);

        void SendResponse(byte[] response);
    }
}
