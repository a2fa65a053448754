using System;
using System.Diagnostics;
using System.Threading;
using NFC.Ce;


namespace NFC.Provider.Ixtanex
{
    /// <summary>
    /// Implementation of the non-ndef listener type.
    /// Holds the Ixtanex specific listener implementation and translates
    /// generic events into predefined events.
    /// </summary>
    class NfcapiListener : NfcNative, INfcListener
    {
        #region events

        public event NfcListenerHandler OnTargetDetected;
        public event NfcListenerHandler OnTargetRemoved;
        
        #endregion

        #region members
        /// <summary>
        /// instance handle of this listener
        /// </summary>
        protected IntPtr hListener;

        /// <summary>
        /// instance handle of my Ixtanex NfcApi context
        /// </summary>
        protected IntPtr hReader;

        /// <summary>
        /// type of tag(s) to register as listener for
        /// </summary>
        protected NfcTargetType mListenType;

        /// <summary>
        /// unique handle (address) of listener instance
        /// </summary>
        protected IntPtr hListenerContext;
       
        /// <summary>        
        /// byte offset of P2P/ISO-DEP payload
        /// </summary>
        protected int mOffset;

        /// <summary>
        /// uid of device that triggs the tag detect indication
        /// </summary>
        protected NfcUid mUid;

        /// <summary>
        /// target type of device that triggs the tag detect indication
        /// </summary>
        protected NfcTargetType mTargetType;

        /// <summary>
        /// a pointer to listen params
        /// </summary>
        protected IntPtr mListenParam;

        /// <summary>
        /// used to calc unique listener id
        /// </summary>
        protected static int mInstanceCount;
        #endregion
    
        /// <summary>
        /// constructs a non-ndef listener instance, 
        /// instance handle of Ixtanex NfcApi and target type are required
        /// </summary>
        /// <param name="hInstance"></param>
        /// <param name="targetType"></param>
        public NfcapiListener(IntPtr hInstance, NfcTargetType targetType)
        {
            hReader = hInstance;
            mListenType = targetType;
            // The context is a process-wide counter starting at 1, not an address, so contexts
            // stay unique and nonzero; the increment is not atomic across threads.
            hListenerContext = new IntPtr(++mInstanceCount);
        }

        /// <summary>
        /// This constructor leaves the listen type and context at zero, so such an instance never
        /// matches a registered context.
        /// </summary>
        protected NfcapiListener(IntPtr hInstance)
        {
            hReader = hInstance;
        }

         /// <summary>
         /// The finalizer unregisters the native listener if Dispose was never called; it can run
         /// on the finalizer thread.
         /// </summary>
         ~NfcapiListener()
        {
            releaseListener();
        }

        #region disposable members

        public void Dispose()
        {
            releaseListener();
        }

        #endregion

        #region taglistener members

        /// <summary>
        /// checks whether the internal instance hanlde is equal to the given handle.
        /// </summary>
        /// <param name="hContext">listener instance handle to compare</param>
        /// <returns>true if instance handle is equal, otherwise false</returns>
        public bool IsEqual(IntPtr hContext)
        {
            return (hContext == this.hListenerContext);
        }

        /// <summary>
        /// returns the listener instance handle.
        /// </summary>
        public IntPtr Handle
        {
            get { return hListener; }
        }

        /// <summary>
        /// Ixtanex NfcApi implemntation of start listen procedure.
        /// </summary>
        public void Start()
        {
            NfcapiStatus status;
            uint eventMask = buildListenMask(mListenType);

            // A listener started again gives up its previous registration first.
            releaseListener();
            try
            {
                // register listener //
                status = nfcRegisterListener(hReader,
                                                    hListenerContext,
                                                    1,
                                                    eventMask,
                                                    mListenParam,
                                                    out hListener);
            }
            catch (Exception e)
            {
                Debug.WriteLine("! nfcListenStart() Exception, hInstance="+hReader.ToInt64()+" "+e.ToString ());
                status = NfcapiStatus.Failed;
            }

            // Any status other than Success, including Failed from a caught exception, throws.
            switch (status)
            {
                case NfcapiStatus.Success:
                    break;

                case NfcapiStatus.NotSupported:
                    throw new NotSupportedException("Given listener mask has unsupport entries");

                default:
                    validateStatus(status);
                    break;
            }
        }

