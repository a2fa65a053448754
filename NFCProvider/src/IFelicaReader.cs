/*
 * Declares block-level read and write calls for FeliCa tags, addressed by a service code and a
 * block list.
 */
namespace NFC.Provider {
    public interface IFelicaReader : ITagReader {
        byte[] Check(int serviceCode, int[] blockList);
        void Update(int serviceCode, int[] blockList, byte[] data);
        void Update(int serviceCode, int[] blockList, byte[] data, int offset, int length);
    }
}
