/*
 * Static entry point for NFC discovery. CreateInstance hands out one shared, reference-counted
 * manager; its constructor lists provider DLLs in the application folder and starts a provider.
 * The provider is usable only after its init-completed event reports success, and ReleaseInstance
 * shuts it down when the last reference goes. The listener-starting methods check the provider,
 * obtain a listener from it, record the listener with its type, hook its events and start it.
 * Static handlers turn listener events into the public events: they build a typed connection for
 * each detected tag and filter NDEF tags by the registered record types.
 */
using System;
using System.Collections.Generic;
using NFC.Ndef;
using NFC.Provider;
using NFC.Iso14443;
using NFC.Mifare;
using NFC.MifareUL;
using NFC.Jewel;
using NFC.Felica;

namespace NFC
{
  using NFC.Provider;
  using NFC.Ce;

  public partial class NfcDiscoveryManager
  {
    /// <summary>
    /// Set by startProvider. While it is null, checkProvider makes every public operation throw.
    /// </summary>
    private static INfcProvider mProvider = null;
    /// <summary>
    /// Holds one entry for each record type registered through StartNdefRecordReader, each tied to
    /// the shared NDEF listener. NDEF detection filters on these entries.
    /// </summary>
    private static List<NdefRecordListener> mNdefRecordList = null;
    private static List<INfcListener> mListenerList = null;
    /// <summary>
    /// Maps each started listener to the type it was requested with. isListening checks these
    /// values to refuse duplicates, and FreeListener removes the entry.
    /// </summary>
    private static Dictionary<INfcListener, NfcTargetType> mListenTypes = null;
    /// <summary>
    /// Copied from the provider when init succeeds. While it is null, isTargetListenerSupported is
    /// false for every type.
    /// </summary>
    private static NfcTargetType[] mSupportedTagTypes = null;

    /// <summary>
    /// Pairs a record type with the NDEF listener whose detected tags it filters.
    /// </summary>
    internal class NdefRecordListener
    {
      private NdefRecordType mRecordType;
      private INdefListener mListener;
      public NdefRecordListener(NdefRecordType recordType, INdefListener listener)
      {
        mRecordType = recordType;
        mListener = listener;
      }

      public NdefRecordType RecordType { get { return mRecordType; } }
      public INdefListener Listener { get { return mListener; } }
    }

    /// <summary>
    /// Detection handlers raise these with the manager as the sender, except OnP2pPeerDetected.
    /// Each detected event throws if it has no subscriber when a detection arrives, while a removed
    /// event with no subscriber is skipped.
    /// </summary>
    public static event NfcTagIndicationHandler OnTagDetected;
    public static event NfcTagIndicationHandler OnTagRemoved;
    public static event NfcHostCeHandler OnReaderDetected;
    public static event NfcHostCeHandler OnReaderRemoved;
    public static event NfcP2PHandler OnP2pPeerDetected;
    public static event NfcNdefRecordHandler OnNdefRecordDetected;

    /// <summary>
    /// Guards singleton creation and the NDEF record list during registration and filtering.
    /// </summary>
    static object mLock = new object();
    static NfcDiscoveryManager mManager = null;
    static string[] mProviderNames = null;
    static bool fListenPending = false;
    /// <summary>
    /// Holds the connection built by the latest tag detection. The removal event hands out this
    /// same object, so it always refers to the most recently detected tag.
    /// </summary>
    static IRfidTagConnection mConnection = null;

    /* reference counter */
    static bool mProviderInitialized = false;
    /// <summary>
    /// Counts CreateInstance calls that ReleaseInstance has not yet matched.
    /// </summary>
    static int mInstanceCount = 0;

    public static NfcDiscoveryManager CreateInstance()
    {
      if (mManager == null)
      {
        lock (mLock)
        {
          // Checked again inside the lock so that two threads which both passed the first test
          // still create only one manager.
          if (mManager == null)
          {
            mManager = new NfcDiscoveryManager();
          }
        }
      }
      // The count rises on every call, including calls that get the existing manager, so each
      // caller owes exactly one ReleaseInstance.
      System.Threading.Interlocked.Increment(ref mInstanceCount);
      return mManager;
    }

