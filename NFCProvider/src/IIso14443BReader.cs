namespace NFC.Provider {
    /// <summary>
    /// Adds no members to IIso14443Reader; it only marks the reader kind.
    /// </summary>
    public interface IIso14443BReader : IIso14443Reader {
    }
}
