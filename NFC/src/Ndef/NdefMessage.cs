/*
 * Holds an NDEF message as a list of NdefRecord objects and converts between that list and its
 * byte form. The byte constructors and the Data setter go through createMessage, which cuts the
 * buffer into records one at a time and lets each NdefRecord report how many bytes it consumed.
 * Data, Length and ToByteArray go the other way through packRecords, which concatenates each
 * record's own serialized bytes.
 */
using System;
using System.Collections.Generic;

namespace NFC.Ndef
{
    public class NdefMessage : List<NdefRecord>
    {
        #region constructor/destructor

        public NdefMessage()
        { }

        /// <summary>
        /// Parses from offset to the end of the buffer; createMessage receives data.Length as its
        /// exclusive end.
        /// </summary>
        public NdefMessage(byte[] data, int offset)
        {
            if (data == null)
            {
                throw new NullReferenceException("! NdefMessage constructor, data contains NULL reference");
            }
            createMessage(data, offset, data.Length);
        }

        /// <summary>
        /// Parses length bytes starting at offset, so the exclusive end is offset + length; for
        /// example, offset 4 and length 20 parse bytes 4 through 23.
        /// </summary>
        public NdefMessage(byte[] data, int offset, int length)
        {
            if (data == null)
            {
                throw new NullReferenceException("! NdefMessage constructor, data contains NULL reference");
            }
            createMessage(data, offset, offset + length);
        }

        public NdefMessage(byte[] data)
        {
            if (data == null)
            {
                throw new NullReferenceException("! NdefMessage constructor, data contains NULL reference");
            }
            createMessage(data, 0, data.Length);
        }

        /// <summary>
        /// Adds the records in order and rewrites their flags so only the first has MessageBegin
        /// and only the last has MessageEnd. The caller's record objects are changed in place. A
        /// single record gets both flags, and an empty array gives an empty message.
        /// </summary>
        public NdefMessage(NdefRecord[] records)
        {
            if (records == null)
            {
                throw new NullReferenceException("! NdefMessage constructor, records contains NULL reference");
            }
            for (int index = 0; index < records.Length; index++)
            {
                records[index].MessageBegin = (index == 0);
                records[index].MessageEnd = (index == records.Length - 1);
                this.Add(records[index]);
            }
        }

        #endregion

        #region properties
        public bool Empty
        {
            get { return (this.Records.Length == 0); }
        }

        public byte[] Data
        {
            get
            {
                // Serializes on every read; nothing is cached, so each get builds a fresh array.
                return packRecords();
            }
            set
            {
                if (value == null)
                {
                    throw new NullReferenceException();
                }
                // Parsed records are appended after whatever the list already holds.
                createMessage(value, 0, value.Length);
            }
        }

        public int Length
        {
            // Finds the byte size by serializing the whole message, so it costs as much as reading
            // Data.
            get { return packRecords().Length; }
        }

        public NdefRecord[] Records
        {
            get
            {
                // Returns a new array, so reordering it leaves the message unchanged; the record
                // objects themselves are shared.
                NdefRecord[]    records = new NdefRecord[this.Count];
                for (int index = 0; index < Count; index++)
                {
                    records[index] = this[index];
                }
                return records;
            }
        }

        public NdefRecordType[] RecordTypes
        {
            get
            {
                NdefRecordType[]    types = new NdefRecordType[this.Count];
                for (int index = 0; index < Count; index++)
                {
                    types[index] = base[index].RecordType;
                }
                return types;
            }
        }
        
        #endregion

        #region public methods

        /// <summary>
        /// Scans twice: first to size the result, then to fill it in list order. When nothing
        /// matches, the result is an empty array, not null.
        /// </summary>
        public NdefRecord[] GetRecords(NdefRecordType type)
        {
            int records = 0;
            foreach (NdefRecord record in this)
            {
                if (record.RecordType == type) records++;
            }
            NdefRecord[] result = new NdefRecord[records];
            records = 0;
            foreach (NdefRecord record in this)
            {
                if (record.RecordType == type)
                {
                    result[records++] = record;
                }
            }
            return result;
        }

        public byte[] ToByteArray()
        {
            return packRecords();
        }

        public void Dump()
        {
            foreach (NdefRecord rec in this)
            {
                rec.Dump();
            }
        }
        #endregion

        #region local methods

        /// <summary>
        /// Sizes the buffer from each record's Length, then copies each record's Data in list
        /// order. This method does not adjust MessageBegin or MessageEnd, so the header flags go
        /// out exactly as each record holds them.
        /// </summary>
        private byte[] packRecords() 
        {
            int             dataLen = 0;
            byte[]          data, recordData;

            foreach (NdefRecord record in this)
            {
                dataLen += record.Length;
            }
            data = new byte[dataLen];
            dataLen = 0; // time to check the index growth
            foreach (NdefRecord record in this)
            {
                recordData = record.Data;
                Array.Copy(recordData, 0, data, dataLen, recordData.Length);
                dataLen += recordData.Length;
            }
            return data;
        }
        /// <summary>
        /// end is the exclusive end index into data. An offset past it, or fewer than 3 bytes
        /// remaining, is rejected.
        /// </summary>
        private void createMessage(byte[] data, int offset, int end)
        {
            if (data == null)
            {
                throw new NullReferenceException("Cannot create message from NULL reference data");
            }
            // An offset equal to end passes this check but then fails the three-byte minimum
            // below.
            if (offset < 0 || offset > end)
            {
                throw new NfcIllegalArgumentException("Offset value < 0 or greather input data");
            }
            if ((end - offset) < 3)
            {
                throw new NfcIllegalArgumentException("Not enough data for valid NDEF record");
            }
            // Each pass needs at least three bytes, the smallest possible record, so a trailing
            // tail of one or two bytes is left unparsed. Example: a 12-byte buffer holding one
            // 10-byte record stops at offset 10, because 13 > 12.
            while( offset + 3 <= end)
            {
                // The record is given all remaining bytes and throws if its declared sizes go
                // beyond them.
                NdefRecord      record = new NdefRecord(data, offset, end - offset);
                base.Add(record);
                // Length is the size the record parsed, which is at least 3, so the loop always
                // moves forward.
                offset += record.Length;
            }
        }
        #endregion
    }
}
