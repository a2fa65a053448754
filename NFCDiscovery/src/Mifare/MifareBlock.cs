/*
 * Holds a MIFARE reader together with the sector and block numbers that name one block. Both
 * numbers are stored and exposed exactly as passed, with no range check against the tag size.
 */
namespace NFC.Mifare
{
  using NFC.Provider;

  class MifareBlock
  {
    protected NFC.Provider.IMifareReader m_Reader;
    protected byte[] m_Data;
    protected int m_SectorNumber;
    protected int m_BlockNumber;

    public MifareBlock(IMifareReader reader, int sectorNumber, int blockNumber)
    {
      m_Reader = reader;
      m_BlockNumber = blockNumber;
      m_SectorNumber = sectorNumber;
    }

    public byte[] Read()
    {
      return null;
    }

    public int SectorNumber { get { return m_SectorNumber; } }
    public int BlockNumber { get { return m_BlockNumber; } }
    public int BlockIndex { get { return 0; } }
  }
}
