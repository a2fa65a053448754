namespace NFC.Mifare
{
  /// <summary>
  /// Connection for Mifare tags; the manager builds it for both the 1k and 4k tag types.
  /// </summary>
  public class MifareConnection : NfcTagConnection
  {
    protected NFC.Provider.IMifareReader m_Reader;
    protected NfcTargetType m_TagType;
    public MifareConnection(NFC.Provider.IMifareReader reader, NfcUid uid, NfcTargetType tagType)
      : base(reader, uid)
    {
      m_Reader = reader;
      m_TagType = tagType;
    }

    /// <summary>
    /// The type the tag was detected with (MifareStd1k or MifareStd4k), which the sector and block
    /// counts below follow.
    /// </summary>
    public override NfcTargetType TagType
    {
      get { return m_TagType; }
    }
    
    public override bool PollTag()
    {
      return true;
    }

    /// <summary>
    /// Gives 16 for 1k, otherwise 40 (32 of 4 blocks and 8 of 16).
    /// </summary>
    public int NumberOfSectors
    {
      get
      {
        if (TagType == NfcTargetType.MifareStd1k)
          return 16;
        else
          return 40;
      }
    }

    /// <summary>
    /// Gives 64 for 1k, otherwise 256.
    /// </summary>
    public int NumberOfBlocks
    {
      get
      {
        if (TagType == NfcTargetType.MifareStd1k)
          return 64;
        else
          return 256;
      }
    }
  }
}
