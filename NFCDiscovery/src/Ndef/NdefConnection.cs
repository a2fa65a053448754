/*
 * Connection to an NDEF tag. Message reads and writes go straight to the provider's NDEF reader,
 * and PollTag asks that reader whether the tag is still there. The Transceive overloads narrow
 * down to the offset-and-length form, and a null input gives null.
 */
namespace NFC.Ndef
{
  public class NdefConnection : NFC.INdefConnection
  {
    private NFC.Provider.INdefReader mReader;
    private NFC.NfcTargetType mTagType;
    private NFC.NfcUid mUid;

    public NdefConnection(NFC.Provider.INdefReader reader, NFC.NfcTargetType tagType, NFC.NfcUid uid)
    {
      mTagType = tagType;
      mUid = uid;
      mReader = reader;
    }

    public NFC.NfcTargetType TagType
    {
      get { return mTagType; }
    }

    public NdefMessage Message
    {
      get { return mReader.Message; }
      set { mReader.Message = value; }
    }

    public NFC.NfcUid Uid
    {
      get { return mUid; }
    }

    public byte[] Transceive(byte[] input)
    {
      return Transceive(input, 0);
    }

    public byte[] Transceive(byte[] input, int offset)
    {
      if (input != null)
        return Transceive(input, offset, input.Length - offset);
      else
        return null;
    }

    public byte[] Transceive(byte[] input, int offset, int length)
    {
      return null;
    }

    public bool PollTag()
    {
      return mReader.Check();
    }
  }
}
