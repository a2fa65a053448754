using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Threading;

using NFC;
using NFC.Ce;

namespace NFC.Provider.Ixtanex
{
    public class NfcapiProvider : NfcNative, INfcProvider
    {
        public event NfcProviderHandler OnInitCompleted;
        public event NfcProviderHandler OnDoneCompleted;

        GCHandle hPin;
        IntPtr hInstance;
        String mInitParam;
        INfcEventHandler eventHandler;
        int mTransferOffset;
        NfcEventParam mEventParam;
        List<INfcListener> mActiveListener;
        int mMaxController;
        UInt32 mNfcapiSupportedListener;
        NfcTargetType[] mSupportedTargetTypes;

        #region embedded native dependencies 

        /// <summary>
        /// Hook for extracting an embedded native dependency to a file; currently does nothing.
        /// </summary>
        /// <param name="resourceName">the name of the resource</param>
        /// <param name="fileName">the filname of a temp file</param>
        private void extractResourceToFile(String resourceName, String fileName) 
        {
        }
        
        #endregion

        public NfcapiProvider()
        {
            extractResourceToFile("nfcapi", "nfcapi.dll");
            mEventParam = new NfcEventParam();
            // The delegate is stored in a field so that it stays alive as long as the native
            // library may call back through it.
            eventHandler = new INfcEventHandler(onNfcEvent);
            // The GCHandle keeps this provider reachable while native code holds the event
            // delegate; it must be freed in Dispose or the object is never collected.
            hPin = GCHandle.Alloc(this);
        }

        public void Dispose()
        {
            // The handle is freed before Done runs, so Dispose must be called at most once; a
            // second Free on the same handle throws.
            hPin.Free();
            if (hInstance != IntPtr.Zero)
            {
                Done();
            }
        }

        #region properties

        /// <summary>
        /// Gets the tranfer offset of the P2P/ISO-DEP protocol. On platforms where the
        /// tranfer offset is always zero it can be ignored.
        /// </summary>
        public int TransferOffset 
        {
            get { return mTransferOffset; }
        }
       
        #endregion

        #region INfcProvider Members

        /// <summary>
        /// initialize the reader library. The reader library will call us back
        /// through the OnInitCompleted event if init completed or init failed
        /// </summary>
        public void Init()
        {
            Init("");
        }
        public void Init(String param)
        {
            mInitParam = param;
            // The listener list is created here and not in the constructor, so creating or
            // searching listeners before Init throws NullReferenceException.
            mActiveListener = new List<INfcListener>();

            // Initialization runs on a pool thread, and callers must wait for OnInitCompleted
            // before creating listeners; until then hInstance is still zero.
            ThreadPool.QueueUserWorkItem(new WaitCallback(onInit));
        }

