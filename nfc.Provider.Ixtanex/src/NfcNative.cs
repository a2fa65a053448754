using System;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.InteropServices;

namespace NFC.Provider.Ixtanex
{
    /// <summary>
    /// Holds the P/Invoke declarations for nfcapi.dll, the matching enums and structures, and the
    /// status-to-exception mapping. The native entry points are protected, so only this class and
    /// types derived from it can call them.
    /// </summary>
    public class NfcNative
    {
        #region Constants & Structures
        /// <summary>
        /// Passed to native code as a callback. The delegate instance must stay referenced for as
        /// long as the native side may call it, or the garbage collector can reclaim it while
        /// native code still holds the function pointer.
        /// </summary>
        public delegate void INfcEventHandler(IntPtr pvContext, NfcapiEvent evEvent, IntPtr hAppListenerContext, IntPtr param);

        /// <summary>
        /// Values match the native status codes. There is no member for 7, so a native 7 becomes an
        /// unnamed value and reaches the default branch of validateStatus.
        /// </summary>
        public enum NfcapiStatus : int
        {
            /// <summary>
            /// Command executed successfully.
            /// This status indicates that the command was processed without any technical problem. 
            /// </summary>
            Success = 0,
            /// <summary>
            /// Unspecified Error.
            /// This status indicates a controller communication problem or a problem within the NFC API interface.
            /// In this case, we recommend de-initializing and reinitializing the NFC API.
            /// </summary>
            Failed = 1,
            /// <summary>
            /// Low Layer Not Found.
            /// This status indicates that the specified low level components cannot be found.
            /// Check the reader installation and the specified paths within the callback function.
            /// </summary>
            LowLayerNotFound = 2,
            /// <summary>
            /// NFC-API already initialized. Further initialization is not required.
            /// </summary>
            AlreadyInitialized = 3,
            /// <summary>
            /// Low Layer Reinit failed.
            /// </summary>
            LayerInitFailed = 4,
            /// <summary>
            /// Invalid Handle. This status indicates a malformed or missing handle.
            /// </summary>
            InvalidHandle = 5,
            /// <summary>
            /// Invalid parameter. This status indicates a malformed or missing parameter.
            /// </summary>
            InvalidParameter = 6,
            /// <summary>
            /// Authentication failed.
            /// This status indicates a wrong authentication or an undefined authentication state.
            /// The authentication state will be cleared. Further authentication has to be executed to
            /// access the tag.
            /// </summary>
            AuthenticationFailed = 8,
            /// <summary>
            /// Communication to the controller or tag failed.
            /// This status indicates a low level communication problem.
            /// Verify that the controller is still available.
            /// </summary>
            LowerLayerCommunicationFailed = 9,
            /// <summary>
            /// This status indicates that the function is supported by the NFC-API but not by the current
            /// combination of controller, configuration and tag.
            /// </summary>
            NotSupported = 10,
            /// <summary>
            /// This status indicates that the current call was not allowed in the current context.
            /// <para>
            /// For example, some calls are not allowed while being P2P connected. Or if the requested controller
            /// function requires a tag connect first.
            /// </para>
            /// </summary>
            InvalidState = 11,
            /// <summary>
            /// This status indicates that not enough memory left to execute the function.
            /// </summary>
            NotEnoughMemory = 12
        }

        /// <summary>
        /// The gaps in the numbering (3, 4 and 13 to 19) come from the native values. Only the
        /// members handled in NfcEventParam.Update have their parameter data copied.
        /// </summary>
        public enum NfcapiEvent : int
        {
            /// <summary>
            /// No Event.
            /// </summary>
            None = 0,

            /// <summary>
            /// Tag detect event.
            /// <para>This event is used for tag detect indication.</para>
            /// The param points to the nfcTagIndication structure.
            /// </summary>
            TagDetected = 1,

            /// <summary>
            /// Tag remove event.
            /// <para>
            /// This event is used for tag remove indication.
            /// The param is unused.
            /// This is not supported by NFC-API V2. Tag Remove notification shall be implemented in
            /// NFC-API level.
            /// </para>
            /// </summary>
            TagRemoved = 2,

