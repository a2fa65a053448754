// Stand-in for ModWinsCard, the card reader maker's PC/SC (winscard.dll) declarations, with only the
// members MifareClassic1K4K calls. There is no reader here: it simulates one contactless reader and the
// Mifare Classic 1K card lying on it. The card is the file named by $MODWINSCARD_CARD, read again on
// each call: no file, no card. One line a block, "<block> <16 bytes in hex>" (missing bytes are 00);
// a block not given holds zeros, a sector trailer not given holds key A FFFFFFFFFFFF, access bits
// FF078069 and key B FFFFFFFFFFFF (access bits are not enforced). A block written is written back
// to the file. The reader's key slots 0 and 1 start with FFFFFFFFFFFF and keep what is loaded.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;

namespace Mifare_NFC_Controller
{
    public static unsafe class ModWinsCard
    {
        public const int SCARD_S_SUCCESS = 0;
        public const int SCARD_SCOPE_USER = 0;
        public const int SCARD_SHARE_SHARED = 2;
        public const int SCARD_PROTOCOL_T1 = 2;
        public const int SCARD_UNPOWER_CARD = 2;
        public const uint SCARD_W_REMOVED_CARD = 0x80100069;
        const int SCARD_E_INVALID_HANDLE = unchecked((int)0x80100003);
        const int SCARD_E_UNKNOWN_READER = unchecked((int)0x80100009);
        const int SCARD_E_PROTO_MISMATCH = unchecked((int)0x8010000F);
        const int SCARD_E_INSUFFICIENT_BUFFER = unchecked((int)0x80100008);

        public struct SCARD_IO_REQUEST
        {
            public int dwProtocol;
            public int cbPciLength;
        }

        const string Reader = "ModWinsCard stand-in reader 0";
        static readonly byte[] Atr = { 0x3B, 0x8F, 0x80, 0x01, 0x80, 0x4F, 0x0C, 0xA0, 0x00, 0x00, 0x03, 0x06, 0x03, 0x00, 0x01, 0x00, 0x00, 0x00, 0x00, 0x6A };
        static readonly ConcurrentDictionary<int, int> contexts = new ConcurrentDictionary<int, int>(), cards = new ConcurrentDictionary<int, int>();
        static readonly byte[][] keySlots = { Hex("FFFFFFFFFFFF"), Hex("FFFFFFFFFFFF") };
        static int lastHandle, insertion, authSector = -1;
        static bool present;

        public static int SCardEstablishContext(int dwScope, int pvReserved1, int pvReserved2, ref int phContext)
        {
            phContext = Interlocked.Increment(ref lastHandle);
            contexts[phContext] = 0;
            return SCARD_S_SUCCESS;
        }

        public static int SCardReleaseContext(int hContext)
        {
            return contexts.TryRemove(hContext, out _) ? SCARD_S_SUCCESS : SCARD_E_INVALID_HANDLE;
        }

        /// <summary>
        /// Groups is ignored and the one reader is always listed, whereas winscard lists only the
        /// readers in the given groups, or all of them when Groups is null.
        /// </summary>
        public static int SCardListReaders(int hContext, byte[] Groups, byte[] Readers, ref int pcchReaders)
        {
            if (!contexts.ContainsKey(hContext)) return SCARD_E_INVALID_HANDLE;
            byte[] names = System.Text.Encoding.ASCII.GetBytes(Reader + "\0\0");
            if (Readers != null && Readers.Length < names.Length) return SCARD_E_INSUFFICIENT_BUFFER;
            if (Readers != null) names.CopyTo(Readers, 0);
            pcchReaders = names.Length;
            return SCARD_S_SUCCESS;
        }

        /// <summary>
        /// dwShareMode is ignored, so this stub never refuses a connection, unlike winscard, which
        /// gives a sharing violation while another handle holds the card for exclusive use.
        /// </summary>
        public static int SCardConnect(int hContext, string szReaderName, int dwShareMode, int dwPrefProtocol, ref int phCard, ref int ActiveProtocol)
        {
            if (!contexts.ContainsKey(hContext)) return SCARD_E_INVALID_HANDLE;
            if (szReaderName != Reader) return SCARD_E_UNKNOWN_READER;
            if (Card() == null) return unchecked((int)SCARD_W_REMOVED_CARD);
            if ((dwPrefProtocol & SCARD_PROTOCOL_T1) == 0) return SCARD_E_PROTO_MISMATCH;
            phCard = Interlocked.Increment(ref lastHandle);
            cards[phCard] = insertion;
            ActiveProtocol = SCARD_PROTOCOL_T1;
            return SCARD_S_SUCCESS;
        }

        /// <summary>
        /// Disposition is ignored here: the handle is only dropped and the card is never reset or
        /// unpowered, while winscard's SCardDisconnect leaves, resets, unpowers or ejects the card
        /// as Disposition asks.
        /// </summary>
        public static int SCardDisconnect(int hCard, int Disposition)
        {
            return cards.TryRemove(hCard, out _) ? SCARD_S_SUCCESS : SCARD_E_INVALID_HANDLE;
        }

        /// <summary>
        /// This stub fills only ATR and ATRLen and leaves szReaderName, pcchReaderLen, State and
        /// Protocol as passed, whereas winscard's SCardStatus reports the reader name, the card's
        /// state and the active protocol through them.
        /// </summary>
        public static int SCardStatus(int hCard, string szReaderName, ref int pcchReaderLen, ref int State, ref int Protocol, ref byte ATR, ref int ATRLen)
        {
            int ret = Check(hCard, out _);
            if (ret != SCARD_S_SUCCESS) return ret;
            if (ATRLen < Atr.Length) return SCARD_E_INSUFFICIENT_BUFFER;
            fixed (byte* p = &ATR) Marshal.Copy(Atr, 0, (IntPtr)p, Atr.Length);
            ATRLen = Atr.Length;
            return SCARD_S_SUCCESS;
        }

