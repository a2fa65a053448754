/*
 * Emulates an NDEF-carrying ISO 14443 card on the host. PDUs from the host CE listener go to an
 * Iso14443Emulation, and each response that emulator raises is sent back through the same
 * listener. Message reads and writes pass straight to the emulator, and content changes it reports
 * are raised again with this object as the sender. The constructors only wire up the emulator.
 * Nothing reaches the listener until Start subscribes to its events and starts it, and Stop undoes
 * both.
 */
using NFC.Ndef;

namespace NFC.Ce
{
  class Ndef14443CardEmulation : IIso14443NdefCardEmulation
  {
    private IHostCeListener mListener;
    private IHostCeConnection mConnection;
    /// <summary>
    /// mSak and mAtqa both zero, as the uid-only constructor leaves them, select the listener's
    /// parameterless Start.
    /// </summary>
    private byte mSak;
    private ushort mAtqa;

    private NfcUid mUid;
    private Iso14443Emulation mEmu;

    public event OnTagContentsChangedHandler OnTagContentsChanged;

    public Ndef14443CardEmulation(NfcUid uid, IHostCeListener listener)
    {
      mListener = listener;
      mSak = 0;
      mAtqa = 0;
      mUid = uid;
      mEmu = new Iso14443Emulation(1024);


      mEmu.OnPduResponse += new OnPduResponseHandler(onDispatchPduResponse);
      mEmu.OnTagContentsChanged += new OnTagContentsChangedHandler(onEmuTagContentsChanged);

    }

    public Ndef14443CardEmulation(NfcUid uid, byte sak, ushort atqa, IHostCeListener listener)
    {
      mListener = listener;
      mSak = sak;
      mAtqa = atqa;
      mUid = uid;
      mEmu = new Iso14443Emulation(1024);


      mEmu.OnPduResponse += new OnPduResponseHandler(onDispatchPduResponse);
      mEmu.OnTagContentsChanged += new OnTagContentsChangedHandler(onEmuTagContentsChanged);

    }

    public IHostCeListener Listener { get { return mListener; } }

    public void Start()
    {
      mListener.OnTargetDetected += new NfcListenerHandler(onTargetDetected);
      mListener.OnTargetRemoved += new NfcListenerHandler(onTargetRemoved);
      mListener.OnDispatchPdu += new OnIncomingPduHandler(onDispatchPdu);
      // With both values zero the uid is not passed to the listener. With sak 0x20 and atqa 0, for
      // example, uid, sak and atqa are all passed.
      if (mAtqa == 0 && mSak == 0)
      {
        mListener.Start();
      }
      else
      {
        mListener.Start(mUid, mSak, mAtqa);
      }
    }

    private void onDispatchPdu(byte[] data)
    {
      mEmu.DispatchPdu(data);
    }

    public void Stop()
    {
      // Removing fresh delegates works because delegates for the same method on the same instance
      // compare equal.
      mListener.OnTargetDetected -= new NfcListenerHandler(onTargetDetected);
      mListener.OnTargetRemoved -= new NfcListenerHandler(onTargetRemoved);
      mListener.OnDispatchPdu -= new OnIncomingPduHandler(onDispatchPdu);
      mListener.Stop();
    }

    public NdefMessage Message
    {
      get { return mEmu.Message; }
      set { mEmu.Message = value; }
    }

    private void onEmuTagContentsChanged(object sender, NfcTagContentsChangeArgs args)
    {
      // If nobody is subscribed, the change is dropped.
      if (OnTagContentsChanged != null)
      {
        OnTagContentsChanged(this, args);
      }
    }

    private void onDispatchPduResponse(byte[] data)
    {
      mListener.SendResponse(data);
    }

    /// <summary>
    /// Expects the event arguments to carry an IHostCeConnection; a connection of any other type
    /// throws on the cast.
    /// </summary>
    private void onTargetDetected(object sender, NfcListenerEventArgs args)
    {
      mConnection = (IHostCeConnection)args.Connection;
    }

    private void onTargetRemoved(object sender, NfcListenerEventArgs args)
    {
      mConnection = null;
    }

  }
}