            /// <summary>
            /// Connected event. This event is used when the connection is successfully established.
            /// The param points to a status value and the target NFC Device information in the case of P2P.
            /// </summary>
            Connected = 5,

            /// <summary>
            /// Connect proceeding. This event is used to notify that tag is in the middle of connect process.
            /// The param points to a status value. The wszNewTagPath shall be set here of the disconnect
            /// caused by this event is a part of the target selection.
            /// The wszNewTagPath is valid until tag remove or any APIs are called.
            /// </summary>
            ConnectProceeding = 6,

            /// <summary>
            /// Connection failed. This event is used when the connection is failed
            /// due to that the tag disconnects itself just after the connect request.
            /// The param points to a status value. The wszNewTagPath shall be set here of the disconnect
            /// caused by this event is a part of the target selection.
            /// The wszNewTagPath is valid until tag remove or any APIs are called.
            /// </summary>
            ConnectFailed = 7,

            /// <summary>
            /// Disconnected event. This event is used when the tag hang up the connection without errors.
            /// The param points to a status value. The wszNewTagPath shall be set here of the disconnect
            /// caused by this event is a part of the target selection.
            /// The wszNewTagPath is valid until tag remove or any APIs are called.
            /// </summary>
            Disconnected = 8,

            /// <summary>
            /// Hangup Terminated event.
            /// The param points to a status value.
            /// </summary>
            HangupTerminated = 9,

            /// <summary>
            /// Data transmitted. This is used for NDEF write completion indication and also P2P data transmit completion indication.
            /// The param points to a status value.
            /// </summary>
            DataTransmitted = 10,

            /// <summary>
            /// Data indication. This is used for NDEF read completion indication and also P2P data indication.
            /// The caller must check the wCause for the cause, data length and data.
            /// The param points to a local copy of the data indication structure.
            /// </summary>
            DataIndication = 11,

            /// <summary>
            /// Reader requested transaction, only when in CE mode.
            /// Param points to nfcCEDataIndicaton structure. Answer with nfcCETransmitPdu or nfcCEDeny.
            /// </summary>
            ReaderRequest = 12,


            /// <summary>
            /// Provides the message sent from the F complex. This is mainly used with simulator
            /// environment. This is also used for f-celisten provider.
            /// param points to a local copy of the message.
            /// </summary>
            NfaceMessage = 20,

            /// <summary>
            /// Event to trace debug messages.
            /// </summary>
            EmuTrace = 21,

            /// <summary>
            /// Indicates that NFC Tag content has been changed.
            ///The param is unused.
            /// </summary>
            EmuTagContentsChanged = 22,

            /// <summary>
            /// This event is sent whenever NFC Tag initialization or formatting request is completed.
            /// The param points to local copy of the error variable.
            /// </summary>
            FormatCompleted = 23
        }

        /// <summary>
        /// This is a bit mask, so members can be combined with |. typeCancel is 0 and acts as the
        /// empty mask.
        /// </summary>
        [Flags]
        public enum NfcapiListenType : uint
        {
            typeCancel = 0x00000000,

            tag14443A_106 = 0x00000001,
            tag14443B_106 = 0x00000002,
            tagFelica_212 = 0x00000100,
            tagFelica_424 = 0x00000200,
            tagJEWEL_106 = 0x00000400,
            typeP2PInitiator = 0x00001000,
            typeP2PTarget = 0x00002000,

            typeNDEF = 0x00008000,
            /// <summary>
            /// Has the same value as typeP2PInitiator, 0x1000, so the two names cannot be told
            /// apart at run time, and ToString may report either one.
            /// </summary>
            typeRFID = 0x00001000,

            /// <summary>
            /// Has the same value as typeP2PTarget, 0x2000, with the same effect on comparisons and
            /// ToString.
            /// </summary>
            typeISO1443 = 0x00002000,

            cardEmulationWiredSE = 0x00010000,
            cardEmulationWiredCE = 0x00020000,
            cardEmulationSecureCE = 0x00040000,

            cardEmulationHost14443A = 0x00100000,
            cardEmulationHost14443B = 0x00200000,
            cardEmulationHostFelica = 0x00400000,
            cardEmulationHost14443B2 = 0x00800000,