    public static void ReleaseInstance()
    {
      if (System.Threading.Interlocked.Decrement(ref mInstanceCount) <= 0)
      {
        // An extra release drops the count to -1. Resetting it to 0 means the next CreateInstance
        // brings it back to 1, not 0.
        mInstanceCount = 0;
        if (mProvider != null)
        {
          // The handlers are detached before Done, so removing fresh delegates for the same static
          // methods unhooks them.
          mProvider.OnDoneCompleted -= new NfcProviderHandler(onProviderDoneCompleted);
          mProvider.OnInitCompleted -= new NfcProviderHandler(onProviderInitCompleted);
          mProvider.Done();
          // Done's completion is not heard here, so a new instance waits for its own provider's init.
          mProviderInitialized = false;
          mSupportedTagTypes = null;
        }
        // The next CreateInstance builds a new manager, which scans for providers and starts one
        // again.
        mManager = null;
      }
    }

    private NfcDiscoveryManager()
    {
      // These static lists are replaced, so listeners recorded under an earlier manager are
      // forgotten.
      mNdefRecordList = new List<NdefRecordListener>();
      mListenerList = new List<INfcListener>();
      mListenTypes = new Dictionary<INfcListener, NfcTargetType>();
      scanProviderList();
      attachProvider(0);
    }

    public static void SelectProvider(string assemblyName)
    {
      // A null name throws before the current provider is cleared.
      if (assemblyName == null)
      {
        throw new NullReferenceException("! assemblyName is undefined");
      }

      mProvider = null;
      INfcProvider provider = null;
      provider = new NFC.Provider.Ixtanex.NfcapiProvider();
      if (provider == null)
      {
        throw new NfcNoProviderException("! No NFC provider found at given index");
      }
      // Init only begins here. Until the init-completed event reports success, checkProvider makes
      // public calls fail.
      startProvider(provider, "ReaderType=PN532");      
    }

    public static void StartNdefReader()
    {
      StartNdefReader(NfcTargetType.NdefTargetTypeAll);
    }
    public static void StartNdefReader(NfcTargetType tagType)
    {
      checkProvider();
      // A provider without NDEF support is refused before any listener is created.
      if (!isNdefListenerSupported)
      {
        throw new NotSupportedException("! NDEF Listener is not supported");
      }
      // The request is refused if a started NDEF listener's type lies within tagType.
      if (isListening(tagType))
      {
        throw new InvalidOperationException("! NDEF Listener with given tag type already pending");
      }
      startNdefListener(tagType);
    }

    public static void StartNdefRecordReader(NdefRecordType recordType)
    {
      StartNdefRecordReader(NfcTargetType.NdefTargetTypeAll, recordType);
    }
    /// <summary>
    /// Starts the shared NDEF listener only if none is pending, then registers the record type on
    /// top of it; under the lock, so a tag the new listener finds at once waits for the record type.
    /// </summary>
    public static void StartNdefRecordReader(NfcTargetType tagType, NdefRecordType recordType)
    {
      checkProvider();
      if (!isNdefListenerSupported)
      {
        throw new NotSupportedException("! NDEF Listener is not supported");
      }
      if (isListening(recordType))
      {
        throw new InvalidOperationException("! Listener with given record type already pending");
      }

      lock (mLock)
      {
        // All record readers share one NDEF listener. A later record type reuses it, and its
        // tagType is used only when no NDEF listener is pending yet.
        if (!isNdefListenerPending)
        {
          startNdefListener(tagType);
        }
        // Ties the record type to the first NDEF listener in mListenerList, whether it was just
        // started or already running.
        addNdefListener(recordType);
      }
    }

    public static ITagListener StartTagReader(NfcTargetType tagType)
    {
      checkProvider();
      // Only a type that appears exactly in the provider's supported list passes. A combination of
      // listed types that is not itself listed is refused.
      if (!isTargetListenerSupported(tagType))
      {
        throw new NotSupportedException("! Target Listener is not supported");
      }
      if (isListening(tagType))
      {
        throw new InvalidOperationException("! Listener with given tag type already pending");
      }      
      ITagListener listener = mProvider.CreateTagListener(tagType);
      if (listener == null)
      {
        throw new NotSupportedException("! Target Listener is not supported in provider");
      }
      // Detections go to the shared static handler, which raises OnTagDetected. Subscribe to that
      // event before starting, or the first detection throws.
      listener.OnTargetDetected += new NfcListenerHandler(onTagListenerTargetDetected);
      listener.OnTargetRemoved += new NfcListenerHandler(onTagListenerTargetRemoved);

      // Recording the listener lets isListening refuse a second reader for this type and lets
      // FreeListener undo the start.
      mListenerList.Add(listener);
      mListenTypes[listener] = tagType;
      listener.Start();
      return listener;
    }

