/*
 * Connection for a Jewel tag. It keeps the provider's Jewel reader, reports type Jewel, and its
 * PollTag always returns true.
 */
using NFC;

namespace NFC.Jewel
{
  public class JewelConnection : NfcTagConnection
  {
    protected NFC.Provider.IJewelReader m_Reader;
    public JewelConnection(NFC.Provider.IJewelReader reader, NfcUid uid)
      : base(reader, uid)
    {
      m_Reader = reader;
    }

    public override bool PollTag()
    {
      return true;
    }

    public override NfcTargetType TagType
    {
      get { return NfcTargetType.Jewel; }
    }
  }
}