            noPollForTagRemoval = 0x40000000
        }

        /// <summary>
        /// The values must match the native tag type bits. Ndef is the top bit, which is why the
        /// enum is based on uint.
        /// </summary>
        [Flags]
        public enum NfcapiTagType : uint
        {
            Iso14443B = 0x00000002,
            MifareStd1k = 0x00000010,
            MifareStd4k = 0x00000020,
            MifareUL = 0x00000040,
            Desfire = 0x00000080,
            Iso14443A = 0x00000100,
            Felica = 0x00000200,
            Jewel = 0x00000400,

            CeWiredSE = 0x00010000,
            CeSecureCE = 0x00020000,
            CeHost14443A = 0x00100000,
            CeHost14443B = 0x00200000,
            CeHostFelica = 0x00400000,
            CeHost14443B2 = 0x00800000,

            Ndef = 0x80000000
        }

        /// <summary>
        /// The first six flags describe 14443A listen fields and the last four describe 14443B
        /// fields. They reuse the same bits, so a mask is only meaningful together with the
        /// structure it belongs to.
        /// </summary>
        [Flags]
        public enum ListenParamFlags : ushort
        {
            NFC_ID_VALID = (1 << 0),
            NFC_SAK_VALID = (1 << 1),
            NFC_ATQA_VALID = (1 << 2),
            NFC_HBYTES_VALID = (1 << 3),
            NFC_DATARATE_VALID = (1 << 4),
            NFC_CLT_VALID = (1 << 5),
            /// <summary>
            /// Same bit as NFC_ID_VALID. The name only distinguishes it in source code.
            /// </summary>
            NFC_PUPI_VALID = (1 << 0),
            NFC_AFI_VALID = (1 << 1),
            NFC_ATQB_VALID = (1 << 2),
            NFC_HLR_VALID = (1 << 3)
        }

        #endregion

        #region C# -> Native API
        /// <summary>
        /// CharSet.Unicode makes the string marshal as a UTF-16 wide string, matching a
        /// wide-character native parameter.
        /// </summary>
        [DllImport("nfcapi.dll", CharSet = CharSet.Unicode)]
        protected static extern NfcapiStatus nfcInitialize(string param);

        [DllImport("nfcapi.dll", CharSet = CharSet.Auto)]
        protected static extern NfcapiStatus nfcDone();

        [DllImport("nfcapi.dll", CharSet = CharSet.Auto)]
        protected static extern NfcapiStatus nfcGetCapabilities(IntPtr hNfc, IntPtr caps, ushort size);

        [DllImport("nfcapi.dll", CharSet = CharSet.Auto)]
        protected static extern NfcapiStatus nfcCreate(IntPtr pvContext, INfcEventHandler cb, out IntPtr phNfc);

        [DllImport("nfcapi.dll", CharSet = CharSet.Auto)]
        protected static extern NfcapiStatus nfcDestroy(IntPtr hNfc);

        [DllImport("nfcapi.dll", CharSet = CharSet.Auto)]
        protected static extern NfcapiStatus nfcRegisterListener(IntPtr hNfc, IntPtr hListenerContext, ushort wController, UInt32 listenMask, IntPtr param, out IntPtr phListen); // IntPtr == ListenParameter

        [DllImport("nfcapi.dll", CharSet = CharSet.Auto)]
        protected static extern NfcapiStatus nfcUnregisterListener(IntPtr hListener);

        [DllImport("nfcapi.dll", CharSet = CharSet.Auto)]
        protected static extern NfcapiStatus nfcCheckTag(IntPtr hListener);

        [DllImport("nfcapi.dll", CharSet = CharSet.Auto)]
        protected static extern NfcapiStatus nfcConnectTag(IntPtr hListener, ushort wShareMode);

        [DllImport("nfcapi.dll", CharSet = CharSet.Auto)]
        protected static extern NfcapiStatus nfcDisconnectTag(IntPtr hListener);

        [DllImport("nfcapi.dll", CharSet = CharSet.Auto)]
        protected static extern NfcapiStatus nfcWriteNdefMessage(IntPtr hListener, IntPtr data, ushort length);