    public static IIso14443NdefCardEmulation StartNdefIso14443ACardEmulation(NfcUid uid, byte sak, ushort atqa)
    {
      checkProvider();
      if (!isCardEmulationListenerSupported)
      {
        throw new NotSupportedException("! Host CE Listener is not supported");
      }
      // Any started host CE listener whose type lies within HostCeTargetTypeAll blocks a second
      // emulation.
      if (isListening(NfcTargetType.HostCeTargetTypeAll))
      {
        throw new InvalidOperationException("! Host CE listener already started");
      }

      IHostCeListener listener = mProvider.CreateHostCeListener(NfcTargetType.HostCe14443A);
      if (listener == null)
      {
        throw new NotSupportedException("! Host CE Listener is not supported in provider");
      }
      // The manager hooks detection and removal for its public reader events. The emulation object
      // hooks the same listener for PDUs when it starts.
      listener.OnTargetDetected += new NfcListenerHandler(onReaderDetected);
      listener.OnTargetRemoved += new NfcListenerHandler(onReaderRemoved);

      Ndef14443CardEmulation emu = new Ndef14443CardEmulation(uid, sak, atqa, listener);

      mListenerList.Add(listener);
      mListenTypes[listener] = NfcTargetType.HostCe14443A;

      emu.Start();
      return emu;
    }

    public static IIso14443NdefCardEmulation StartNdefIso14443BCardEmulation(NfcUid uid)
    {
      checkProvider();
      if (!isCardEmulationListenerSupported)
      {
        throw new NotSupportedException("! Host CE Listener is not supported");
      }
      if (isListening(NfcTargetType.HostCeTargetTypeAll))
      {
        throw new InvalidOperationException("! Host CE listener already started");
      }

      IHostCeListener listener = mProvider.CreateHostCeListener(NfcTargetType.HostCe14443B);
      if (listener == null)
      {
        throw new NotSupportedException("! Host CE Listener is not supported in provider");
      }
      listener.OnTargetDetected += new NfcListenerHandler(onReaderDetected);
      listener.OnTargetRemoved += new NfcListenerHandler(onReaderRemoved);

      // The B emulation uses the uid-only constructor, so the listener is started with its own
      // defaults.
      Ndef14443CardEmulation emu = new Ndef14443CardEmulation(uid, listener);

      mListenerList.Add(listener);
      mListenTypes[listener] = NfcTargetType.HostCe14443B;

      emu.Start();
      return emu;
    }

    public static IHostCeListener StartMifareULEmulation(NfcUid uid)
    {
      throw new NotSupportedException("! Host Host based CE for MifareUL is not supported yet");
    }

    public static IHostCeListener StartMifareCardEmulation(NfcUid uid)
    {
      throw new NotSupportedException("! Host Host based CE for Mifare is not supported yet");
    }


    public static IMifareULNdefCardEmulation StartNdefMifareULEmulation(NfcUid uid)
    {
      throw new NotSupportedException("! Host Host based CE for MifareUL is not supported yet");
    }

    public static IMifareNdefCardEmulation StartNdefMifareCardEmulation(NfcUid uid)
    {
      throw new NotSupportedException("! Host Host based CE for Mifare is not supported yet");
    }

    /// <summary>
    /// A peer in the field raises OnP2pPeerDetected; only one P2P listener, initiator or target, runs at a time.
    /// </summary>
    public static IP2PListener StartP2PInitiator()
    {
      checkProvider();
      if (!isP2PListenerSupported)
      {
        throw new NotSupportedException("! P2P Listener is not supported");
      }
      if (isListening(NfcTargetType.P2P))
      {
        throw new InvalidOperationException("! P2P Initiator already started");
      }
      // startP2PListener records the listener but does not start it. It is started here in
      // initiator mode.
      IP2PListener listener = startP2PListener(NfcTargetType.P2PInitiator);
      listener.StartInitiator();
      return listener;
    }

