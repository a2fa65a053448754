/*
 * Declares block operations for MIFARE tags: authentication with key A or key B, block reads and
 * writes, and value-block increment, decrement, transfer and restore.
 */
namespace NFC.Provider {
    public interface IMifareReader : ITagReader {
        void AuthenticateA(int blockIndex, byte[] key);
        void AuthenticateB(int blockIndex, byte[] key);
        void Write(int blockIndex, byte[] data, int offset);
        byte[] Read(int blockIndex);
        void ValueIncrement(int blockIndex, uint value);
        void ValueDecrement(int blockIndex, uint value);
        void Transfer(int blockIndex);
        void Restore(int blockIndex);
    }
}