        [DllImport("nfcapi.dll", CharSet = CharSet.Auto)]
        protected static extern NfcapiStatus nfcReadNdefMessage(IntPtr hListener, IntPtr data, out ushort length);

        [DllImport("nfcapi.dll", CharSet = CharSet.Auto)]
        protected static extern NfcapiStatus nfcExchangePdu(IntPtr hListener, IntPtr pInput, ushort wInputLength, IntPtr pOutput, out ushort pLength);

        [DllImport("nfcapi.dll", CharSet = CharSet.Auto)]
        protected static extern NfcapiStatus nfcTransmitPdu(IntPtr hListener, IntPtr pInput, ushort wInputLength);

        [DllImport("nfcapi.dll", CharSet = CharSet.Auto)]
        protected static extern NfcapiStatus nfcMifareAuthenticateA(IntPtr hNfc, Int32 sectorNumber, IntPtr pvKey);

        [DllImport("nfcapi.dll", CharSet = CharSet.Auto)]
        protected static extern NfcapiStatus nfcMifareAuthenticateB(IntPtr hNfc, Int32 sectorNumber, IntPtr pvKey);

        [DllImport("nfcapi.dll", CharSet = CharSet.Auto)]
        protected static extern NfcapiStatus nfcMifareWrite(IntPtr hListner, ushort wBlockIndex, IntPtr pData);

        [DllImport("nfcapi.dll", CharSet = CharSet.Auto)]
        protected static extern NfcapiStatus nfcMifareRead(IntPtr hListner, ushort wBlockIndex, IntPtr pData);

        [DllImport("nfcapi.dll", CharSet = CharSet.Auto)]
        protected static extern NfcapiStatus nfcUltralightRead(IntPtr hListner, ushort wStartAddress, IntPtr pData, ushort length);

        [DllImport("nfcapi.dll", CharSet = CharSet.Auto)]
        protected static extern NfcapiStatus nfcUltralightWrite(IntPtr hListner, ushort wStartAddress, IntPtr pData, ushort length);

        [DllImport("nfcapi.dll", CharSet = CharSet.Auto)]
        protected static extern NfcapiStatus nfcJewelReadAll(IntPtr hListner, IntPtr pBuffer, out ushort length);

        [DllImport("nfcapi.dll", CharSet = CharSet.Auto)]
        protected static extern NfcapiStatus nfcJewelRead(IntPtr hListner, ushort wOffset, IntPtr pBuffer, out ushort length);

        [DllImport("nfcapi.dll", CharSet = CharSet.Auto)]
        protected static extern NfcapiStatus nfcJewelWriteE(IntPtr hListner, ushort wOffset, IntPtr pData, ushort length);

        [DllImport("nfcapi.dll", CharSet = CharSet.Auto)]
        protected static extern NfcapiStatus nfcJewelWriteNE(IntPtr hListner, ushort wOffset, IntPtr pData, ushort length);

        [DllImport("nfcapi.dll", CharSet = CharSet.Auto)]
        protected static extern NfcapiStatus nfcP2PConnectRequest(IntPtr hNfc, IntPtr pvContext, INfcEventHandler cb, Int32 windowsize, Int32 maxFramelength,
                                                                  Int32 offset, bool connectionLess, byte ssap, byte dsapp, out IntPtr phConnection);

        [DllImport("nfcapi.dll", CharSet = CharSet.Auto)]
        protected static extern NfcapiStatus nfcP2PListenRequest(IntPtr hNfc, IntPtr pvContext, INfcEventHandler cb, Int32 windowsize, Int32 maxFramelength,
                                                                  Int32 offset, byte ssap, byte dsap, out IntPtr phConnection);

        [DllImport("nfcapi.dll", CharSet = CharSet.Auto)]
        protected static extern NfcapiStatus nfcP2PDataRequest(IntPtr hNfc, IntPtr data, Int32 length, Int32 offset);

        [DllImport("nfcapi.dll", CharSet = CharSet.Auto)]
        protected static extern NfcapiStatus nfcP2PDisconnectRequest(IntPtr hConnection);

