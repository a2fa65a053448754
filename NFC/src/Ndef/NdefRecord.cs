/*
 * Models one NDEF record (a header byte, an optional type, an optional ID and a payload) and
 * converts it to and from bytes. create parses the fields in wire order and checks each declared
 * size against the bytes left; InsertData writes them back in the same order. AppendPayload, the
 * PayLoad setter and setID each adjust mRecordSize along with the field they change. This matters
 * because Data allocates exactly that many bytes, InsertData throws on any mismatch, and
 * NdefMessage advances by Length while parsing. The SR header bit selects a one-byte or four-byte
 * payload length and is cleared once the payload grows past 255 bytes.
 */
using System;
using System.Diagnostics;

namespace NFC.Ndef
{
    public class NdefRecord
    {
        #region ndef properties

        /// <summary>
        /// Number of payload bytes; it is zero whenever mPayLoad is null.
        /// </summary>
        private int mPayloadLength;
        private byte[] mPayLoad;

        // 0x00 -> 0xFF    - ID Information
        private byte mIDLength;
        /// <summary>
        /// Null when no ID is set; mIDLength gives how many ID bytes are written.
        /// </summary>
        private byte[] mID;

        // 0x00 -> 0xFF   - Record type size
        private byte mTypeSize;
        /// <summary>
        /// ASCII bytes of the type name; mTypeSize counts them and is zero when no name was given.
        /// </summary>
        private byte[] mType;

        // The NDEF header 
        //  7,6,5,4,3,2,1,0
        // |M|E|C|S|I|R|R|R|
        private byte mHeader;


        // 7 ->  MessageBegin
        // 6 ->  MessageEnd
        // 5 ->  Chunked record
        // 4 ->  If is true, payload length is represented by one byte (payload with zero length is valid), 
        //       else is 4 bytes of length
        // 3 ->  If is true, ID field is present ID length field is present if the IL field is set to one)
        // 2 ->  TNF - RFU
        // 1 ->  TNF
        // 0 ->  TNF        
        private NdefRecordType mRecordType;

        // contains the 
        // + 3, if the record is a short one
        // + 6, if the record is a long one
        // + type size
        // + ID Length
        // + Payload length
        private int mRecordSize;

        #endregion

        #region constructor / destructor

        public NdefRecord()
        {
            mRecordType = NdefRecordType.Empty;
            // Header 0x10 sets SR with TNF 0. A size of 3 covers the header, a zero type length
            // and a zero one-byte payload length, so Data returns just those three bytes.
            mHeader = 0x10;
            mRecordSize = 3;
        }

        public NdefRecord(byte[] data)
        {
            validate(data);
            create(data, 0, data.Length);
        }

        public NdefRecord(byte[] data, int offset) 
        {
            validate(data);
            // An offset at or beyond data.Length gives a non-positive length, which create
            // rejects.
            create(data, offset, data.Length - offset);
        }

        public NdefRecord(byte[] data, int offset, int length)
        {
            validate(data);
            create(data, offset, length);
        }

        /// <summary>
        /// Example: NfcForumRtd with name "T" and a 5-byte payload gives header 0x11, which becomes
        /// 0xD1 once MessageBegin and MessageEnd are set, and a size of 3 + 1 + 5 = 9.
        /// </summary>
        public NdefRecord(NdefRecordType recordType, string name, byte[] id, byte[] payload)
        {
            mRecordType = recordType;
            // An Empty record type throws here, before any field is set.
            validateEmptyRecord();
            // Only the low three TNF bits of the type go into the header, with SR set for the
            // one-byte payload length. MB and ME are then set so the record stands alone as a
            // one-record message.
            mHeader = (byte)(0x10 | (7 & (byte)recordType));
            mRecordSize = 3;
            mPayLoad = null;
            mID = null;
            if (name != null && name.Length > 0)
            {
                mType = System.Text.Encoding.ASCII.GetBytes(name);
                mTypeSize = (byte)mType.Length;
                // Adding name.Length matches the byte count because the ASCII encoding produces
                // one byte per character.
                mRecordSize += name.Length;
            }
            if (recordType != NdefRecordType.Empty)
            {
                if (id != null)
                {
                    // setID adds the ID bytes plus their length byte to the size and sets the IL
                    // flag.
                    setID(id);
                }
                if (payload != null)
                {
                    AppendPayload(payload);
                }
            }
            // These are set last, after the header and size are final. NdefMessage's record-array
            // constructor rewrites them for multi-record messages.
            MessageBegin = true;
            MessageEnd = true;
        }

