/*
 * Declares byte-addressed and whole-memory reads, plus erasing and non-erasing writes, for Jewel
 * tags.
 */
namespace NFC.Provider {
    public interface IJewelReader : ITagReader {
        byte[] ReadAll();
        byte[] Read(int address, int length);
        void WriteErase(int address, byte[] data);
        /// <summary>
        /// The offset and length overloads write only that slice of data.
        /// </summary>
        void WriteErase(int address, byte[] data, int offset, int length);
        void WriteNotErase(int address, byte[] data);
        void WriteNotErase(int address, byte[] data, int offset, int length);
    }
}