        public static int SCardTransmit(int hCard, ref SCARD_IO_REQUEST pioSendRequest, ref byte SendBuff, int SendBuffLen, ref SCARD_IO_REQUEST pioRecvRequest, ref byte RecvBuff, ref int RecvBuffLen)
        {
            int ret = Check(hCard, out string[] card);
            if (ret != SCARD_S_SUCCESS) return ret;
            if (pioSendRequest.dwProtocol != SCARD_PROTOCOL_T1) return SCARD_E_PROTO_MISMATCH;
            byte[] apdu = new byte[SendBuffLen];
            fixed (byte* p = &SendBuff) Marshal.Copy((IntPtr)p, apdu, 0, SendBuffLen);
            byte[] reply = Answer(apdu, card);
            if (reply.Length > RecvBuffLen) return SCARD_E_INSUFFICIENT_BUFFER;
            fixed (byte* p = &RecvBuff) Marshal.Copy(reply, 0, (IntPtr)p, reply.Length);
            RecvBuffLen = reply.Length;
            return SCARD_S_SUCCESS;
        }

        public static string GetScardErrMsg(int ReturnCode)
        {
            switch (ReturnCode)
            {
                case SCARD_S_SUCCESS: return "No error.";
                case SCARD_E_INVALID_HANDLE: return "The supplied handle was invalid.";
                case SCARD_E_UNKNOWN_READER: return "The specified reader name is not recognized.";
                case SCARD_E_INSUFFICIENT_BUFFER: return "The data buffer to receive returned data is too small.";
                case SCARD_E_PROTO_MISMATCH: return "The requested protocols are incompatible with the protocol currently in use with the smart card.";
                case unchecked((int)SCARD_W_REMOVED_CARD): return "The smart card has been removed.";
                default: return "Undocumented error: 0x" + ReturnCode.ToString("X8");
            }
        }

        // The reader's answer to an APDU, from the card's memory: 90 00 done, 63 00 failed.
        static byte[] Answer(byte[] a, string[] card)
        {
            byte[] ok = { 0x90, 0x00 }, failed = { 0x63, 0x00 };
            if (a.Length < 5 || a[0] != 0xFF) return new byte[] { 0x6E, 0x00 };
            switch (a[1])
            {
                case 0x82: // load key: FF 82 00 slot 06 key
                    if (a[3] > 1 || a[4] != 6 || a.Length < 11) return failed;
                    keySlots[a[3]] = a.Skip(5).Take(6).ToArray();
                    return ok;
                case 0x86: // authenticate: FF 86 00 00 05 01 00 block 60|61 slot
                    authSector = -1;
                    if (a.Length < 10 || a[7] > 63 || a[9] > 1 || (a[8] != 0x60 && a[8] != 0x61)) return failed;
                    if (!Block(card, a[7] | 3).Skip(a[8] == 0x60 ? 0 : 10).Take(6).SequenceEqual(keySlots[a[9]])) return failed;
                    authSector = a[7] / 4;
                    return ok;
                case 0xB0: // read: FF B0 00 block length
                    if (a[3] / 4 != authSector || a[4] == 0 || a[4] > 16) return failed;
                    return Block(card, a[3]).Take(a[4]).Concat(ok).ToArray();
                case 0xD6: // write: FF D6 00 block 10 data
                    if (a[3] / 4 != authSector || a[3] == 0 || a[4] != 16 || a.Length < 21) return failed;
                    string path = Environment.GetEnvironmentVariable("MODWINSCARD_CARD");
                    File.WriteAllLines(path, card.Where(l => Number(l) != a[3]).Concat(new[] { a[3] + " " + BitConverter.ToString(a, 5, 16).Replace("-", "") }));
                    return ok;
                case 0xCA: // UID: FF CA 00 00 04
                    return Block(card, 0).Take(4).Concat(ok).ToArray();
                case 0x00: // LED and buzzer: FF 00 40 ...
                    return ok;
                default:
                    return new byte[] { 0x6D, 0x00 };
            }
        }

        // The lines of the card file, or null when there is no card; a card laid down anew forgets the authentication.
        static string[] Card()
        {
            string path = Environment.GetEnvironmentVariable("MODWINSCARD_CARD");
            bool now = path != null && File.Exists(path);
            if (now && !present) { insertion++; authSector = -1; }
            present = now;
            return now ? File.ReadAllLines(path) : null;
        }

        static int Check(int hCard, out string[] card)
        {
            card = Card();
            if (!cards.TryGetValue(hCard, out int laid)) return SCARD_E_INVALID_HANDLE;
            return card == null || laid != insertion ? unchecked((int)SCARD_W_REMOVED_CARD) : SCARD_S_SUCCESS;
        }

        static int Number(string line)
        {
            string[] w = line.Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
            return w.Length == 2 && int.TryParse(w[0], out int n) ? n : -1;
        }

        static byte[] Block(string[] card, int n)
        {
            string line = card.LastOrDefault(l => Number(l) == n);
            if (line != null) return Hex(line.Trim().Split((char[])null, 2)[1], 16);
            return n % 4 == 3 ? Hex("FFFFFFFFFFFFFF078069FFFFFFFFFFFF", 16) : new byte[16];
        }

        static byte[] Hex(string s, int length = 6)
        {
            s = new string(s.Where(c => !char.IsWhiteSpace(c)).ToArray()).PadRight(2 * length, '0');
            return Enumerable.Range(0, length).Select(i => Convert.ToByte(s.Substring(2 * i, 2), 16)).ToArray();
        }
    }
}
