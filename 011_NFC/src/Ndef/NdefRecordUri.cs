using System;
using System.Collections.Generic;

namespace NFC.Ndef
{
    /// <summary>
    /// Prefix codes for URI records. None is 0, and the order sets each prefix's number.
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
    /// Ndef Record, containing Uri optimized data type
    /// </summary>
    public class NdefRecordUri : NdefRecord
    {
        #region member variables, private
        /// <summary>
        /// Shared by all instances and built on first use by the single-name constructor.
        /// </summary>
        private static Dictionary<string, NdefUri>   mValidTypes;
        private byte[]                                  mData;
        private NdefUri                                 mType;
        private string                                  mName = "";
        #endregion

        #region constructor / destructor
        /// <summary>
        /// constructor with absulte path containing known Uri types
        /// </summary>
        public NdefRecordUri( string name )
        {
            if (mValidTypes == null)
            {
                createReferenceTable();
            }
            mType = getType(name);
        }

        /// <summary>
        /// This constructor takes the prefix type as given and does not build the table.
        /// </summary>
        public NdefRecordUri( string name, NdefUri uriType )
        {
            mType = uriType;
            mName = name;
        }

        #endregion

        #region properties
        public string Text
        {
            get { return mName; }
            set { mName = value; }
        }

        public NdefUri Type
        {
            get { return mType; }
            set { mType = value; }
        }
        #endregion

        #region local methods

        private NdefUri getType(string url)
        {
            // Lowercased so that prefix matching ignores case.
            url = url.ToLower();
            return NdefUri.None;
        }

        private void createReferenceTable()
        {
            mValidTypes = new Dictionary<string, NdefUri>();
            mValidTypes.Add("http://www.", NdefUri.HttpWww);
            mValidTypes.Add("https://www.", NdefUri.HttpsWww);
            mValidTypes.Add("http://", NdefUri.Http);
            mValidTypes.Add("https://", NdefUri.Https);
            mValidTypes.Add("tel", NdefUri.Tel);
            mValidTypes.Add("mailto:", NdefUri.Mailto);
            mValidTypes.Add("ftp://anonymous:anonymous@",NdefUri.FtpAnonymous);
            mValidTypes.Add("ftp://ftp.", NdefUri.FtpFtp);
            mValidTypes.Add("ftps//:", NdefUri.Ftps);
            mValidTypes.Add("sftp://", NdefUri.Sftp);
            mValidTypes.Add("smb://", NdefUri.Smb);
            mValidTypes.Add("nfs://", NdefUri.Nfs);
            mValidTypes.Add("ftp://", NdefUri.Ftp);
            mValidTypes.Add("dav://", NdefUri.Dav);
            mValidTypes.Add("news://", NdefUri.News);
            mValidTypes.Add("telnet://", NdefUri.Telnet);
            mValidTypes.Add("imap:", NdefUri.Imap);
            mValidTypes.Add("rtsp://", NdefUri.Rtsp);
            mValidTypes.Add("urn:", NdefUri.Urn);
            mValidTypes.Add("pop:", NdefUri.Pop);
            mValidTypes.Add("sip:", NdefUri.Sip);
            mValidTypes.Add("sips:", NdefUri.Sips);
            mValidTypes.Add("tftp", NdefUri.Tftp);
            mValidTypes.Add("btspp://",NdefUri.Btspp);
            mValidTypes.Add("btl2cap://",NdefUri.Btl2cap);
            mValidTypes.Add("tcpobex://",NdefUri.TcpObex);
            mValidTypes.Add("irdaobex://",NdefUri.IrdaObex);
            mValidTypes.Add("file://", NdefUri.File);
            mValidTypes.Add("urn:epc:id:", NdefUri.UrnEpcEid);
            mValidTypes.Add("urn:epc:tag", NdefUri.UrnEpcTag);
            mValidTypes.Add("urn:epc:pat", NdefUri.UrnEpcPat);
            mValidTypes.Add("urn:epc:raw", NdefUri.UrnEpcRaw);
            mValidTypes.Add("urn:epc", NdefUri.UrnEpc);
            mValidTypes.Add("urn:nfc", NdefUri.UrnNfc);
        }

        #endregion
    }
}
