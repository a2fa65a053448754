/*
 * Drives a PC/SC smart-card reader through the ModWinsCard wrapper to work with Mifare Classic
 * cards. It opens a context and reads the reader name, connects to the card, and then sends
 * pseudo-APDUs that fetch the UID, load and use authentication keys, read and write 16-byte
 * blocks, and sound the buzzer. Calls must come in order: InitDevice sets hContext and Device,
 * ConnectToCard sets hCard and Protocol, and every later command goes through SendAPDU, which uses
 * them. DoAuth stores the card's answer in tag, and readDataBlock reads the requested block only
 * when tag is 90; otherwise it reads block 7 and pulls out a digit string. Close releases the
 * context and the card handle.
 */
using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace Mifare_NFC_Controller
{

    public class MifareClassic1K4K : NFC
    {
        /// <summary>
        /// Size of one Mifare Classic data block in bytes; used as the default length for block
        /// reads and writes and for the read-modify-write in ChangeAuthKey.
        /// </summary>
        const Int32 BLOCKLENGTH = 16;

        /// <summary>
        /// Reader name filled by InitDevice and passed to SCardConnect and SCardStatus, so it must
        /// be set before either of them runs.
        /// </summary>
        string Device = "";
        /// <summary>
        /// Holds one command/response exchange. Each command method creates a new instance, so no
        /// bytes carry over from one APDU to the next, and any byte the method doesn't set is sent
        /// as zero.
        /// </summary>
        private class Buffer
        {
            /// <summary>
            /// SendLen is the number of bytes to transmit. RecvLen is set before the call as the
            /// receive capacity and is overwritten by SCardTransmit with the number of bytes
            /// actually returned.
            /// </summary>
            public int SendLen = 0, RecvLen = 0;
            public byte[] SendBuff = new byte[263];
            public byte[] RecvBuff = new byte[263];

            public Buffer()
            {
                clearBuffer();
                SendLen = 0;
                RecvLen = 0;
            }

            private void clearBuffer()
            {
                for (int i = 0, iLen = SendBuff.Length; i < iLen; i++) SendBuff[i] = 0;
                for (int i = 0, iLen = RecvBuff.Length; i < iLen; i++) RecvBuff[i] = 0;
            }
        }
        /// <summary>
        /// Outcome of the last successful DoAuth: 90 for status 90 00, 63 for 63 00. A failed
        /// DoAuth leaves the earlier value in place, and the default of 0 makes readDataBlock take
        /// the block-7 parsing path.
        /// </summary>
        public int tag;

        #region 멤버변수
        // Define reader & card parameters
        Int32 retCode;
        /// <summary>
        /// Context handle from SCardEstablishContext and card handle from SCardConnect; both are
        /// released in Close.
        /// </summary>
        Int32 hContext, hCard;
        /// <summary>
        /// Protocol is filled in by SCardConnect and copied into the send request on each transmit.
        /// </summary>
        Int32 Protocol, Aprotocol;


        /// <summary>
        /// The same request structure is passed as both the send and the receive protocol header.
        /// </summary>
        ModWinsCard.SCARD_IO_REQUEST pioSendRequest;

        /// <summary>
        /// Receives the card's ATR in CheckCard; ATRLen holds the buffer capacity going in and the
        /// real ATR length coming out.
        /// </summary>
        byte[] ATRVal = new byte[257];
        bool isConnectToDevice = false;
        bool isConnectedToCard = false;
        Int32 ATRLen;
        #endregion

        #region Proerties
        public bool IsConnectedToDevice
        {
            get { return isConnectToDevice; }
        }
        public bool IsConnectedToCard
        {
            get { return isConnectedToCard; }
        }
        #endregion

        public MifareClassic1K4K() { }

        /// <summary>
        /// The finalizer calls Close, so the context and card handle are released even if the
        /// caller never closes the object.
        /// </summary>
        ~MifareClassic1K4K()
        {
            Close();
        }

        /// <summary>
        /// 리소스 닫기
        /// </summary>
        public void Close()
        {
            // Releases the context first and then disconnects and unpowers the card; both return
            // codes land in retCode, and the second overwrites the first.
            retCode = ModWinsCard.SCardReleaseContext(hContext);
            retCode = ModWinsCard.SCardDisconnect(hCard, ModWinsCard.SCARD_UNPOWER_CARD);
        }

        /// <summary>
        /// NFC 리더 연결체크
        /// </summary>
        /// <returns></returns>
        public bool InitDevice()
        {
            // Each step throws with a numbered message when the PC/SC call fails, so a false
            // return never happens; success always returns true.
            retCode = ModWinsCard.SCardEstablishContext(ModWinsCard.SCARD_SCOPE_USER, 0, 0, ref hContext);
            if (retCode != ModWinsCard.SCARD_S_SUCCESS) throw new Exception("에러 발생!(1):" + ModWinsCard.GetScardErrMsg(retCode));

            Int32 pcchReaders = 0;
            // First call with a null buffer only asks for the size of the reader list; the second
            // call fills a buffer of exactly that size.
            retCode = ModWinsCard.SCardListReaders(hContext, null, null, ref pcchReaders);
            if (retCode != ModWinsCard.SCARD_S_SUCCESS) throw new Exception("에러 발생!(2):" + ModWinsCard.GetScardErrMsg(retCode));

            byte[] allReaders = new byte[pcchReaders];
            retCode = ModWinsCard.SCardListReaders(hContext, null, allReaders, ref pcchReaders);
            if (retCode != ModWinsCard.SCARD_S_SUCCESS) throw new Exception("에러 발생!(3):" + ModWinsCard.GetScardErrMsg(retCode));

            // The reader list is a null-separated multi-string; trimming removes leading and
            // trailing nulls, so with a single reader this yields that reader's name.
            Device = Encoding.ASCII.GetString(allReaders).Trim('\0');
            if (String.IsNullOrEmpty(Device)) throw new Exception("에러 발생!(4):DeviceName을 가져올 수 없습니다!");

            isConnectToDevice = true;
            return true;
        }

        /// <summary>
        /// 카드 연결체크
        /// </summary>
        /// <returns></returns>
        public Int32 ConnectToCard()
        {
            // Requests shared access and the T=1 protocol; the raw PC/SC code is returned to the
            // caller, and only the connected flag changes here.
            retCode = ModWinsCard.SCardConnect(hContext, Device, ModWinsCard.SCARD_SHARE_SHARED,
                ModWinsCard.SCARD_PROTOCOL_T1, ref hCard, ref Protocol);

            if (retCode == ModWinsCard.SCARD_S_SUCCESS)
                isConnectedToCard = true;
            else
                isConnectedToCard = false;

            return retCode;
        }

        public int CheckCard()
        {
            Int32 pcchReaders = 0;
            Int32 pdwState = 0;
            Int32 pdwProtocol = 0;
            // Capacity of the ATR buffer passed to SCardStatus, which replaces it with the actual
            // ATR length that InterpretATR branches on.
            ATRLen = 32;

            retCode = ModWinsCard.SCardStatus(hCard, Device, ref pcchReaders, ref pdwState, ref pdwProtocol, ref ATRVal[0], ref ATRLen);

            // A successful status call parses the ATR; a removed-card result clears the connected
            // flag, and any other error leaves the flag as it was.
            if (retCode == ModWinsCard.SCARD_S_SUCCESS)
                InterpretATR();
            else if (retCode == unchecked((int)ModWinsCard.SCARD_W_REMOVED_CARD))
            {
                isConnectedToCard = false;
            }

            return retCode;
        }

        #region 통신명령
        Int32 SendAPDU(Buffer buf)
        {
            // Copies the negotiated protocol into the header; cbPciLength is the byte size of the
            // two 32-bit fields in SCARD_IO_REQUEST.
            pioSendRequest.dwProtocol = Protocol;
            pioSendRequest.cbPciLength = 8;

            // Transmits SendLen bytes from SendBuff and writes the response into RecvBuff;
            // buf.RecvLen comes back as the response length, including the two status bytes.
            retCode = ModWinsCard.SCardTransmit(hCard, ref pioSendRequest, ref buf.SendBuff[0], buf.SendLen, ref pioSendRequest, ref buf.RecvBuff[0], ref buf.RecvLen);
            if (retCode != ModWinsCard.SCARD_S_SUCCESS)
            {
                new Exception("에러 발생!:" + ModWinsCard.GetScardErrMsg(retCode));
                return retCode;
            }

            return retCode;
        }

        /// <summary>
        /// Sends the PC/SC Get Data command and returns the UID as uppercase hex with no
        /// separators. It returns an empty string when the transmit fails and throws when the
        /// status word isn't 90 00.
        /// </summary>
        public string GetUID()
        {
            Buffer buf = new Buffer();

            buf.SendBuff[0] = 0xff;   //CLA
            buf.SendBuff[1] = 0xCA;   //INS
            buf.SendBuff[2] = 0x00;   //P1
            buf.SendBuff[3] = 0x00;   //P2
            buf.SendBuff[4] = 0x04;   //Lc

            buf.SendLen = 5;
            // Receive capacity: enough for the UID bytes plus the two status bytes.
            buf.RecvLen = 10;

            retCode = SendAPDU(buf);
            if (retCode != ModWinsCard.SCARD_S_SUCCESS) return "";

            string hexValue = "";

            // The status word is always the last two response bytes, so their positions come from
            // the actual RecvLen; for example, a 4-byte UID gives RecvLen 6 and reads indexes 4
            // and 5.
            for (int i = buf.RecvLen - 2; i <= buf.RecvLen - 1; i++)
                hexValue = hexValue + " " + buf.RecvBuff[i].ToString("X2");

            if (hexValue.Trim() != "90 00")
                throw new Exception("에러 발생!:Load authentication keys error!");

            // Everything before the status word is the UID; with RecvLen 6 this emits four bytes,
            // an 8-character hex string.
            StringBuilder sb = new StringBuilder(buf.RecvLen - 2);
            for (int i = 0; i < buf.RecvLen - 2; i++)
            {
                sb.AppendFormat("{0:X2}", buf.RecvBuff[i]);
            }
            return sb.ToString();
        }

        /// <summary>
        /// 인증키를 정한다.
        /// </summary>
        /// <param name="authKey"></param>
        /// <param name="key1"></param>
        /// <param name="key2"></param>
        /// <param name="key3"></param>
        /// <param name="key4"></param>
        /// <param name="key5"></param>
        /// <param name="key6"></param>
        public void setAuthKey(String authKey, String key1, String key2, String key3, String key4, String key5, String key6)
        {
            unchecked
            {
                Buffer buf = new Buffer();

                buf.SendBuff[0] = 0xff;   //CLA
                buf.SendBuff[1] = 0x82;   //INS
                buf.SendBuff[2] = 0x00;   //P1
                // Load Keys command: P2 is the reader's key slot, parsed from a hex string such as
                // "00", followed by six key bytes.
                buf.SendBuff[3] = byte.Parse(authKey, NumberStyles.HexNumber);
                buf.SendBuff[4] = 0x06;
                // Each key part is one hex byte, so "FF" becomes 0xFF; a value above FF or with
                // non-hex characters makes byte.Parse throw before anything is sent.
                buf.SendBuff[5] = byte.Parse(key1, NumberStyles.HexNumber);
                buf.SendBuff[6] = byte.Parse(key2, NumberStyles.HexNumber);
                buf.SendBuff[7] = byte.Parse(key3, NumberStyles.HexNumber);
                buf.SendBuff[8] = byte.Parse(key4, NumberStyles.HexNumber);
                buf.SendBuff[9] = byte.Parse(key5, NumberStyles.HexNumber);
                buf.SendBuff[10] = byte.Parse(key6, NumberStyles.HexNumber);

                // Header of five bytes plus six key bytes; a transmit failure returns silently,
                // while a bad status word throws.
                buf.SendLen = 11;
                buf.RecvLen = 2;

                retCode = SendAPDU(buf);
                if (retCode != ModWinsCard.SCARD_S_SUCCESS) return;

                string hexValue = "";

                for (int i = buf.RecvLen - 2; i <= buf.RecvLen - 1; i++)
                    hexValue = hexValue + " " + buf.RecvBuff[i].ToString("X2");

                if (hexValue.Trim() != "90 00")
                    throw new Exception("에러 발생!:Load authentication keys error!");
            }
        }

        /// <summary>
        /// 전자라벨에 접근을 위하여 인증을 한다
        /// </summary>
        /// <param name="authKeyType"></param>
        /// <param name="blockNo"></param>
        /// <param name="authKey"></param>
        /// <returns></returns>
        public bool DoAuth(char authKeyType, string blockNo, string authKey)
        {
            unchecked
            {
                // The block number is capped at 319 and later cast to a byte, so 319 is sent as 63
                // (319 minus 256).
                if (Int32.Parse(blockNo) > 319)
                    blockNo = "319";

                // The key slot is parsed as decimal and capped at 1, then parsed again as hex
                // below; "0" and "1" give the same byte either way.
                if (Int32.Parse(authKey) > 1)
                    authKey = "1";

                Int32 i; string s_msg;
                Buffer buf = new Buffer();

                buf.SendBuff[0] = 0xff;   //CLA
                buf.SendBuff[1] = 0x86;   //INS
                buf.SendBuff[2] = 0x00;   //P1
                buf.SendBuff[3] = 0x00;   //P2
                buf.SendBuff[4] = 0x05;   //Lc
                buf.SendBuff[5] = 0x01;   //Data1 (version)
                buf.SendBuff[6] = 0x00;   //Data2 (address1)
                // General Authenticate data block: version 1, then a two-byte block address whose
                // high byte is always 0.
                buf.SendBuff[7] = (byte)Int32.Parse(blockNo);   //Data3 (address1)

                // Key type A maps to 0x60 and B to 0x61. Any other letter leaves the byte at 0
                // from the fresh buffer.
                if (Char.ToUpper(authKeyType) == 'A')
                    buf.SendBuff[8] = 0x60;
                else if (Char.ToUpper(authKeyType) == 'B')
                    buf.SendBuff[8] = 0x61;

                // The key slot number the reader should use, as loaded earlier by setAuthKey.
                buf.SendBuff[9] = byte.Parse(authKey, NumberStyles.HexNumber);

                buf.SendLen = 10;
                buf.RecvLen = 2;
                retCode = SendAPDU(buf);
                if (retCode != ModWinsCard.SCARD_S_SUCCESS)
                    return false;

                s_msg = "";
                for (i = 0; i <= buf.RecvLen - 1; i++)
                    s_msg = s_msg + " " + buf.RecvBuff[i].ToString("X2");

                // Only the two-byte response with 90 00 or 63 00 counts as success. tag records
                // which of the two came back, and readDataBlock depends on it.
                if (s_msg.Trim() == "90 00")
                {
                    tag = 90;
                    return true;
                }
                else if (s_msg.Trim() == "63 00")
                {
                    // The 63 00 answer is also treated as authenticated, and tag is set to 63 so
                    // that later reads use the block-7 parsing path.
                    Console.WriteLine("nfc 혼용 카드 success!");
                    tag = 63;
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }





        /// <summary>
        /// 전자라벨에 접근을 위하여 인증키를 변경한다.
        /// </summary>
        /// <param name="block"></param>
        /// <param name="data"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public bool ChangeAuthKey(int block, String data, String type)
        {
            // Read-modify-write of a block: the first six characters are replaced with the new key
            // and all other bytes are kept. Only type "A" writes; any other type returns false
            // after the read.
            string strData = "";
            char[] keys = data.ToCharArray();
            char[] tmp = new char[6];
            // The key must be exactly six characters, one per byte, because each char is written
            // as its low 8 bits.
            if (data.Length != 6)
            {
                return false;
            }
            // Reads the full 16-byte block so the other 10 bytes can be written back unchanged.
            if (!readDataBlock(block, BLOCKLENGTH, out strData))
                return false;
            tmp = strData.ToCharArray();

            if (type.ToUpper() == "A")
            {

                // The first six bytes of the block are overwritten with the new key characters.
                tmp[0] = keys[0];
                tmp[1] = keys[1];
                tmp[2] = keys[2];
                tmp[3] = keys[3];
                tmp[4] = keys[4];
                tmp[5] = keys[5];

                strData = new string(tmp);

                // Writes the full block back; the result is whatever writeDataBlock reports for
                // the 90 00 status.
                return writeDataBlock(block, strData, BLOCKLENGTH);
            }

            return false;
        }

        /// <summary>
        /// 전자라벨에 기록을 한다.
        /// </summary>
        /// <param name="startBlock"></param>
        /// <param name="data"></param>
        /// <param name="blockLength"></param>
        /// <returns></returns>
        public bool writeDataBlock(int startBlock, string data, int blockLength)
        {
            // Blocks above 319 are capped, and the (byte) cast below keeps only the low 8 bits, so
            // 319 goes out as 63.
            if (startBlock > 319)
                startBlock = 319;

            String s_msg = data;
            Int32 i;
            Buffer buf = new Buffer();

            buf.SendBuff[0] = 0xff;   //CLA
            buf.SendBuff[1] = 0xd6;   //INS
            buf.SendBuff[2] = 0x00;   //P1
            buf.SendBuff[3] = (byte)startBlock;   //P2
            // Lc is the requested length, not the string length; a shorter string is padded with
            // the zeros already in the buffer. For example, writeData("ABC") sends 41 42 43
            // followed by 13 zero bytes.
            buf.SendBuff[4] = (byte)blockLength;  //Lc

            // Each character is reduced to its low byte; characters beyond blockLength are placed
            // in the buffer but not transmitted, because SendLen depends on Lc.
            for (i = 0; i <= s_msg.Length - 1; i++)
                buf.SendBuff[i + 5] = (byte)s_msg[i];

            // Total length is the 5-byte header plus Lc data bytes, 21 for a 16-byte block.
            buf.SendLen = buf.SendBuff[4] + 5;
            buf.RecvLen = 2;

            retCode = SendAPDU(buf);
            if (retCode != ModWinsCard.SCARD_S_SUCCESS)
                return false;

            s_msg = "";
            for (i = 0; i <= buf.RecvLen - 1; i++)
                s_msg = s_msg + " " + buf.RecvBuff[i].ToString("X2");

            // Success requires the two-byte response to be exactly 90 00.
            if (s_msg.Trim() == "90 00")
                return true;
            else
                return false;
        }

        /// <summary>
        /// 별도 지정을 하지 않은 블럭에 데이터를 기록
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public bool writeData(string data)
        {
            // Writes a 16-byte block starting at block 4.
            return writeDataBlock(4, data, BLOCKLENGTH);
        }

        /// <summary>
        /// 데이터를 읽는다.
        /// </summary>
        /// <param name="starBlock"></param>
        /// <param name="blockLength"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public bool readDataBlock(Int32 starBlock, Int32 blockLength, out string data)
        {

            // Block numbers above 319 are capped before the byte cast, as in writeDataBlock.
            if (starBlock > 319)
                starBlock = 319;

            // Without a prior 90 00 authentication, the requested block is ignored and block 7 is
            // always read instead.
            if (tag != 90)
                starBlock = 0x7;
            String s_msg;
            Int32 i;
            Buffer buf = new Buffer();
            buf.SendBuff[0] = 0xff;   //CLA
            buf.SendBuff[1] = 0xb0;   //INS
            buf.SendBuff[2] = 0x00;   //P1
            buf.SendBuff[3] = (byte)starBlock;   //P2
            buf.SendBuff[4] = (byte)blockLength;   //Lc
            buf.SendLen = 5;
            // Expects the requested number of data bytes plus the two status bytes.
            buf.RecvLen = buf.SendBuff[4] + 2;

            retCode = SendAPDU(buf);
            if (retCode != ModWinsCard.SCARD_S_SUCCESS)
            {
                data = "";
                return false;
            }

            s_msg = "";
            // The status word is taken from the end of the actual response, so a shorter reply
            // still checks its last two bytes.
            for (i = buf.RecvLen - 2; i <= buf.RecvLen - 1; i++)
                s_msg = s_msg + " " + buf.RecvBuff[i].ToString("X2");

            if (s_msg.Trim() == "90 00")
            {
                s_msg = "";

                if (tag == 90)
                {
                    // Each data byte becomes the char with the same code, giving blockLength
                    // characters when the reader returns the full amount.
                    for (i = 0; i <= buf.RecvLen - 3; i++)
                        s_msg += Convert.ToChar(buf.RecvBuff[i]).ToString();

                    data = s_msg;
                    return true;
                }

                else
                {
                    // Same byte-to-char conversion, so a byte 0xFE turns into the character þ used
                    // as the terminator below.
                    for (i = 0; i <= buf.RecvLen - 3; i++)
                        s_msg += Convert.ToChar(buf.RecvBuff[i]).ToString();

                    String[] tmp;
                    // The text after the first "artt/uuid" marker is kept; without the marker, the
                    // read fails with empty data.
                    tmp = Regex.Split(s_msg, "artt/uuid");
                    if (tmp.Length < 2)
                    {
                        data = "";
                        return false;
                    }
                    // The value ends at the first þ; for example, "..artt/uuid12345þ.." yields
                    // "12345".
                    tmp = Regex.Split(tmp[1], @"þ");
                    // The extracted value must be all decimal digits, otherwise the read fails
                    // with empty data.
                    if (Regex.IsMatch(tmp[0], @"^\d+$", RegexOptions.Compiled) == false)
                    {
                        data = "";
                        return false;
                    }
                    data = tmp[0];
                    return true;
                }

            }
            data = "";
            return false;
        }

        /// <summary>
        /// 별도 지정을 하지 않은 블럭의 데이터를 읽는다.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public bool readData(out string data)
        {
            // Reads 10 bytes starting at block 4, or parses block 7 when tag isn't 90.
            return readDataBlock(4, 10, out data);
        }

        #endregion
        #region 접속정보표시
        /// <summary>
        /// Maps a card-type byte from the ATR to a display name with a leading space; an unknown
        /// code gives an empty string.
        /// </summary>
        private String GetCardName(byte param)
        {
            switch (param)
            {
                case 0x01:
                    return " Mifare Standard 1K";
                case 0x02:
                    return " Mifare Standard 4K";
                case 0x03:
                    return " Mifare Ultra light";
                case 0x04:
                    return " SLE55R_XXXX";
                case 0x06:
                    return " SR176";
                case 0x07:
                    return " SRI X4K";
                case 0x08:
                    return " AT88RF020";
                case 0x09:
                    return " AT88SC0204CRF";
                case 0x0A:
                    return " AT88SC0808CRF";
                case 0x0B:
                    return " AT88SC1616CRF";
                case 0x0C:
                    return " AT88SC3216CRF";
                case 0x0D:
                    return " AT88SC6416CRF";
                case 0x0E:
                    return " SRF55V10P";
                case 0x0F:
                    return " SRF55V02P";
                case 0x10:
                    return " SRF55V10S";
                case 0x11:
                    return " SRF55V02S";
                case 0x12:
                    return " TAG IT";
                case 0x13:
                    return " LRI512";
                case 0x14:
                    return " ICODESLI";
                case 0x15:
                    return " TEMPSENS";
                case 0x16:
                    return " I.CODE1";
                case 0x17:
                    return " PicoPass 2K";
                case 0x18:
                    return " PicoPass 2KS";
                case 0x19:
                    return " PicoPass 16K";
                case 0x1A:
                    return " PicoPass 16KS";
                case 0x1B:
                    return " PicoPass 16K(8x2)";
                case 0x1C:
                    return " PicoPass 16KS(8x2)";
                case 0x1D:
                    return " PicoPass 32KS(16+16)";
                case 0x1E:
                    return " PicoPass 32KS(16+8x2)";
                case 0x1F:
                    return " PicoPass 32KS(8x2+16)";
                case 0x20:
                    return " PicoPass 32KS(8x2+8x2)";
                case 0x21:
                    return " LRI64";
                case 0x22:
                    return " I.CODE UID";
                case 0x23:
                    return " I.CODE EPC";
                case 0x24:
                    return " LRI12";
                case 0x25:
                    return " LRI128";
                case 0x26:
                    return " Mifare Mini";
                default:
                    return "";
            }
        }
        /// <summary>
        /// Builds hex strings and card-type text from the ATR held in ATRVal and ATRLen; every
        /// result stays in local variables.
        /// </summary>
        private void InterpretATR()
        {
            String s_msg;
            StringBuilder AtrString = new StringBuilder();
            StringBuilder AtrPartString = new StringBuilder();


            // Longer ATRs carry a card-type code in bytes 12 to 14, and bytes 7 to 11 are
            // formatted as hex.
            if (ATRLen > 14)
            {
                StringBuilder Snumber = new StringBuilder();
                for (int i = 7; i <= 11; i++)
                    Snumber.AppendFormat("{0:X2}", ATRVal[i]);


                unchecked
                {
                    // Bytes 0 to 4 go into AtrString as hex; AtrPartString gets only bytes 0 to 3,
                    // because the j == 4 branch skips it.
                    for (int j = 0; j <= 4; j++)
                    {

                        byte CompareByte = ATRVal[j];
                        CompareByte = (byte)(CompareByte >> 4);
                        if (j == 0x31 && CompareByte == 0x8)
                        {
                            AtrString.Append("8X");
                            AtrPartString.Append("8X");
                        }
                        else
                        {
                            if (j == 4)
                            {
                                AtrString.AppendFormat("{0:X2}", ATRVal[j]);
                            }
                            else
                            {
                                AtrString.AppendFormat("{0:X2}", ATRVal[j]);
                                AtrPartString.AppendFormat("{0:X2}", ATRVal[j]);

                            }
                        }
                    }
                }
                s_msg = "";

                // When byte 12 is 0x03, byte 13 picks the lookup: 0xF0 uses the short switch
                // below, 0x00 uses GetCardName on byte 14, and 0xFF with byte 14 equal to 0x09
                // names Mifare Mini.
                if (ATRVal[12] == 0x03)
                {
                    if (ATRVal[13] == 0xF0)
                    {
                        switch (ATRVal[14])
                        {
                            case 0x11:
                                s_msg = " FeliCa 212K";
                                break;
                            case 0x12:
                                s_msg = " Felica 424K";
                                break;
                            case 0x04:
                                s_msg = " Topaz";
                                break;
                            default:
                                break;
                        }
                    }
                    else if (ATRVal[13] == 0x00)
                    {
                        s_msg += GetCardName(ATRVal[14]);
                    }
                    else if (ATRVal[13] == 0xFF && ATRVal[14] == 0x09)
                    {
                        s_msg += " Mifare Mini";
                    }
                }

            }

            // For an 11-byte ATR, bytes 4 to 9 are compared as hex against a fixed string.
            if (ATRLen == 11)
            {
                StringBuilder Snumber = new StringBuilder();
                for (int i = 4; i <= 9; i++)
                    Snumber.AppendFormat("{0:X2}", ATRVal[i]);

                string CheckVar = Snumber.ToString();
                bool check = CheckVar.Equals("067577810280");
            }

            // For a 17-byte ATR, bytes 4 to 15 are compared the same way.
            if (ATRLen == 17)
            {
                StringBuilder Snumber = new StringBuilder();
                for (int i = 4; i <= 15; i++)
                    Snumber.AppendFormat("{0:X2}", ATRVal[i]);


                string CheckVar = Snumber.ToString();
                bool check = CheckVar.Equals("50122345561253544E3381C3");
            }

            // Compares the full five-byte and the four-byte ATR prefixes against fixed hex
            // patterns.
            string ATRString = AtrString.ToString();
            bool Result = ATRString.Equals("3B8X800150");

            string ATRPartString = AtrPartString.ToString();
            bool ResultPart = ATRPartString.Equals("3B8X8001");
        }
        #endregion

        /// <summary>
        /// Sends the reader's LED and buzzer control command; the response and status word are not
        /// checked, and only retCode keeps the transmit result.
        /// </summary>
        public void makeBeep(int interval)
        {
            Buffer buf = new Buffer();

            buf.SendBuff[0] = 0xFF;
            buf.SendBuff[1] = 0x00;
            buf.SendBuff[2] = 0x40;
            buf.SendBuff[3] = 0x00;//LEDState
            buf.SendBuff[4] = 0x40; // # of blink
            // The decimal digits of interval are read as hex, so 10 becomes 0x10 (16). Values 0 to
            // 99 fit in a byte; 100 becomes 0x100, which byte.Parse rejects with an
            // OverflowException before anything is sent.
            buf.SendBuff[5] = byte.Parse(interval.ToString(), NumberStyles.HexNumber); // 대기 시간 
            buf.SendBuff[6] = 0x03; // buzzer command
            buf.SendBuff[7] = 0x01; // 울리는 시간
            buf.SendBuff[8] = 0x02; // 대기 시간

            buf.SendLen = 9;
            // Capacity for the two-byte status reply.
            buf.RecvLen = 0x02;

            retCode = SendAPDU(buf);
        }

        /// <summary>
        /// selecter 1 sends the same bytes as makeBeep(interval); any other value sends byte 2 as
        /// 0x52 and byte 4 as 0 instead. Both variants transmit nine bytes, and the reply is not
        /// checked.
        /// </summary>
        public void makeBeep(int interval, int selecter)
        {
            Buffer buf = new Buffer();
            if (selecter == 1)
            {
                buf.SendBuff[0] = 0xFF;
                buf.SendBuff[1] = 0x00;
                buf.SendBuff[2] = 0x40;
                buf.SendBuff[3] = 0x00;//LEDState
                buf.SendBuff[4] = 0x40; // # of blink
                // Same decimal-as-hex conversion as in the single-argument overload, with the same
                // 0 to 99 limit.
                buf.SendBuff[5] = byte.Parse(interval.ToString(), NumberStyles.HexNumber); // 대기 시간 
                buf.SendBuff[6] = 0x03; // buzzer command
                buf.SendBuff[7] = 0x01; // 울리는 시간
                buf.SendBuff[8] = 0x02; // 대기 시간
            }
            else
            { 
                buf.SendBuff[0] = 0xFF;
                buf.SendBuff[1] = 0x00;
                // The alternate command puts 0x52 in the third byte; the rest of the layout
                // matches the first branch except for the zero in byte 4.
                buf.SendBuff[2] = 0x52;
                buf.SendBuff[3] = 0x00; // LED final state
                buf.SendBuff[4] = 0x00; //  Time
                buf.SendBuff[5] = byte.Parse(interval.ToString(), NumberStyles.HexNumber); // 대기 시간 Freq
                buf.SendBuff[6] = 0x03; // buzzer command
                buf.SendBuff[7] = 0x01; // 울리는 시간
                buf.SendBuff[8] = 0x02; // 대기 시간
            }
            
            buf.SendLen = 9;
            buf.RecvLen = 0x02;

            retCode = SendAPDU(buf);
        }
    }
}
