namespace NFC.Provider {
    /// <summary>
    /// Adds no members to ITagReader; it only marks the reader kind.
    /// </summary>
    public interface IMifareULReader : ITagReader {
    }
}