        /// <summary>
        /// Stops listening and releases the listener handle.
        /// </summary>
        public void Stop()
        {
            releaseListener();
        }

        protected void releaseListener()
        {
            // The zero check makes release idempotent, so Stop, Dispose and the finalizer can all
            // call it.
            if (hListener != IntPtr.Zero)
            {
                nfcUnregisterListener(hListener);
                hListener = IntPtr.Zero;
            }
            if (mListenParam != IntPtr.Zero)
            {
                System.Runtime.InteropServices.Marshal.FreeHGlobal(mListenParam);
                mListenParam = IntPtr.Zero;
            }
        }

        #endregion

        /// <summary>
        /// Maps the generic target type to the event mask of the Ixtanex NfcApi.
        /// </summary>
        /// <param name="type">generic taret type</param>
        /// <returns>Ixtanex NfcApi event mask</returns>
        protected uint buildListenMask(NfcTargetType type)
        {
            uint eventMask = 0;

            // All ISO 14443 A family types share bit 0 of the native mask, so the exact chip type
            // is known only after detection.
            if ((type & (NfcTargetType.MifareStd1k |
                         NfcTargetType.MifareStd4k |
                         NfcTargetType.MifareUL |
                         NfcTargetType.Desfire |
                         NfcTargetType.Iso14443A)) != 0)
            {
                eventMask |= (uint)NfcapiListenType.tag14443A_106;
            }
            if ((type & NfcTargetType.Iso14443B) != 0)
            {
                eventMask |= (uint)NfcapiListenType.tag14443B_106;
            }
            if ((type & NfcTargetType.Iso14443_3) != 0)
            {
                eventMask |= 256;
            }
            if ((type & NfcTargetType.Iso14443_3) != 0)
            {
                eventMask |= 256;
            }
            if ((type & NfcTargetType.Jewel) != 0)
            {
                eventMask |= (uint)NfcapiListenType.tagJEWEL_106;
            }
            // Bit 15 is requested only for NDEF; enumCapabilities never reports it as a supported
            // target type.
            if ((type & NfcTargetType.Ndef) != 0)
            {
                eventMask |= (uint)NfcapiListenType.typeNDEF;
            }
            if ((type & NfcTargetType.Felica_212) != 0)
            {
                eventMask |= (uint)NfcapiListenType.tagFelica_212;
            }
            if ((type & NfcTargetType.Felica_424) != 0)
            {
                eventMask |= (uint)NfcapiListenType.tagFelica_424;
            }
            if ((type & NfcTargetType.Iso15693) != 0)
            {
                eventMask |= 8388608;
            }
            if ((type & NfcTargetType.Iso14443_4B) != 0)
            {
                eventMask |= 4194304;
            }
            if ((type & NfcTargetType.P2PInitiator) != 0)
            {
                eventMask |= (uint)NfcapiListenType.typeP2PInitiator;
            }
            if ((type & NfcTargetType.P2PTarget) != 0)
            {
                eventMask |= (uint)NfcapiListenType.typeP2PTarget;
            }
            if ((type & NfcTargetType.HostCe14443A) != 0)
            {
                eventMask |= (uint)NfcapiListenType.cardEmulationHost14443A;
            }
            if ((type & NfcTargetType.HostCe14443B) != 0)
            {
                eventMask |= (uint)NfcapiListenType.cardEmulationHost14443B;
            }
            return eventMask;
        }

