/*
 * A tag connection adding ExchangeData, which takes a byte array and returns one.
 */
namespace NFC
{
    public interface IIso14443Connection : IRfidTagConnection
    {
        byte[] ExchangeData(byte[] data);
    }
}