        [DllImport("nfcapi.dll", CharSet = CharSet.Auto)]
        protected static extern NfcapiStatus nfcP2PDataResponse(IntPtr hConnection);
        #endregion



        #region CardEmulation
        [DllImport("nfcapi.dll", CharSet = CharSet.Auto)]
        protected static extern NfcapiStatus nfcCardEmulationCreateCard(uint cardTypeMask, uint ndefType, IntPtr uid, Int32 uidLength, Int32 cardSize, out IntPtr phCard);
        [DllImport("nfcapi.dll", CharSet = CharSet.Auto)]
        protected static extern NfcapiStatus nfcCardEmulationCloseCard(IntPtr hCard);
        [DllImport("nfcapi.dll", CharSet = CharSet.Auto)]
        protected static extern NfcapiStatus nfcCardEmulationStart(uint cardTypeMask, IntPtr hCard, IntPtr pvContext, INfcEventHandler cb, out IntPtr phEmu);
        [DllImport("nfcapi.dll", CharSet = CharSet.Auto)]
        protected static extern NfcapiStatus nfcCardEmulationChangeCard(IntPtr hEmu, IntPtr hCard);
        [DllImport("nfcapi.dll", CharSet = CharSet.Auto)]
        protected static extern NfcapiStatus nfcCardEmulationStop(IntPtr hEmu);

        /// <summary>
        /// Unicode, so the file name is passed as a UTF-16 wide string.
        /// </summary>
        [DllImport("nfcapi.dll", CharSet = CharSet.Unicode)]
        protected static extern NfcapiStatus nfcCardEmulationOpenCardFile(string pszFileName, out IntPtr phCard);

        [DllImport("nfcapi.dll", CharSet = CharSet.Unicode)]
        protected static extern NfcapiStatus nfcCardEmulationSaveCardFile(string pszFileName, IntPtr hCard);
        #endregion

        #region structures

        /// <summary>
        /// Pack = 1 removes all padding. The field order and sizes must match the native layout
        /// byte for byte, so fields cannot be reordered or resized.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct P2PDataParam
        {
            internal IntPtr pvData;

            public ushort dataLength;

            public ushort hData;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct P2PConnectParam
        {
            internal ushort windowSize;
            internal ushort blockSize;
        }

        /// <summary>
        /// Byte layout: tagType at 0 to 3, uid at 4 to 19, uidLength at 20 and 21, transferOffset
        /// at 22 and 23, for 24 bytes in total. NfcEventParam reads a TagDetected event using
        /// exactly these offsets.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal unsafe struct TagIndicationParam
        {
            public UInt32 tagType;

            public fixed byte uid[16];

            public ushort uidLength;

            public ushort transferOffset;
        }


        /// <summary>
        /// Models a native union. Every member starts at offset 0, so only the member that fits the
        /// current event is meaningful. The members are structures without references, which alone
        /// may overlap.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Pack = 1)]
        internal class NFCEventParam
        {
            [FieldOffset(0)]
            public UInt32 cause;

            [FieldOffset(0)]
            public TagIndicationParam tagIndication;

            [FieldOffset(0)]
            public P2PDataParam p2pData;

            [FieldOffset(0)]
            public P2PConnectParam p2pConnect;
        }


        /// <summary>
        /// Packed, so dwListenSupportedMask begins at byte 2 with no padding. The caps size passed
        /// to nfcGetCapabilities must match this 6-byte layout.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class NfcCapabilties
        {
            public ushort controllerCount;
            public UInt32 dwListenSupportedMask;
        }


        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal class CEParam14443B
        {
            internal ushort length;
            internal ushort fieldMaskIndicator;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
            internal byte[] pupi;
            internal byte applicationFamily;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public byte[] atqBAdditionalData;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            internal byte[] higherLayerResponse;
            internal byte higherLayerResponseLength;
            internal byte dataRatePcd2Picc;
            internal byte dataRatePicc2Pcd;
            internal byte dataRateDirectionSupport;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal class CEParam14443A
        {
            internal ushort length;
            internal ushort fieldMaskIndicator;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
            internal byte[] nfcID; 
            internal byte nfcIDLength;
            internal byte sak;
            internal ushort atqa;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 48)]
            internal byte[] historicalBytes;
            internal byte historicalBytesLength;
            internal byte dataRatePcd2Picc;
            internal byte dataRatePicc2Pcd;
            internal byte dataRateDirectionSupport;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class CEParamFelica
        {
            public ushort length;
            public ushort fieldMaskIndicator;
            private byte clfSpeed;
            private byte cltSupport;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class IP1Param
        {
            public ushort length;
            public ushort fieldMaskIndicator;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
            public byte[] nfcID;
            public byte nfcIDLength;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 48)]
            public byte[] generalBytes;
            public byte generalBytesLength;
        }

