/*
 * Declares a single call that sends a raw byte frame to an ISO 14443 tag and returns its reply.
 */
namespace NFC.Provider {
    public interface IIso14443Reader : ITagReader {
        byte[] Exchange(byte[] input);     
    }
}