        /// <summary>
        /// Maps Ixtanex NfcApi target types to generic NFC target types
        /// </summary>
        /// <param name="tagType">target type given by event</param>
        /// <returns></returns>
        protected NfcTargetType mapTargetType(NfcapiTagType tagType)
        {
            // The NDEF flag is checked first, so an NDEF-formatted tag maps to its _NDEF variant.
            // Within each branch the first matching flag wins in this order, so a tag reporting
            // several chip flags maps to the earliest one.
            if ((tagType & NfcapiTagType.Ndef) != 0)
            {
                if ((tagType & NfcapiTagType.MifareUL) != 0)
                {
                    mTargetType = NfcTargetType.NdefMifareUL;
                }
                else if ((tagType & NfcapiTagType.MifareStd1k) != 0)
                {
                    mTargetType = NfcTargetType.NdefMifareStd1k;
                }
                else if ((tagType & NfcapiTagType.MifareStd4k) != 0)
                {
                    mTargetType = NfcTargetType.NdefMifareStd4k;
                }
                else if ((tagType & NfcapiTagType.Jewel) != 0)
                {
                    mTargetType = NfcTargetType.NdefJewel;
                }
                else if ((tagType & NfcapiTagType.Desfire) != 0)
                {
                    mTargetType = NfcTargetType.NdefDesfire;
                }
                else if ((tagType & NfcapiTagType.Felica) != 0)
                {
                    mTargetType = NfcTargetType.NdefFelica;
                }
                else if ((tagType & NfcapiTagType.Iso14443A) != 0)
                {
                    mTargetType = NfcTargetType.NdefIso14443A;
                }
                else if ((tagType & NfcapiTagType.Iso14443B) != 0)
                {
                    mTargetType = NfcTargetType.NdefIso14443B;
                }
            }
            else 
            {
                if ((tagType & NfcapiTagType.MifareUL) != 0)
                {
                    mTargetType = NfcTargetType.MifareUL;
                }
                else if ((tagType & NfcapiTagType.MifareStd1k) != 0)
                {
                    mTargetType = NfcTargetType.MifareStd1k;
                }
                else if ((tagType & NfcapiTagType.MifareStd4k) != 0)
                {
                    mTargetType = NfcTargetType.MifareStd4k;
                }
                else if ((tagType & NfcapiTagType.Jewel) != 0)
                {
                    mTargetType = NfcTargetType.Jewel;
                }
                else if ((tagType & NfcapiTagType.Desfire) != 0)
                {
                    mTargetType = NfcTargetType.Desfire;
                }
                else if ((tagType & NfcapiTagType.Felica) != 0)
                {
                    mTargetType = NfcTargetType.Felica;
                }
                else if ((tagType & NfcapiTagType.Iso14443A) != 0)
                {
                    mTargetType = NfcTargetType.Iso14443A;
                }
                else if ((tagType & NfcapiTagType.Iso14443B) != 0)
                {
                    mTargetType = NfcTargetType.Iso14443B;
                }
            }
            // If no flag matches, the previous mTargetType is returned unchanged.
            return mTargetType;
        }

        /// <summary>
        /// Internal called from Provider class to signal that a target has been detected
        /// </summary>
        /// <param name="tagType">type of detcted target</param>
        /// <param name="uid">unique id of detected target</param>
        /// <param name="offset">offset of p2p data</param>
        internal virtual void dispatchTagIndication(
                                    NfcapiTagType tagType,
                                    NfcUid uid,
                                    int offset)
        {
            mOffset = offset;
            mUid = uid;
            mTargetType = mapTargetType(tagType);
            if (OnTargetDetected != null)
            {
                // Detection handlers run on a pool thread so the native callback returns at once;
                // the event arguments are captured now because mTargetType and mUid may be
                // overwritten by the next event.
                ThreadPool.QueueUserWorkItem(
                    new WaitCallback(onSignalTargetDetected), 
                    new NfcListenerEventArgs(mTargetType, mUid));
            }
        }

        internal void onSignalTargetDetected(object args)
        {
            // The event is checked again because handlers may unsubscribe before the queued work
            // item runs.
            if (OnTargetDetected != null)
            {
                OnTargetDetected(this, args as NfcListenerEventArgs);
            }
        }
        /// <summary>
        /// Internal called from Provider class to signal that target has gone.
        /// </summary>
        internal void dispatchTagRemove()
        {
            // Removal is raised synchronously on the native callback thread, unlike detection, so
            // it can reach handlers before a queued detection notification.
            if (OnTargetRemoved != null)
            {
                OnTargetRemoved(this, new NfcListenerEventArgs(mTargetType, mUid));
            }
        }
    }


    class NfcapiTagListener : NfcapiListener, ITagListener
    {
        public NfcapiTagListener(IntPtr hInstance, NfcTargetType targetType) :
            base(hInstance, targetType)
        {
        }
    }

