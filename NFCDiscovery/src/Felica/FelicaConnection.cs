/*
 * Connection for a FeliCa tag. It keeps the provider's FeliCa reader, reports its type as Felica,
 * and its PollTag always returns true.
 */
using NFC;

namespace NFC.Felica
{
  public class FelicaConnection : NfcTagConnection
  {
    protected NFC.Provider.IFelicaReader m_Reader;
    public FelicaConnection(NFC.Provider.IFelicaReader reader, NfcUid uid)
      : base(reader, uid)
    {
      m_Reader = reader;
    }

    public override NfcTargetType TagType
    {
      get { return NfcTargetType.Felica; }
    }

    
    public override bool PollTag()
    {
      return true;
    }
  }
}