        private void onInit(object state)
        {
            NfcapiStatus status;
            NfcStatus result = NfcStatus.initFailed;

            try
            {
                // open nfc provider //
                status = nfcInitialize(mInitParam);
                // AlreadyInitialized is treated like Success, so a second provider in the same
                // process still gets its own instance handle.
                if ((status == NfcapiStatus.AlreadyInitialized) ||
                    (status == NfcapiStatus.Success))
                {
                    // create instance handle //
                    status = nfcCreate(IntPtr.Zero,                      
                                   eventHandler,
                                   out hInstance);
                    validateStatus(status);

                    // fetch supported option codes of reader instance //
                    enumCapabilties();
                    result = NfcStatus.success;
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine("! exception nfcCreate() call failed " + e.ToString());
            }

            // OnInitCompleted reports Success only when every step succeeded, else initFailed.
            if (OnInitCompleted != null)
            {
                OnInitCompleted(this, new NfcProviderEventArgs(result));
            }
        }

        public void Done()
        {
            NfcapiStatus status;

            if (hInstance != IntPtr.Zero)
            {
                status = nfcDestroy(hInstance);
                // The handle is cleared so later Dispose or validateReaderState calls see the
                // reader as closed and do not destroy it twice.
                hInstance = IntPtr.Zero;
            }
            // nfcDone is called even when no instance was created.
            status = nfcDone();
        }

        /// <summary>
        /// Creates a instance of a tag listener.
        /// Each tag listener can listen to multiple target types.
        /// </summary>
        /// <param name="targetType">target types to listen for</param>
        /// <returns></returns>
        public ITagListener CreateTagListener(NfcTargetType targetType)
        {
            validateReaderState();

            ITagListener listener = new NfcapiTagListener(hInstance, targetType);
            addListener(listener);
            return listener;
        }

        /// <summary>
        /// Creates a inctance of a NDEF listener
        /// </summary>
        /// <param name="listenType">target types to listen for</param>
        /// <returns></returns>
        public INdefListener CreateNdefListener(NfcTargetType listenType)
        {
            validateReaderState();
            
            INdefListener listener = new NfcapiNdefListener(hInstance, listenType);
            addListener(listener);
            return listener;
        }

        /// <summary>
        /// Creates a instance of a NFC-P2P / ISO18092 / ECMA340 listener.
        /// Currently da specific listen types supported.
        /// </summary>
        /// <param name="listenType">one or more of NfcP2PListenType</param>
        /// <returns>a listener instance on success</returns>
        public IP2PListener CreateP2PListener(NfcTargetType listenType)
        {
            validateReaderState();

            IP2PListener listener = new NfcapiP2PListener(hInstance, listenType);
            addListener(listener);
            return listener;
        }


        public IHostCeListener CreateHostCeListener(NfcTargetType listenType)
        {
            validateReaderState();
            
            IHostCeListener listener = new NfcapiHostCeListener(hInstance, listenType);
            addListener(listener);
            return listener;
        }

        /// <summary>
        /// Stops and cleanup the listener object
        /// </summary>
        /// <param name="listener"></param>
        public void FreeListener(INfcListener listener)
        {
            // The listener is removed before it is stopped so that native events arriving
            // meanwhile no longer find it.
            lock (mActiveListener) mActiveListener.Remove(listener);
            listener.Stop();
            listener.Dispose();
        }

        /// <summary>
        /// creates a direct P2P connection
        /// </summary>
        /// <returns>P2PConnection object</returns>
        public P2PConnection CreateConnection()
        {
            return new P2PConnection(this, hInstance);
        }


        public IMifareReader CreateMifareReader(ITagListener listener)
        {
            return new NfcapiMifareReader(listener);
        }

        public IJewelReader CreateJewelReader(ITagListener listener)
        {
            return new NfcapiJewelReader(listener);
        }

        public IFelicaReader CreateFelicaReader(ITagListener listener)
        {
            throw new NotSupportedException();
        }

        public IMifareULReader CreateUltraligthReader(ITagListener listener)
        {
            return new NfcapiUltralightReader(listener);
        }

        public IDesfireReader CreateDesfireReader(ITagListener listener)
        {
            return new NfcapiDesfireReader(listener);
        }

        public IIso14443Reader CreateIso14443Reader(ITagListener listener)
        {
            return new NfcapiIso14443Reader(listener);
        }

        public IIso14443BReader CreateIso144443BReader(ITagListener listener)
        {
            return new NfcapiIso14443BReader(listener);
        }

        public INdefReader CreateNdefReader(INdefListener listener)
        {
            return new NfcapiNdefReader(listener);
        }

        #endregion

        #region INfcProvider check supported functions

        /// <summary>
        /// target types derived from the capabilities reported by the reader
        /// </summary>
        public NfcTargetType[] TagTypesSupported
        {
            get { return mSupportedTargetTypes; }
        }

        /// <summary>
        /// Transactions not supported
        /// </summary>
        public bool TransactionSupported 
        {
            get { return false; }
        }
        /// <summary>
        /// P2P by default supported
        /// </summary>
        public bool P2PSupported 
        {
            get { return true; }
        }
        /// <summary>
        /// NDEF by default supported
        /// </summary>
        public bool NdefSupported 
        {
            get { return true; }
        }

        public bool TagPollTagSupported 
        {
            get { return true; }
        }

        public bool HostCeSupported
        {
            get { return true; }
        }

        public bool SecureCeSupported
        {
            get { return false; }
        }

        public String ConfigurationDialog()
        {
            return "";
        }

        #endregion

        #region private utilities

        private void addListener(INfcListener listener)
        {
            if (listener != null)
            {
                lock (mActiveListener) mActiveListener.Add(listener);
            }
        }

        /// <summary>
        /// Nfc event callback from Ixtanex NfcApi
        /// </summary>
        /// <param name="pvContext">my instance handle</param>
        /// <param name="evEvent">the event type</param>
        /// <param name="hAppListenerContext">a user supplied context pointer</param>
        /// <param name="param">data depending on event type</param>
        private void onNfcEvent(IntPtr pvContext,
                                        NfcapiEvent evEvent,
                                        IntPtr hAppListenerContext,
                                        IntPtr param)
        {
            Debug.WriteLine("# onNFCEvent #");
            try
            {
                // mEventParam is one shared object that is overwritten on every event, so its
                // values are valid only within this callback.
                mEventParam.Update(evEvent, param);
                switch (evEvent)
                {
                    case NfcapiEvent.TagDetected:
                        // The transfer offset is taken only from TagDetected events and then kept
                        // for the TransferOffset property and later dispatches.
                        mTransferOffset = mEventParam.TransferOffset;
                        onTagDetectedHandler(hAppListenerContext, 
                                            mEventParam.TagType, 
                                            mEventParam.Uid);
                        break;

                    case NfcapiEvent.TagRemoved:
                        onTagRemovedHandler(hAppListenerContext);
                        break;

                    case NfcapiEvent.ReaderRequest:
                        onReaderRequest(hAppListenerContext, mEventParam.CEData);
                        break;
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine("! internal exception in nfc event processing, " + e.ToString());
            }
        }

        /// <summary>
        /// Nfc event PROILE_TAG_DETECTED is asserted.
        /// pass event to the associated listener with notified context.
        /// </summary>
        /// <param name="hListenerContext">context of listener</param>
        /// <param name="tagType">type of detected tag</param>
        /// <param name="uid">unique id of the tag</param>
        protected virtual void onTagDetectedHandler(IntPtr hListenerContext, NfcapiTagType tagType, NfcUid uid)
        {
            NfcapiListener nfcapiListener = searchListener(hListenerContext);

            if (nfcapiListener != null)
            {
                nfcapiListener.dispatchTagIndication(tagType, uid, mTransferOffset);
            }
        }

        /// <summary>
        /// Nfc event PROFILE_TARGET_GONE is asserted.
        /// pass event to the associated listener with notified context.
        /// </summary>
        /// <param name="hListenerContext">context of listener</param>
        protected virtual void onTagRemovedHandler(IntPtr hListenerContext)
        {
            NfcapiListener nfcapiListener = searchListener(hListenerContext);

            if (nfcapiListener != null)
            {
                nfcapiListener.dispatchTagRemove();
            }
        }

        /// <summary>
        /// Nfc event HOSTCE_READER_REQUEST is asserted.
        /// pass event to the associated listener with notified context.
        /// </summary>
        /// <param name="hListenerContext">context of listener</param>
        /// <param name="data">pdu data of host ce target</param>
        protected virtual void onReaderRequest(IntPtr hListenerContext, byte[] data)
        {
            // The direct cast assumes that the context of a reader request belongs to a host CE
            // listener; any other listener type throws InvalidCastException, which the event
            // callback catches.
            NfcapiHostCeListener hostCeListener = (NfcapiHostCeListener)searchListener(hListenerContext);

            if (hostCeListener != null)
            {
                hostCeListener.DispatchPdu(data);
            }
        }

        /// <summary>
        /// nfcapi allows vendor specific capabilities coding
        /// we decode them into the supported target types
        /// </summary>
        private void enumCapabilties()
        {
            // The buffer is fixed at 256 bytes, and the same length is passed to the native call
            // so it cannot write past the allocation.
            IntPtr pvBuffer = Marshal.AllocHGlobal(256);
            if (pvBuffer == IntPtr.Zero)
            {
                throw new System.InsufficientMemoryException("not enough memory for unmanged access");
            }
            NfcapiStatus status = nfcGetCapabilities(hInstance, pvBuffer, 256);

            mMaxController = Marshal.ReadInt16(pvBuffer, 0);
            // The supported-listener mask is read as a 32-bit value at byte offset 2 of the
            // capabilities buffer, right after the 16-bit controller count at offset 0; the layout
            // is set by nfcGetCapabilities, so both offsets must match it.
            mNfcapiSupportedListener = (UInt32)Marshal.ReadInt32(pvBuffer, 2);

            // The buffer is freed only on the normal path; if nfcGetCapabilities throws, the
            // unmanaged memory is not released here. A failed call throws before its mask is decoded.
            Marshal.FreeHGlobal(pvBuffer);
            validateStatus(status);


            UInt32 supportedEntriesMask = 1;
            UInt32 supportCount = 0;
            for (UInt32 count = 0; count < 30; count++)
            {
                if ((mNfcapiSupportedListener & supportedEntriesMask) != 0)
                {
                    supportCount++;
                }
                supportedEntriesMask <<= 1;
            }
            // Four extra slots are reserved because bit 0 alone adds five entries (DESFire, MIFARE
            // 1K, 4K, UL and ISO 14443 A) while it is counted once. Example: a mask of 0x101
            // counts 2, plus 4 gives 6, which matches the 5 + 1 entries written below.
            supportCount += 4;
            mSupportedTargetTypes = new NfcTargetType[supportCount];

            // The count is reused as the write index, so every branch below must stay within the
            // size computed above or the array write throws IndexOutOfRangeException.
            supportCount = 0;
            if ((mNfcapiSupportedListener & (uint)NfcapiListenType.tag14443A_106) != 0)
            {
                /* ISO 14443 A */
                mSupportedTargetTypes[supportCount++] = NfcTargetType.Desfire;
                mSupportedTargetTypes[supportCount++] = NfcTargetType.MifareStd1k;
                mSupportedTargetTypes[supportCount++] = NfcTargetType.MifareStd4k;
                mSupportedTargetTypes[supportCount++] = NfcTargetType.MifareUL;
                mSupportedTargetTypes[supportCount++] = NfcTargetType.Iso14443A;
            }
            if ((mNfcapiSupportedListener & (uint)NfcapiListenType.tag14443B_106) != 0)
            {
                /* ISO 14443 B */
                mSupportedTargetTypes[supportCount++] = NfcTargetType.Iso14443B;
            }
            if ((mNfcapiSupportedListener & 256) != 0)
            {
                mSupportedTargetTypes[supportCount++] = NfcTargetType.Iso14443_3;
            }
            if ((mNfcapiSupportedListener & (uint)NfcapiListenType.tagJEWEL_106) != 0)
            {
                /* Jewel */
               mSupportedTargetTypes[supportCount++] = NfcTargetType.Jewel;
            }
            if ((mNfcapiSupportedListener & 1048576) != 0)
            {
                /* Felica */
                mSupportedTargetTypes[supportCount++] = NfcTargetType.Felica_212;
            }
            if ((mNfcapiSupportedListener & 2097152) != 0)
            {
                /* Felica */
                mSupportedTargetTypes[supportCount++] = NfcTargetType.Felica_424;
            }
            if ((mNfcapiSupportedListener & 8388608) != 0)
            {
                /* ISO 15693 */
                mSupportedTargetTypes[supportCount++] = NfcTargetType.Iso15693;
            }
            if ((mNfcapiSupportedListener & 4194304) != 0)
            {
                /* ISO 14443 */
                mSupportedTargetTypes[supportCount++] = NfcTargetType.Iso14443_4B;
            }
            if ((mNfcapiSupportedListener & (uint)NfcapiListenType.typeP2PInitiator) != 0)
            {
                /* ECMA 340 INITIATOR */
                mSupportedTargetTypes[supportCount++] = NfcTargetType.P2PInitiator;
            }
            if ((mNfcapiSupportedListener & (uint)NfcapiListenType.typeP2PTarget) != 0)
            {
                /* ECMA 340 TARGET*/
                mSupportedTargetTypes[supportCount++] = NfcTargetType.P2PTarget;
            }
        }

        /// <summary>
        /// Search (and return) the listener registered with the given context.
        /// </summary>
        /// <param name="hListenerContext"></param>
        /// <returns></returns>
        private NfcapiListener searchListener(IntPtr hListenerContext)
        {
            NfcapiListener nfcapiListener;
            // Native events come on their own thread while callers add and free listeners.
            lock (mActiveListener)
            foreach (INfcListener listener in mActiveListener)
            {
                // Every active listener must derive from NfcapiListener, or this cast throws.
                nfcapiListener = (NfcapiListener)listener;
                if (nfcapiListener.IsEqual(hListenerContext))
                {
                    return nfcapiListener;
                }
            }
            // ToInt32 throws OverflowException on 64-bit processes when the context value does not
            // fit in 32 bits.
            Debug.WriteLine("! No listener found for context " + hListenerContext.ToInt32().ToString());
            Debug.WriteLine("  " + mActiveListener.Count + " registered");
            return null;
        }

        protected void validateReaderState()
        {
            if (hInstance == IntPtr.Zero)
            {
                throw new InvalidOperationException("Reader not open"); 
            }
        }
        #endregion
    }

}
