/*
 * Builds URI records whose payload is a one-byte prefix code followed by the rest of the URI in
 * UTF-8. The one-argument constructor looks up the longest known prefix in a shared static table,
 * built on first use, and stores only the text after that prefix. The two-argument form takes the
 * code and the text as given. Any change to Text or Type rebuilds the whole payload through the
 * base PayLoad setter, which recomputes the record size.
 */
using System;
using System.Collections.Generic;

namespace NFC.Ndef
{
    /// <summary>
    /// The code written to the payload is each member's position in this list, starting with None
    /// at 0, so inserting or reordering members changes the bytes produced.
    /// </summary>
    public enum NdefUri
    {
        None,
        HttpWww,
        HttpsWww,
        Http,
        Https,
        Tel,
        Mailto,
        FtpAnonymous,
        FtpFtp,
        Ftps,
        Sftp,
        Smb,
        Nfs,
        Ftp,
        Dav,
        News,
        Telnet,
        Imap,
        Rtsp,
        Urn,
        Pop,
        Sip,
        Sips,
        Tftp,
        Btspp,
        Btl2cap,
        Btgoep,
        TcpObex,
        IrdaObex,
        File,
        UrnEpcEid,
        UrnEpcTag,
        UrnEpcPat,
        UrnEpcRaw,
        UrnEpc,
        UrnNfc,
        Reserved
    }

    /// <summary>
    /// Ndef Record, containing Uri optimized data type: the NFC Forum well-known record "U", whose
    /// payload is the prefix code and then the rest of the URI in UTF-8
    /// </summary>
    public class NdefRecordUri : NdefRecord
    {
        #region member variables, private
        /// <summary>
        /// Static and shared by all instances; it stays null until the one-argument constructor
        /// first runs.
        /// </summary>
        private static Dictionary<string, NdefUri>   mValidTypes;
        private byte[]                                  mData;
        private NdefUri                                 mType;
        /// <summary>
        /// The URI text without the prefix that the code stands for.
        /// </summary>
        private string                                  mName = "";
        #endregion

        #region constructor / destructor
        /// <summary>
        /// constructor with absulte path containing known Uri types
        /// </summary>
        public NdefRecordUri( string name ) : base(NdefRecordType.NfcForumRtd, "U", null, null)
        {
            int prefixLength;
            // Only this constructor builds the table, because it is the only one that searches
            // prefixes.
            if (mValidTypes == null)
            {
                createReferenceTable();
            }
            mType = getType(name, out prefixLength);
            // The prefix is matched on a lower-cased copy but cut from the original name, so the
            // remaining text keeps its case. With no match, prefixLength stays 0 and the whole
            // name is kept; a null name throws at ToLower.
            mName = name.Substring(prefixLength);
            setPayload();
        }

        public NdefRecordUri( string name, NdefUri uriType ) : base(NdefRecordType.NfcForumRtd, "U", null, null)
        {
            // Uses the given code and text as they are; nothing is stripped from name.
            mType = uriType;
            mName = name;
            setPayload();
        }

        #endregion

        #region properties
        public string Text
        {
            get { return mName; }
            // Each assignment rebuilds the payload immediately.
            set { mName = value; setPayload(); }
        }

        public NdefUri Type
        {
            get { return mType; }
            set { mType = value; setPayload(); }
        }
        #endregion

        #region local methods

        /// <summary>
        /// The longest prefix of the table that the URI starts with gives the code.
        /// </summary>
        private NdefUri getType(string url, out int prefixLength)
        {
            NdefUri type = NdefUri.None;
            url = url.ToLower();
            prefixLength = 0;
            foreach (KeyValuePair<string, NdefUri> prefix in mValidTypes)
            {
                if (prefix.Key.Length > prefixLength && url.StartsWith(prefix.Key))
                {
                    prefixLength = prefix.Key.Length;
                    type = prefix.Value;
                }
            }
            return type;
        }

        private void setPayload()
        {
            // The payload is one code byte plus the UTF-8 text; for example, HttpsWww with "a.org"
            // gives 6 bytes. Assigning through PayLoad lets the base class recompute the record
            // size and the SR flag.
            byte[] text = System.Text.Encoding.UTF8.GetBytes(mName);
            byte[] payload = new byte[text.Length + 1];
            payload[0] = (byte)mType;
            Array.Copy(text, 0, payload, 1, text.Length);
            PayLoad = payload;
        }

        private void createReferenceTable()
        {
            // Keys are lower-case to match the lower-cased URI in getType. Overlapping keys such
            // as "urn:" and "urn:epc:id:" are resolved by the longest match.
            mValidTypes = new Dictionary<string, NdefUri>();
            mValidTypes.Add("http://www.", NdefUri.HttpWww);
            mValidTypes.Add("https://www.", NdefUri.HttpsWww);
            mValidTypes.Add("http://", NdefUri.Http);
            mValidTypes.Add("https://", NdefUri.Https);
            mValidTypes.Add("tel:", NdefUri.Tel);
            mValidTypes.Add("mailto:", NdefUri.Mailto);
            mValidTypes.Add("ftp://anonymous:anonymous@",NdefUri.FtpAnonymous);
            mValidTypes.Add("ftp://ftp.", NdefUri.FtpFtp);
            mValidTypes.Add("ftps://", NdefUri.Ftps);
            mValidTypes.Add("sftp://", NdefUri.Sftp);
            mValidTypes.Add("smb://", NdefUri.Smb);
            mValidTypes.Add("nfs://", NdefUri.Nfs);
            mValidTypes.Add("ftp://", NdefUri.Ftp);
            mValidTypes.Add("dav://", NdefUri.Dav);
            mValidTypes.Add("news:", NdefUri.News);
            mValidTypes.Add("telnet://", NdefUri.Telnet);
            mValidTypes.Add("imap:", NdefUri.Imap);
            mValidTypes.Add("rtsp://", NdefUri.Rtsp);
            mValidTypes.Add("urn:", NdefUri.Urn);
            mValidTypes.Add("pop:", NdefUri.Pop);
            mValidTypes.Add("sip:", NdefUri.Sip);
            mValidTypes.Add("sips:", NdefUri.Sips);
            mValidTypes.Add("tftp:", NdefUri.Tftp);
            mValidTypes.Add("btspp://",NdefUri.Btspp);
            mValidTypes.Add("btl2cap://",NdefUri.Btl2cap);
            mValidTypes.Add("btgoep://",NdefUri.Btgoep);
            mValidTypes.Add("tcpobex://",NdefUri.TcpObex);
            mValidTypes.Add("irdaobex://",NdefUri.IrdaObex);
            mValidTypes.Add("file://", NdefUri.File);
            mValidTypes.Add("urn:epc:id:", NdefUri.UrnEpcEid);
            mValidTypes.Add("urn:epc:tag:", NdefUri.UrnEpcTag);
            mValidTypes.Add("urn:epc:pat:", NdefUri.UrnEpcPat);
            mValidTypes.Add("urn:epc:raw:", NdefUri.UrnEpcRaw);
            mValidTypes.Add("urn:epc:", NdefUri.UrnEpc);
            mValidTypes.Add("urn:nfc:", NdefUri.UrnNfc);
        }

        #endregion
    }
}