        #endregion

        #region public methods

        /// <summary>
        /// Writes the record into the given buffer, starting at the offset,
        /// and returns the record size.
        /// </summary>        
        public int InsertData(byte[] data, int offset)
        {
            // Null data throws NullReferenceException. The range checks then make sure the whole
            // record fits from offset onward.
            validate(data);
            if (offset < 0 || offset > data.Length)
            {
                throw new NfcIllegalArgumentException("Offset value invalid, cannot insert data");
            }
            else if ((data.Length - offset) < mRecordSize)
            {
                throw new NfcIllegalArgumentException("Not enough size for inserting record information");
            }

            int         index;
            index       = offset;
            
            // Fields are written in wire order: header, type length, payload length, optional ID
            // length, type, ID, payload.
            data[index++] = mHeader;
            data[index++] = mTypeSize;

            // A short record (SR set) is written with a one-byte length.
            if ((mHeader & 0x10) != 0)
            {

                data[index++] = (byte)mPayloadLength;
            }
            else
            {
                // Long records store the length as four bytes, most significant first; for
                // example, 300 is written as 00 00 01 2C.
                data[index++] = (byte)(mPayloadLength >> 24);
                data[index++] = (byte)(mPayloadLength >> 16);
                data[index++] = (byte)(mPayloadLength >> 8);
                data[index++] = (byte)(mPayloadLength & 0xff);
            }

            // The ID length byte is written whenever IL is set, even for an empty ID, matching the
            // one byte that setID and create count for it.
            if ((mHeader & 0x08) != 0)
            {
                data[index++] = mIDLength;
            }

            // copy the type information
            if (mTypeSize != 0)
            {
                Array.Copy(mType, 0, data, index, mTypeSize);
                index += mTypeSize;
            }

            // copy the id - if any
            if (mIDLength != 0)
            {
                Array.Copy(mID, 0, data, index, mIDLength);
                index += mIDLength;
            }

            // copy the payload - if any
            if (mPayloadLength != 0)
            {
                Array.Copy(mPayLoad, 0, data, index, mPayloadLength);
                index += mPayloadLength;
            }
            
            // A mismatch means mRecordSize no longer matches the fields; the bytes already written
            // to data stay where they are.
            if( index - offset != mRecordSize )
                throw new System.InvalidOperationException("Insert bytes does not match with given record size");

            return mRecordSize;
        }

        public void AppendPayload(byte[] data)
        {
            validateEmptyRecord();
            AppendPayload(data, 0);
        }

        public void AppendPayload(byte[] data, int offset)
        {
            validateEmptyRecord();
            if (data == null)
            {
                // Null data is forwarded with a zero length, which the three-argument overload
                // treats as a no-op before it checks the length.
                AppendPayload(data, 0, 0);
            }
            else
            {
                // An offset equal to data.Length gives a zero length, which throws below.
                AppendPayload(data, offset, data.Length - offset);
            }
        }

        public void AppendPayload(byte[] data, int offset, int length)
        {
            validateEmptyRecord();

            // Null or empty arrays are ignored without error, whereas a zero length on a non-empty
            // array throws.
            if (data == null || (data.Length == 0))
            {
                return;
            }
            else if( length <= 0 )
            {
                throw new NfcIllegalArgumentException("! illegal length info");   
            }
            else if (offset < 0 || (offset + length) > data.Length)
            {
                throw new NfcIllegalArgumentException("! illegal length/offset info");
            }

            // The first payload copies the slice directly.
            if (mPayLoad == null)
            {
                mPayLoad = new byte[length];
                Array.Copy(data, offset, mPayLoad, 0, length);
                mPayloadLength = length;
                mRecordSize += length;
            }
            else
            {
                // Later calls allocate a combined buffer and copy the old bytes, then the new
                // ones, so appends add up.
                byte[]          buffer = new byte[mPayloadLength + length];
                Array.Copy(mPayLoad, 0, buffer, 0, mPayloadLength);
                Array.Copy(data, offset, buffer, mPayloadLength, length);
                mPayLoad = buffer;
                mPayloadLength += length;
                mRecordSize += length;
            }
            // check payload length format
            if (mPayloadLength > 255 && (mHeader & 0x10) != 0)
            {
                // if short record - change to long record
                mRecordSize += 3;
                // Example: appending 200 bytes and then 100 gives 300, so the length field grows
                // from 1 to 4 bytes and the size gains 3. Appends never switch the record back to
                // short form.
                mHeader = (byte)(mHeader & ~0x10);
            }
        }

