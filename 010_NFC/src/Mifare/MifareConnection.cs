namespace NFC.Mifare
{
  /// <summary>
  /// Connection for Mifare tags; the manager builds it for both the 1k and 4k tag types.
  /// </summary>
  public class MifareConnection : NfcTagConnection
  {
    protected NFC.Provider.IMifareReader m_Reader;
    public MifareConnection(NFC.Provider.IMifareReader reader, NfcUid uid)
      : base(reader, uid)
    {
      m_Reader = reader;
    }

    /// <summary>
    /// Fixed to MifareStd1k, so the sector and block counts below always take their 1k branch, even
    /// for a 4k tag.
    /// </summary>
    public override NfcTargetType TagType
    {
      get { return NfcTargetType.MifareStd1k; }
    }
    
    public override bool PollTag()
    {
      return true;
    }

    /// <summary>
    /// Gives 16 for 1k, otherwise 48.
    /// </summary>
    public int NumberOfSectors
    {
      get
      {
        if (TagType == NfcTargetType.MifareStd1k)
          return 16;
        else
          return 48;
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