    class NfcapiNdefListener : NfcapiListener, INdefListener
    {
        public NfcapiNdefListener(IntPtr hInstance, NfcTargetType targetType) :
            base(hInstance, targetType)
        {
        }
    }

    class NfcapiP2PListener : NfcapiListener, IP2PListener
    {
        public NfcapiP2PListener(IntPtr hInstance, NfcTargetType listenType) :
            base(hInstance, listenType)
        {
        }

        #region IP2PListener Members

        public void StartTarget()
        {
            // The listen type is overwritten, so after StartTarget or StartInitiator the type
            // passed to the constructor is lost for later Start calls.
            mListenType = NfcTargetType.P2PTarget;
            Start();
        }

        public void StartInitiator()
        {
            mListenType = NfcTargetType.P2PInitiator;
            Start();
        }
        #endregion
    }

    class NfcapiHostCeListener : NfcapiListener, IHostCeListener
    {
        #region IHostCeListener Members

        NfcapiReader mReader;
        public event OnIncomingPduHandler OnDispatchPdu;

        public NfcapiHostCeListener(IntPtr hInstance, NfcTargetType targetType)
            : base(hInstance, targetType)
        {
            mReader = new NfcapiReader(this);
        }

        public void Start(NfcUid uid, byte sak, UInt16 atqa)
        {
            NfcapiStatus status;
            uint eventMask = buildListenMask(mListenType);

            // The listen parameters must be written before registration, since their pointer is
            // passed to nfcRegisterListener; a previous registration is given up first.
            releaseListener();
            setupListenParam(uid, sak, atqa);

            try
            {
                // register listener //
                status = nfcRegisterListener(hReader,
                                                    hListenerContext,
                                                    1,
                                                    eventMask,
                                                    mListenParam,
                                                    out hListener);
            }
            catch (Exception e)
            {
                Debug.WriteLine("! nfcListenStart() Exception, hInstance="+hReader.ToInt64()+" "+e.ToString ());
                status = NfcapiStatus.Failed;
            }

            switch (status)
            {
                case NfcapiStatus.Success:
                    break;

                case NfcapiStatus.NotSupported:
                    throw new NotSupportedException("Given listener mask has unsupport entries");

                default:
                    validateStatus(status);
                    break;
            }
        }

        public void SendResponse(byte[] response)
        {
            mReader.TransmitPdu(response);
        }


        private void setupListenParam(NfcUid uid, byte sak, UInt16 atqa)
        {
            CEParam14443A param;
            int count;

            // The 256-byte block is allocated at each start and freed when the listener is
            // released.
            if (mListenParam == IntPtr.Zero)
            {
                mListenParam = System.Runtime.InteropServices.Marshal.AllocHGlobal(256);
                if (mListenParam == IntPtr.Zero)
                {
                    throw new NullReferenceException("Cannot alloc unmanged memory");
                }
            }
            param = new CEParam14443A();
            param.nfcID = new byte[10];
            // fieldMaskIndicator 7 sets bits 0, 1 and 2, so the native side uses all three of UID,
            // SAK and ATQA.
            param.length = 71;
            param.fieldMaskIndicator = 7;   // set bits 0 - 2 for UID, SAK, ATQA
            param.sak = sak;
            param.atqa = atqa;
            // A null UID gives an NFCID length of zero, which leaves the choice of UID to the
            // native side.
            if (uid == null)
            {
                param.nfcIDLength = 0;
            }
            else
            {
                param.nfcIDLength = uid.Length;
                // The copy writes uid.Length bytes into nfcID, so a UID longer than that array
                // throws IndexOutOfRangeException.
                for (count = 0; count < param.nfcIDLength; count++)
                {
                    param.nfcID[count] = uid[count];
                }
            }
            System.Runtime.InteropServices.Marshal.StructureToPtr(param, mListenParam, false);
        }

        internal void DispatchPdu(byte[] data)
        {
            // OnDispatchPdu is invoked without a null check, so a reader request that arrives with
            // no subscriber throws NullReferenceException, which the event callback catches.
            OnDispatchPdu(data);
        }
        #endregion
    }

}