        #endregion

        #region properties

        public NdefRecordType RecordType
        {
            get { return mRecordType; }
        }

        public int Length
        {
            // Serialized size in bytes, including the header and the length fields.
            get { return mRecordSize; }
        }

        public int PayloadLength
        {
            get { return mPayloadLength; }
        }

        public byte[] PayLoad
        {
            get { return mPayLoad; }
            // Assigning replaces the payload, as a short record again. Null leaves the payload empty.
            set
            {
                // Removes the old payload and, for a long record, its three extra length bytes, so
                // the size returns to the short-record form before AppendPayload adds the new
                // bytes. Example: a long record with a 300-byte payload loses 303, then a 10-byte
                // value adds 10.
                mRecordSize -= (mHeader & 0x10) != 0 ? mPayloadLength : mPayloadLength + 3;
                mHeader |= 0x10;
                mPayLoad = null;
                mPayloadLength = 0;
                AppendPayload(value);
            }
        }

        public int IDLength
        {
            get { return mIDLength; }
        }

        public byte[] Data
        {
            get 
            {
                // Allocates exactly mRecordSize bytes; InsertData throws if the fields need a
                // different count.
                byte[]  data = new byte[mRecordSize];
                InsertData(data, 0);
                return data; 
            }
        }

        public byte[] ID
        {
            get { return mID; }
            set
            {
                // Only non-Empty records accept an ID; assigning null removes it.
                if (mRecordType == NdefRecordType.Empty)
                {
                    throw new NfcIllegalArgumentException("Record type is EMPTY, ID could not be set");
                }
                setID(value); 
            }
        }

        /// <summary>
        /// Writes only the size and the type to the debug output.
        /// </summary>
        public void Dump()
        {
            Debug.WriteLine("Ndef record, size: " + mRecordSize);
            Debug.WriteLine(" Type: " + mRecordType );
            switch (mRecordType)
            {
                case NdefRecordType.Empty:
                    break;
                case NdefRecordType.NfcForumRtd:
                    break;
                case NdefRecordType.Mime:
                case NdefRecordType.Uri:
                    break;
                case NdefRecordType.ExternalRtd:
                    break;
                case NdefRecordType.Unknown:
                    break;
            }
        }

        public bool MessageBegin 
        {
            get { return (mHeader & 0x80) != 0; }
            set
            {
                if (value)
                {
                    mHeader |= 0x80;
                }
                else
                {
                    // 0x7f clears bit 7 and keeps the other header bits.
                    mHeader &= 0x7f;
                }
            }
        }

        public bool MessageEnd
        {
            get { return (mHeader & 0x40) != 0; }
            set
            {
                if (value)
                {
                    mHeader |= 0x40;
                }
                else
                {
                    // 0xbf clears bit 6 only.
                    mHeader &= 0xbf;
                }
            }            
        }
        #endregion

        #region local methods

