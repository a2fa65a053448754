/*
 * Connections for ISO 14443 tags. The base connection keeps an ISO 14443 reader, reports type
 * Iso14443A and always returns true from PollTag. The DESFire subclass inherits both behaviours.
 */
using NFC;

namespace NFC.Iso14443
{
  public class Iso14443Connection : NfcTagConnection
  {
    protected NFC.Provider.IIso14443Reader m_Reader;
    public Iso14443Connection(NFC.Provider.IIso14443Reader reader, NfcUid uid)
      : base(reader, uid)
    {
      m_Reader = reader;
    }
    public override NfcTargetType TagType
    {
      get { return NfcTargetType.Iso14443A; }
    }

    public override bool PollTag()
    {
      return true;
    }
  }

  public class DesfireConnection : Iso14443Connection
  {
    /// <summary>
    /// This is the same object the base stores in m_Reader, kept here through its DESFire
    /// interface.
    /// </summary>
    protected NFC.Provider.IDesfireReader mReader;
    public DesfireConnection(NFC.Provider.IDesfireReader reader, NfcUid uid)
      : base(reader, uid)
    {
      mReader = reader;
    }
  }
}
