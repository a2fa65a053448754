/*
 * Manages one peer-to-peer link over the native API. Connect or Listen registers onNfcEvent with
 * the native layer; the events it then receives drive mState and raise the public handler events.
 * Outgoing data is copied into pooled unmanaged nodes that wait in mTransmitQueue until
 * DataTransmitted events release them in order. Incoming data is copied into pooled managed nodes
 * kept in mReceiveQueue until DataResponse returns the oldest one to its pool and acknowledges it.
 * The queues are plain lists without locking, used by both the caller methods and the event
 * callback.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace NFC.Provider.Ixtanex
{
    public class P2PConnection : NfcNative
    {
        /* delegates as properties */
        public event NfcP2PConnectionHandler OnConnected;
        public event NfcP2PConnectionHandler OnDisconnected;
        public event NfcP2PConnectionHandler OnConnectFailed;
        public event NfcP2PConnectionHandler OnConnectProceeding;
        public event NfcP2PConnectionHandler OnHangupTerminated;
        public event NfcP2PConnectionHandler OnDataTransmitted;
        public event NfcP2PConnectionHandler OnDataIndication;

        public P2PConnection(NfcapiProvider reader, IntPtr hInstance)
        {
            mNfcReader = reader;
            this.hInstance = hInstance;
            // One delegate instance is kept in a field and passed to every connect and listen
            // request, so it stays reachable for as long as this object does.
            mEventHandler = new INfcEventHandler(this.onNfcEvent);
            // Nodes being sent, and the pool they return to; the two pools are separate because tx
            // nodes hold unmanaged memory and rx nodes managed arrays.
            mTransmitQueue = new List<DataNode>();
            mRxFreeQueue = new List<DataNode>();
            mTxFreeQueue = new List<DataNode>();
            mReceiveQueue = new List<DataNode>();
        }
        /*=======================================================================*/
        public void Connect(int windowsize, int maxFramelength, byte nsap, byte ssap, bool connectionLess)
        {
            // The parameters are stored so that Connect() without arguments can repeat the request
            // with the same settings.
            mWindowSize = windowsize;
            mMaxFrameLength = maxFramelength;
            mConnectionLess = connectionLess;
            mSSap = ssap;
            mNSap = nsap;
            // mListenActive tells whether the last setup call was Connect or Listen.
            mListenActive = false;
            Connect();
        }
        public void Connect()
        {
            NfcapiStatus status = NfcapiStatus.Failed;
            // Set before the request: its Connected event may arrive before the call returns.
            mState = P2PState.connectPending;
            try
            {
                // The handle written to hConnection is used by Disconnect, Transmit and
                // DataResponse; TransferOffset is also the prefix size of every transmit node.
                status = nfcP2PConnectRequest(
                    hInstance,
                    IntPtr.Zero,
                    mEventHandler,
                    mWindowSize,
                    mMaxFrameLength,
                    mNfcReader.TransferOffset,
                    mConnectionLess,
                    mSSap,
                    mNSap,
                    out hConnection);
            }
            catch (Exception e)
            {
                System.Diagnostics.Debug.WriteLine("! P2PConnection::Connect(), Exception, hInstance=" + hInstance.ToInt64() + " " + e.ToString());
                // The native call threw, so the state goes back to idle and handlers get
                // ConnectFailed with cause 12 instead of an exception.
                mState = P2PState.idle;
                onHandleConnectFailed(12);
                return;
            }
            // A failed status throws here, leaving the state pending.
            validateStatus(status);
            // The pending count is reset only after a successful connect request; Listen does not
            // reset it.
            mTransmitPendingCount = 0;
        }
        /*=======================================================================*/
        public void Listen(int windowsize, int maxFramelength, byte nsap, byte ssap)
        {
            mWindowSize = windowsize;
            mMaxFrameLength = maxFramelength;
            mSSap = ssap;
            mNSap = nsap;
            // Listen takes no connectionless flag; the value last stored by Connect stays in the
            // field and is not passed to the listen request.
            mListenActive = true;
            Listen();
        }
        public void Listen()
        {
            NfcapiStatus status = NfcapiStatus.Failed;
            // As in Connect, the pending state is set before the request is made.
            mState = P2PState.listenPending;
            try
            {
                status = nfcP2PListenRequest(
                    hInstance,
                    IntPtr.Zero,
                    mEventHandler,
                    mWindowSize,
                    mMaxFrameLength,
                    mNfcReader.TransferOffset,
                    mSSap,
                    mNSap,
                    out hConnection);
            }
            catch (Exception e)
            {
                System.Diagnostics.Debug.WriteLine("! P2PConnection::Connect(), Exception, hInstance=" + hInstance.ToInt64() + " " + e.ToString());
                // Unlike Connect, this path leaves mState pending when the native call throws.
                onHandleConnectFailed(12);
                return;
            }
            validateStatus(status);
        }
        /*=======================================================================*/
        public void Disconnect(int cause)
        {
            // The state becomes idle only when a later native event arrives, which may come before
            // the call returns; the cause argument is not used.
            mState = P2PState.disconnectPending;
            // Uses the handle from the last Connect or Listen; on failure validateStatus throws
            // and the state stays disconnectPending.
            NfcapiStatus status = nfcP2PDisconnectRequest(hConnection);
            validateStatus(status);
        }
        /*=======================================================================*/
        public void Transmit(byte[] data)
        {
            Transmit(data, 0, data.Length);
        }
        public void Transmit(byte[] data, int offset, int length)
        {
            NfcapiStatus status;
            // Data sent outside the connected state is dropped with only a debug message, and the
            // caller gets no exception.
            if (mState != P2PState.connected)
            {
                System.Diagnostics.Debug.WriteLine("! P2PConnection, transmit failed (not connected)");
                return;
            }
            // For example, with mMaxFrameLength 128 and a 200-byte array, offset 0 and length 128
            // pass, while offset 100 and length 128 fail because 228 > 200.
            if (offset + length > data.Length || length > mMaxFrameLength)
            {
                throw new IndexOutOfRangeException("Illegal length or offset");
            }
            // A new node is sized from the current mMaxFrameLength and TransferOffset; a pooled
            // node keeps the sizes it was created with.
            DataNode node = txAllocNode();
            // The payload lands after the prefix, while UmBuffer below points at the start of the
            // block, prefix included.
            node.Copy(data, offset, length);
            // The node is queued before the native request, so it is already in the queue if its
            // completion event comes during that call.
            mTransmitQueue.Add(node);
            status = nfcP2PDataRequest(hConnection, node.UmBuffer, length, mNfcReader.TransferOffset);
            // A failed request takes its node back to the free pool, so later completion events
            // are matched only to nodes that were sent.
            if (status != NfcapiStatus.Success)
            {
                mTransmitQueue.Remove(node);
                mTxFreeQueue.Add(node);
            }
            validateStatus(status);
            // Counted only after a successful request; each DataTransmitted event takes one off
            // again.
            mTransmitPendingCount++;
        }
        /*=======================================================================*/
        public void DataResponse()
        {
            // The oldest received node goes back to the rx pool, and its args object and array
            // will be reused, so handlers must not keep them past DataResponse.
            if (mReceiveQueue.Count > 0)
            {
                DataNode node = mReceiveQueue[0];
                mReceiveQueue.Remove(node);
                mRxFreeQueue.Add(node);
            }
            // The acknowledgement is sent even when the receive queue is empty, and its status is
            // not checked.
            nfcP2PDataResponse(hConnection);
        }
        /*=======================================================================*/
        /* property Tag                                                          */
        /*=======================================================================*/
        public object Tag
        {
            get
            {
                // A caller-owned value that this class stores but never reads.
                return mTag;
            }
            set
            {
                mTag = value;
            }
        }
        /*=======================================================================*/
        /* property State                                                        */
        /*=======================================================================*/
        public P2PState State
        {
            get
            {
                return mState;
            }
        }
        /*=======================================================================*/
        /* property ListenActive                                                 */
        /*=======================================================================*/
        public bool ListenActive
        {
            get
            {
                return mListenActive;
            }
        }
        /*=======================================================================*/
        /* property TransferSize                                                 */
        /*=======================================================================*/
        public int TransferSize
        {
            get
            {
                // The maximum frame length from Connect or Listen, which is the largest length
                // Transmit accepts.
                return mMaxFrameLength;
            }
        }
        /*=======================================================================*/
        /* property TransferPendingCount                                         */
        /*=======================================================================*/
        public int TransmitPendingCount
        {
            get
            {
                // Rises with each accepted Transmit and falls with each DataTransmitted event; a
                // hangup or disconnect does not reset it.
                return mTransmitPendingCount;
            }
        }
        /*=======================================================================*/
        /* property WindowSize                                                   */
        /*=======================================================================*/
        public int WindowSize
        {
            get
            {
                return mWindowSize;
            }
        }
        /*=======================================================================*/
        /* property SSap                                                         */
        /*=======================================================================*/
        public byte SSap
        {
            get
            {
                return mSSap;
            }
        }
        /*=======================================================================*/
        /* property NSap                                                         */
        /*=======================================================================*/
        public byte NSap
        {
            get
            {
                return mNSap;
            }
        }
        /*=======================================================================*/
        /* debug: Convert to string                                              */
        /*=======================================================================*/
        public override string ToString()
        {
            return "SSap=" + mSSap + " NSap=" + mNSap;
        }
        /*=======================================================================*/
        /* onNfcEvent                                                            */
        /*=======================================================================*/
        private void onNfcEvent(IntPtr pvContext, NfcapiEvent evEvent, IntPtr hAppListenerContext, IntPtr param)
        {
            // Every exception, including one thrown by a handler, is caught and only written to
            // debug output, so none propagates back into the native caller.
            try
            {
                switch (evEvent)
                {
                    /*=======*/
                    case NfcapiEvent.DataTransmitted:
                        {
                            // The count is lowered before the handler runs, so
                            // TransmitPendingCount read inside OnDataTransmitted already excludes
                            // this frame.
                            mTransmitPendingCount--;
                            onHandleDataTransmitted();
                        }
                        break;
                    /*=======*/
                    case NfcapiEvent.DataIndication:
                        {
                            // param points to a P2PDataParam holding the data pointer and its
                            // length; the bytes are copied into a managed node during this call.
                            P2PDataParam data = (P2PDataParam)System.Runtime.InteropServices.Marshal.PtrToStructure(param, typeof(P2PDataParam));
                            onHandleDataIndication(data.pvData, data.dataLength);
                        }
                        break;
                    /*=======*/
                    case NfcapiEvent.Connected:
                        {
                            // The state changes before handlers run, so a handler can call
                            // Transmit at once.
                            mState = P2PState.connected;
                            onHandleConnected();
                        }
                        break;
                    /*=======*/
                    case NfcapiEvent.ConnectFailed:
                        {
                            mState = P2PState.idle;
                            // param points to a 32-bit cause, which is passed to the handlers
                            // unchanged.
                            onHandleConnectFailed(System.Runtime.InteropServices.Marshal.ReadInt32(param));
                        }
                        break;
                    /*=======*/
                    case NfcapiEvent.ConnectProceeding:
                        // A proceeding event raises its handler but leaves the state as it was.
                        onHandleConnectProceeding();
                        break;
                    /*=======*/
                    case NfcapiEvent.Disconnected:
                        {
                            mState = P2PState.idle;
                            // As for a failed connect, param holds a 32-bit cause for the
                            // handlers.
                            onHandleDisconnected(System.Runtime.InteropServices.Marshal.ReadInt32(param));
                        }
                        break;
                    /*=======*/
                    case NfcapiEvent.HangupTerminated:
                        {
                            // A hangup carries no cause.
                            mState = P2PState.idle;
                            onHandleHangupTerminated();
                        }
                        break;
                    /*=======*/
                    default:
                        // Any other event is ignored.
                        break;
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Debug.WriteLine("!! Exception in P2PConnection.onNfcEvent !!");
                System.Diagnostics.Debug.WriteLine(e.ToString());
            }
        }    
        /*=======================================================================*/
        protected virtual void onHandleDataTransmitted()
        {
            DataNode node;
            // An event that arrives with an empty queue, for example after discardTransmitQueue,
            // is only logged.
            if (mTransmitQueue.Count > 0)
            {
                node = mTransmitQueue[0];
                // Completions are matched to nodes in FIFO order; the sent node returns to the tx
                // free pool once the handlers have run.
                mTransmitQueue.Remove(node);
                if (OnDataTransmitted != null)
                {
                    // Handlers get the node's args, whose Size is the transmitted length; Data is
                    // null, because unmanaged nodes use the parameterless args.
                    OnDataTransmitted(this, node.Args);
                }
                mTxFreeQueue.Add(node);
            }
            else
            {
                Debug.WriteLine("! onHandleDataTransmitted, no node in tx queue");
            }
        }
        
        /*=======================================================================*/
        protected virtual void onHandleDataIndication(IntPtr p, int length)
        {
            // With no OnDataIndication handler the data is dropped and no node is queued, so a
            // later DataResponse only sends the acknowledgement.
            if (OnDataIndication != null)
            {
                DataNode node = rxAllocNode();
                // length must fit the node's array, which is mMaxFrameLength bytes when the node
                // was created, or Marshal.Copy throws.
                node.Copy(p, length);
                mReceiveQueue.Add(node);
                // The args wrap the node's own array, so handlers read the received bytes from
                // Data, with Size giving the valid count.
                OnDataIndication(this, node.Args);
            }
        }
        /*=======================================================================*/
        protected virtual void onHandleConnected()
        {
            if (OnConnected != null)
            {
                // Connection handlers get args with cause 0 and no data.
                OnConnected(this, new NfcP2PEventArgs());
            }
        }
        /*=======================================================================*/
        protected virtual void onHandleConnectProceeding()
        {
            if (OnConnectProceeding != null)
            {
                OnConnectProceeding(this, new NfcP2PEventArgs());
            }
        }
        /*=======================================================================*/
        protected virtual void onHandleDisconnected(int cause)
        {   
            // Unsent nodes are disposed before the handlers run; they are not returned to the tx
            // pool, so later transmits allocate new nodes.
            discardTransmitQueue();
            if (OnDisconnected != null)
            {
                OnDisconnected(this, new NfcP2PEventArgs(cause));
            }
        }
        /*=======================================================================*/
        protected virtual void onHandleConnectFailed(int cause)
        {    
            if (OnConnectFailed != null)
            {
                OnConnectFailed(this, new NfcP2PEventArgs(cause));
            }
        }
        /*=======================================================================*/
        protected virtual void onHandleHangupTerminated()
        {    
            discardTransmitQueue();
            if (OnHangupTerminated != null)
            {
                OnHangupTerminated(this, new NfcP2PEventArgs());
            }
        }
        /*=======================================================================*/
        internal DataNode rxAllocNode()
        {
            DataNode node;
            if (mRxFreeQueue.Count == 0)
            {
                // Rx nodes are managed arrays of mMaxFrameLength bytes; the offset is stored but
                // no prefix is reserved for them.
                node = new DataNode(mMaxFrameLength, mNfcReader.TransferOffset, false);
            }
            else
            {
                // Reuse takes from the front of the pool, while DataResponse adds returned nodes
                // at the back.
                node = mRxFreeQueue[0];
                mRxFreeQueue.Remove(node);
            }
            return node;
        }
        /*=======================================================================*/
        internal DataNode txAllocNode()
        {
            DataNode node;
            if (mTxFreeQueue.Count == 0)
            {
                // Each new tx node allocates size plus prefix bytes of unmanaged memory, released
                // by Dispose, which this class calls in discardTransmitQueue.
                node = new DataNode(mMaxFrameLength, mNfcReader.TransferOffset, true);
            }
            else
            {
                node = mTxFreeQueue[0];
                mTxFreeQueue.Remove(node);
            }
            return node;
        }
        /*=======================================================================*/
        /* Discard all pending messages in transmit queue                        */
        /*=======================================================================*/
        protected void discardTransmitQueue()
        {
            // The count is taken once and each pass removes the head, so the loop runs that many
            // times; a failure on one node is swallowed and the loop goes on to the next.
            int p = mTransmitQueue.Count;
            while (p-- > 0)
            {
                try
                {
                    DataNode node = mTransmitQueue[0];
                    mTransmitQueue.Remove(node);
                    node.Dispose();
                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// Set to a pending value by the request methods, and to connected or idle by native events
        /// and the connect exception path.
        /// </summary>
        private P2PState mState;
        private NfcapiProvider mNfcReader;
        /// <summary>
        /// The handle from the last connect or listen request.
        /// </summary>
        private IntPtr hConnection;
        /// <summary>
        /// Instance handle passed to every connect and listen request.
        /// </summary>
        private IntPtr hInstance;
        private INfcEventHandler mEventHandler;
        private object mTag;
        private int mWindowSize;
        private int mMaxFrameLength;
        private byte mNSap;
        private byte mSSap;
        private bool mConnectionLess;
        private bool mListenActive;
        /// <summary>
        /// Requests accepted by the native layer whose DataTransmitted event has not yet arrived.
        /// </summary>
        private int mTransmitPendingCount;
        private List<DataNode> mTransmitQueue;
        private List<DataNode> mReceiveQueue;
        private List<DataNode> mRxFreeQueue;
        private List<DataNode> mTxFreeQueue;
    }
}