        private void create(byte[] data, int offset, int length)
        {
            int     available_len;
            // Checks that offset and length lie inside the buffer before any byte is read.
            if (data == null)
                throw new NullReferenceException("NdefRecord data reference is NULL");
            else if( length <= 0 || offset < 0 )
                throw new NfcIllegalArgumentException( "NdefRecord data reference is undefined" );
            else if( (offset + length) > data.Length )
                throw new System.IndexOutOfRangeException("NdefRecord offset out offset range" );
            System.Diagnostics.Debug.WriteLine("[NDEFRecord] CREATE from array len=" + length + " offset=" + offset);
            System.Diagnostics.Debug.WriteLine(HexDump.Dump(data, offset, length));
            // available_len starts as the bytes after the header, the type length and a one-byte
            // payload length; each later size is checked against it and subtracted from it.
            // Example: a length of 9 with type size 1 leaves 6, then 5 after the type, so a
            // payload of up to 5 bytes is accepted.
            available_len = length - 3;
            mHeader = data[offset++];
            Debug.WriteLine( " - Header byte 0x" + string.Format("{0:X2}", mHeader));
            mTypeSize = data[offset++];
            Debug.WriteLine(" - Type size " + mTypeSize);
            if (mTypeSize > available_len)
            {
                throw new NfcIllegalArgumentException("! illegal type size");
            }
            available_len -= mTypeSize;
            mPayloadLength = 0;
            // mRecordSize is rebuilt from the parsed fields, so it ends up equal to the number of
            // bytes this record occupies in data.
            mRecordSize = 2; // header and type length
            if ((mHeader & (1 << 4)) != 0)      // payload length contains one byte
            {
                mPayloadLength = data[offset++];
                if (mPayloadLength > available_len)
                {
                    throw new NfcIllegalArgumentException("! illegal payload size");
                }
                mRecordSize += 1;
            }
            else            // long payload message
            {
                if (available_len < 4)
                {
                    throw new NfcIllegalArgumentException("! long payload data missing");
                }
                // Big-endian four-byte length; if the top bit is set the int becomes negative,
                // which the check below rejects.
                mPayloadLength = (data[offset++] << 24);
                mPayloadLength |= (data[offset++] << 16);
                mPayloadLength |= (data[offset++] << 8);
                mPayloadLength |= (data[offset++]);
                if (mPayloadLength < 0 || mPayloadLength > available_len)
                {
                    throw new NfcIllegalArgumentException("! illegal payload size");
                }
                mRecordSize += 4;
            }
            available_len -= mPayloadLength;
            Debug.WriteLine(" - Payload size " + mPayloadLength);
            mIDLength = 0;
            if ((mHeader & (1 << 3)) != 0)
            {
                // if ID field is valid, IDLength field must be present
                mIDLength = data[offset++];
                if (mIDLength > available_len)
                {
                    throw new NfcIllegalArgumentException("! illegal ID size");
                }
                mRecordSize += 1;
            }
            Debug.WriteLine(" - ID size " + mIDLength);
            if (mTypeSize != 0)
            {
                mType = new byte[mTypeSize];
                Array.Copy(data, offset, mType, 0, mTypeSize);
                offset += mTypeSize;
            }
            mRecordSize += mTypeSize;
            if (mIDLength != 0)
            {
                mID = new byte[mIDLength];
                Array.Copy(data, offset, mID, 0, mIDLength);
                offset += mIDLength;
                mRecordSize += mIDLength;
            }
            if (mPayloadLength != 0)
            {
                mPayLoad = new byte[mPayloadLength];
                Array.Copy(data, offset, mPayLoad, 0, mPayloadLength);
                mRecordSize += mPayloadLength;
            }
            // The record type comes from the TNF bits; values 6 and 7 match no named
            // NdefRecordType member.
            mRecordType = (NdefRecordType)(mHeader & (0x07));
        }

        /// <summary>
        /// Empty records carry no payload or ID; AppendPayload, the ID setter path and the typed
        /// constructor call this first.
        /// </summary>
        private void validateEmptyRecord()
        {
            if (mRecordType == NdefRecordType.Empty)
            {
                throw new NfcIllegalArgumentException("Record type empty not allowed");
            }
        }

        private void validate(byte[] data)
        {
            if( data == null )
                throw new NullReferenceException("Data input reference is NULL");
        }

        /// <summary>
        /// Works out the old ID's share of the size first, because the header and mIDLength change
        /// below. Example: replacing a 4-byte ID with a 6-byte one adds 7 and removes 5, a net gain
        /// of 2.
        /// </summary>
        private void setID(byte[] id)
        {
            int     length = 0;
            if ((mHeader & 8) != 0)
            {
                length = mIDLength + 1;
            }
            if (id != null)
            {
                // An oversized ID throws before any field changes, so the record stays as it was.
                if (id.Length > 0xff)
                {
                    throw new NfcIllegalArgumentException("Id length to high, only < 256 is supported");
                }
                mID = new byte[id.Length];
                Array.Copy(id, mID, id.Length);

                // An empty array still sets IL and counts one length byte, with no ID bytes.
                mHeader |= (8);
                mIDLength = (byte)(id.Length);
                mRecordSize += (id.Length + 1);
            }
            else
            {
                mID = null;
                mIDLength = 0;
                // 0xf7 clears only the IL bit.
                mHeader &= 0xf7;
            }
            mRecordSize -= length;
        }
        #endregion
    }
}