    public static IP2PListener StartP2PTarget()
    {
      checkProvider();
      if (!isP2PListenerSupported)
      {
        throw new NotSupportedException("! P2P Listener is not supported");
      }
      if (isListening(NfcTargetType.P2P))
      {
        throw new InvalidOperationException("! P2P Initiator already started");
      }
      // The same listener bookkeeping as the initiator, but started in target mode.
      IP2PListener listener = startP2PListener(NfcTargetType.P2PTarget);
      listener.StartTarget();
      return listener;
    }

    public static void FreeListener(INfcListener listener)
    {
      checkProvider();
      checkListener(listener);
      // Dropping the listener's type and any record types tied to it lets the same type or record
      // type be started again. The provider then frees the listener.
      mListenerList.Remove(listener);
      mListenTypes.Remove(listener);
      mNdefRecordList.RemoveAll(r => r.Listener == listener);
      mProvider.FreeListener(listener);
    }

    /// <summary>
    /// Null until init succeeds. Unlike the flags below, it does not check the provider first.
    /// </summary>
    public static NfcTargetType[] SupportedTypes { get { return mSupportedTagTypes; } }
    /// <summary>
    /// These flags check the provider first, so they throw, rather than return false, while no
    /// provider is initialized.
    /// </summary>
    public static bool IsNdefSupported
    {
      get
      {
        checkProvider();
        return isNdefListenerSupported;
      }
    }
    public static bool IsCardEmulationSupported
    {
      get
      {
        checkProvider();
        return isCardEmulationListenerSupported;
      }
    }
    public static bool IsP2PSupported
    {
      get
      {
        checkProvider();
        return isP2PListenerSupported;
      }
    }

    private static void startNdefListener(NfcTargetType tagType)
    {
      // A null listener throws before anything is recorded, so a failed start leaves no
      // bookkeeping behind.
      INdefListener listener = mProvider.CreateNdefListener(tagType);
      if (listener == null)
      {
        throw new NotSupportedException("! NDEF Listener is not supported in provider");
      }
      listener.OnTargetDetected += new NfcListenerHandler(onNdefListenerTargetDetected);
      listener.OnTargetRemoved += new NfcListenerHandler(onNdefListenerTargetRemoved);
      mListenerList.Add(listener);
      mListenTypes[listener] = tagType;
      listener.Start();
    }

    private static IP2PListener startP2PListener(NfcTargetType type)
    {
      IP2PListener listener = mProvider.CreateP2PListener(type);
      if (listener == null)
      {
        throw new NotSupportedException("! P2P Listener is not supported in provider");
      }
      // Only detection is hooked, because P2P peers raise no removal event here.
      listener.OnTargetDetected += new NfcListenerHandler(onP2PListenerTargetDetected);
      mListenerList.Add(listener);
      mListenTypes[listener] = type;
      return listener;
    }

    private static void checkProvider()
    {
      if (mProvider == null)
      {
        throw new NfcNoProviderException("! No NFC provider found");
      }
      // Init completes through an event, so this throws from construction until success is
      // reported, and again after Done.
      if (!mProviderInitialized)
      {
        throw new NfcNoProviderException("! NFC provider is not successfully initialized");
      }
    }

    private static void checkListener(INfcListener listener)
    {
    }

    private static bool isListening(NdefRecordType recordType)
    {
      // A duplicate record type is refused, whichever listener it was tied to.
      return mNdefRecordList.Exists(r => r.RecordType == recordType);
    }

    /// <summary>
    /// True when the type of a started listener of the same kind (tag or NDEF) lies within the
    /// given type.
    /// </summary>
    private static bool isListening(NfcTargetType type)
    {
      foreach (NfcTargetType t in mListenTypes.Values)
      {
        // A started type with bits A, checked against a requested A|B, matches. A started A|B
        // checked against a requested A does not, so a narrower request after a wider one is let
        // through.
        if ((t & type) == t && (t & NfcTargetType.Ndef) == (type & NfcTargetType.Ndef))
          return true;
      }
      return false;
    }
    private static bool isNdefListenerSupported
    {
      get { return mProvider.NdefSupported; }
    }
    private static bool isTargetListenerSupported(NfcTargetType type)
    {
      // Null before init succeeds, so no type counts as supported then.
      if (mSupportedTagTypes == null)
      {
        return false;
      }
      foreach (NfcTargetType t in mSupportedTagTypes)
      {
        if (t == type)
          return true;
      }
      return false;
    }