        #endregion

        #region NFC event wrapping

        /// <summary>
        /// Keeps a managed copy of the native event parameter. The getters then read from that copy
        /// after the callback has returned, instead of reading through the native pointer.
        /// </summary>
        public class NfcEventParam
        {
            byte[] streamBuffer = null;
            NFC.Provider.Ixtanex.NfcNative.NfcapiEvent mEvent = NFC.Provider.Ixtanex.NfcNative.NfcapiEvent.None;

            public NfcEventParam()
            {
                // Every copy in Update is much smaller than 256 bytes. The largest is 24 bytes,
                // for TagDetected.
                this.streamBuffer = new byte[256];
                mEvent = NfcapiEvent.None;
            }

            /// <summary>
            /// Must be called with the event and param received by the callback, before any getter
            /// is used. The getters check the event type that is stored here.
            /// </summary>
            public void Update(NfcapiEvent ev, IntPtr param)
            {
                Int32 size = 0;
                // Marshal.SizeOf of an IntPtr value is the size of a pointer, not the size of the
                // data it points to. This is 4 in a 32-bit process and 8 in a 64-bit one, so
                // several of the sizes below depend on the process bitness.
                Int32 len = Marshal.SizeOf(param);

                // Stored before the switch. For an event without a case, the event type is updated
                // but the buffer keeps the bytes from the previous event.
                mEvent = ev;
                switch (mEvent)
                {
                    case NfcapiEvent.TagDetected:
                        // Exactly the size of TagIndicationParam: 4 + 16 + 2 + 2 = 24.
                        size = 24;
                        break;
                    case NfcapiEvent.Connected:
                        // Adds up to 10 bytes in a 32-bit process and 14 bytes in a 64-bit one.
                        size = len + 6;
                        break;
                    case NfcapiEvent.ConnectProceeding:
                        size = len;
                        break;
                    case NfcapiEvent.ConnectFailed:
                        size = len + 4;
                        break;
                    case NfcapiEvent.Disconnected:
                        size = len + 4;
                        break;
                    case NfcapiEvent.HangupTerminated:
                        size = len + 4;
                        break;
                    case NfcapiEvent.DataTransmitted:
                        size = len;
                        break;
                    case NfcapiEvent.DataIndication:
                        // Adds up to 12 bytes in a 32-bit process and 20 bytes in a 64-bit one.
                        // This covers the data pointer read by CEData and the length word at
                        // offset 4.
                        size = 4 + len * 2;
                        break;
                    case NfcapiEvent.ReaderRequest:
                        size = len + 2;
                        break;
                    default:
                        // Events outside the list, such as TagRemoved or FormatCompleted, copy
                        // nothing. Their param is therefore never dereferenced.
                        return;
                };

                if (size != 0)
                    Marshal.Copy(param, this.streamBuffer, 0, size);
            }

            /// <summary>
            /// Only valid after a TagDetected event. Any other stored event makes the getter throw.
            /// </summary>
            public NFC.Provider.Ixtanex.NfcNative.NfcapiTagType TagType
            {
                get
                {
                    if (this.mEvent != NfcapiEvent.TagDetected)
                        throw new NFC.NfcIllegalArgumentException();

                    // Reads the first four bytes as a little-endian value. For example, bytes 40
                    // 00 00 00 give 0x40, which is MifareUL.
                    return (NFC.Provider.Ixtanex.NfcNative.NfcapiTagType) (UInt32) this.readDWord(0);
                }
            }