    private static bool isCardEmulationListenerSupported
    {
      get { return mProvider.HostCeSupported; }
    }
    private static bool isP2PListenerSupported
    {
      get { return mProvider.P2PSupported; }
    }

    private static void scanProviderList()
    {
      try
      {
        // Only names matching the pattern in the application base folder are listed. If none
        // match, the result is an empty array rather than null, and attachProvider rejects it.
        mProviderNames = System.IO.Directory.GetFiles(System.AppDomain.CurrentDomain.BaseDirectory, "nfc.Provider.*.dll");
      }
      catch (Exception)
      {
      }
      // Null only when listing the folder failed on the first scan.
      if (mProviderNames == null)
      {
        throw new NfcNoProviderException("! No NFC provider DLL's found");
      }
    }

    private static void attachProvider(int index)
    {
      String providerName;

      try
      {
        // An empty list puts index 0 out of range. That exception is wrapped so callers always see
        // NfcNoProviderException.
        providerName = mProviderNames[index];
      }
      catch (Exception e)
      {
      throw new NfcNoProviderException("! No NFC provider found at given index, " + e.ToString());
      }
      SelectProvider(providerName);
    }

    private static void startProvider(INfcProvider provider, string param)
    {
      // The provider is stored and hooked before Init, so a completion raised from inside Init is
      // not missed.
      mProvider = provider;
      mProvider.OnDoneCompleted += new NfcProviderHandler(onProviderDoneCompleted);
      mProvider.OnInitCompleted += new NfcProviderHandler(onProviderInitCompleted);
      mProvider.Init(param);
    }

    static void onTagListenerTargetRemoved(object sender, NfcListenerEventArgs args)
    {
      // Gives out mConnection, the last connection tag detection built. NDEF detections do not set
      // it, so an NDEF removal carries the last tag connection or null.
      if (OnTagRemoved != null)
      {
        OnTagRemoved(mManager, new NfcTagEventArgs(args.CardType, args.UID, mConnection));
      }
    }

    static void onNdefListenerTargetRemoved(object sender, NfcListenerEventArgs args)
    {
      onTagListenerTargetRemoved(sender, args);
    }

    static void onReaderRemoved(object sender, NfcListenerEventArgs args)
    {
      if (OnReaderRemoved != null)
      {
        // sender as IHostCeListener yields null if the sender is another listener type.
        OnReaderRemoved(mManager, new NfcHostCeEventArgs(args.CardType, sender as IHostCeListener));
      }
    }

    static void onTagListenerTargetDetected(object sender, NfcListenerEventArgs args)
    {
      if (OnTagDetected == null)
      {
        throw new NfcContactlessException("! TAG listen started without installed OnTagDetected delegate");
      }
      // Each listed card type gets a connection around a reader the provider creates for this
      // listener. Any other type throws, and mConnection keeps the previous connection.
      switch (args.CardType)
      {
        case NfcTargetType.MifareStd1k:
          mConnection = new MifareConnection(mProvider.CreateMifareReader(sender as ITagListener), args.UID, NfcTargetType.MifareStd1k);
          break;
        case NfcTargetType.MifareStd4k:
          mConnection = new MifareConnection(mProvider.CreateMifareReader(sender as ITagListener), args.UID, NfcTargetType.MifareStd4k);
          break;
        case NfcTargetType.MifareUL:
          mConnection = new MifareULConnection(mProvider.CreateUltraligthReader(sender as ITagListener), args.UID);
          break;
        case NfcTargetType.Desfire:
          mConnection = new DesfireConnection(mProvider.CreateDesfireReader(sender as ITagListener), args.UID);
          break;
        case NfcTargetType.Iso14443B:
          mConnection = new Iso14443Connection (mProvider.CreateIso144443BReader(sender as ITagListener), args.UID);
          break;
        case NfcTargetType.Jewel:
          mConnection = new JewelConnection(mProvider.CreateJewelReader(sender as ITagListener), args.UID);
          break;
        case NfcTargetType.Felica:
          mConnection = new FelicaConnection(mProvider.CreateFelicaReader(sender as ITagListener), args.UID);
          break;
        default:
            throw new NfcContactlessException("! unknown TAG type detected");
      }
      // Subscribers receive the connection before tag polling is considered.
      OnTagDetected(mManager, new NfcTagEventArgs(args.CardType, args.UID, mConnection));

      if (!mProvider.TagPollTagSupported)
      {
          startTagPolling();
      }
    }