            public NFC.NfcUid Uid
            {
                get
                {
                    if (this.mEvent != NfcapiEvent.TagDetected)
                        throw new NFC.NfcIllegalArgumentException();

                    // The length word sits at offset 20. The UID bytes begin at offset 4, and the
                    // fixed array holds 16 bytes.
                    UInt16 len = this.readWord(20);
                    byte[] result = new byte[len];

                    // If the stored length is greater than 16, the loop reads past the uid field
                    // into the length bytes. If it is greater than 252, the loop runs past the end
                    // of the buffer.
                    for (int i = 0; i < len; i++)
                        result[i] = this.readByte(4 + i);

                    return new NFC.NfcUid(result);
                }
            }

            public int TransferOffset
            {
                get
                {
                    if (this.mEvent != NfcapiEvent.TagDetected)
                        throw new NFC.NfcIllegalArgumentException();

                    return this.readWord(22);
                }
            }

            /// <summary>
            /// Has no event check. The value is whatever the buffer holds right after the data
            /// pointer, which may be left over from an earlier event.
            /// </summary>
            public int CEDataLength
            {
                get
                {
                    return this.readWord(IntPtr.Size);  // only works for non-connection events since the event param union is different
                }
            }

            public byte[] CEData
            {
                get
                {
                    // Treats the first pointer-sized bytes as the address of the data, then copies
                    // CEDataLength bytes from that address. With a length of 0, it returns an
                    // empty array.
                    IntPtr dataPtr = new IntPtr(IntPtr.Size == 8 ? BitConverter.ToInt64(this.streamBuffer, 0) : this.readDWord(0));
                    int length = this.CEDataLength;

                    byte[] result = new byte[this.CEDataLength];
                    Marshal.Copy(dataPtr, result, 0, length);

                    return result;
                }
            }

            private byte readByte(int index)
            {
                return this.streamBuffer[index];
            }

            /// <summary>
            /// Little-endian. For example, the bytes 0x34 then 0x12 give 0x1234.
            /// </summary>
            private ushort readWord(int index)
            {
                ushort result = this.streamBuffer[index];
                ushort temp = this.streamBuffer[index + 1];
                temp <<= 8;
                result |= temp;

                return result;
            }

            /// <summary>
            /// Combines two little-endian words, with the word at index + 2 as the high half. For
            /// example, bytes 01 00 00 80 give the result 0x80000001 as a negative int. The cast to
            /// UInt32 in TagType restores the unsigned value.
            /// </summary>
            private int readDWord(int index)
            {
                Int32 result = this.readWord(index);
                Int32 temp = this.readWord(index + 2);
                return temp << 16 | result;
            }
        }

        #endregion

        /// <summary>
        /// Returns only on Success. Every other status becomes an exception, so callers can treat a
        /// normal return as success.
        /// </summary>
        protected void validateStatus(NfcapiStatus status)
        {
            switch (status)
            {
                case NfcapiStatus.Success:
                    return;
                // InvalidState means the call is not allowed in the current context, for example
                // before a tag connect.
                case NfcapiStatus.InvalidState:
                    throw new InvalidOperationException("NFCAPI call, invalid state");
                case NfcapiStatus.InvalidParameter:
                    throw new ArgumentException("NFCAPI call, invalid call parameter");
                case NfcapiStatus.InvalidHandle:
                    // InvalidHandle and InvalidParameter both raise ArgumentException and differ
                    // only in the message text.
                    throw new ArgumentException("NFCAPI call, input handle was invalid");
                case NfcapiStatus.NotSupported:
                    throw new NotSupportedException("NFCAPI call, not supported");
                case NfcapiStatus.NotEnoughMemory:
                    throw new System.OutOfMemoryException("NFCAPI call, not enough memory");
                default:
                    // Failed, LowLayerNotFound, AlreadyInitialized, LayerInitFailed,
                    // AuthenticationFailed, LowerLayerCommunicationFailed and undefined codes all
                    // end up here. AlreadyInitialized therefore also throws.
                    throw new Exception("NFCAPI call failed + " + status.ToString());                    
            }
        }

    }
}