    static void onNdefListenerTargetDetected(object sender, NfcListenerEventArgs args)
    {
      if (OnNdefRecordDetected == null)
      {
        throw new NfcContactlessException("! NDEF TAG listen started without installed OnNdefRecordDetected delegate");
      }


      // A fresh NDEF reader is created on each detection and wrapped with the card type and uid
      // from the event.
      IRfidTagConnection conn = new NdefConnection(mProvider.CreateNdefReader(sender as INdefListener), args.CardType, args.UID);
      // Record readers on this listener are told only of messages holding one of their record types.
      lock (mLock)
      {
        List<NdefRecordListener> readers = mNdefRecordList.FindAll(r => r.Listener == sender);
        // With no record readers on this listener, every tag is passed on. With readers, the tag
        // goes on only if some reader's type appears among the message's record types; readers for
        // type X only, facing a message holding only Y, return without raising.
        if (readers.Count > 0)
        {
          // the message is read from the tag once, not once a record reader
          NdefRecordType[] types = ((INdefConnection)conn).Message.RecordTypes;
          if (!readers.Exists(r => Array.IndexOf(types, r.RecordType) >= 0))
          {
            return;
          }
        }
      }

      // Raised outside the lock, so a slow subscriber does not hold up record registration.
      OnNdefRecordDetected(mManager, new NfcTagEventArgs(args.CardType, args.UID, conn));

      if (!mProvider.TagPollTagSupported)
      {
          startTagPolling();
      }

    }

    static void onReaderDetected(object sender, NfcListenerEventArgs args)
    {
        System.Diagnostics.Debug.WriteLine("## onReaderDetected ##");

        if (OnReaderDetected == null)
        {
            throw new NfcContactlessException("! Host CE listen started without installed OnReaderDetected delegate");
        }
        // The event carries the host CE listener, or null if the sender is another type.
        OnReaderDetected(mManager, new NfcHostCeEventArgs(args.CardType, sender as IHostCeListener));
    }
    static void onP2PListenerTargetDetected(object sender, NfcListenerEventArgs args)
    {
      if (OnP2pPeerDetected == null)
      {
        throw new NfcContactlessException("! IP-1 listen started without installed OnP2PPeerDetected delegate");
      }
      // The provider is the sender: the application exchanges data with the peer through its P2P
      // connections (NfcapiProvider.CreateConnection).
      OnP2pPeerDetected(mProvider, args);
    }

    static void onProviderInitCompleted(object sender, NfcProviderEventArgs args)
    {
      // Only a success status marks the provider usable and captures its supported types. Any
      // other status leaves checkProvider throwing.
      if (args.Status == NfcStatus.success)
      {
        mProviderInitialized = true;
        mSupportedTagTypes = mProvider.TagTypesSupported;
      }
    }

    /// <summary>
    /// After Done the provider is closed, so checkProvider throws until a new init completes.
    /// </summary>
    static void onProviderDoneCompleted(object sender, NfcProviderEventArgs args)
    {
      mProviderInitialized = false;
    }

    private static void addNdefListener(NdefRecordType type)
    {
      // Takes the first NDEF listener in the list. The caller starts one first if needed, under
      // mLock.
      mNdefRecordList.Add(new NdefRecordListener(type, (INdefListener)mListenerList.Find(l => l is INdefListener)));
    }

    private static bool isNdefListenerPending
    {
      // True when any NDEF listener is recorded, whatever tag type it was started for.
      get { return mListenerList.Exists(l => l is INdefListener); }
    }
    private static void startTagPolling()
    {
    }
    private static void stopTagPolling()
    {
    }
    }
}
