#region Using Directives

using System;
using System.Diagnostics;

using NFC;

#endregion Using Directive

namespace NFC.MifareUL
{
	/// <summary>
	/// MifareUL
	/// </summary>
	public class  MifareULConnection : NfcTagConnection
	{
		// The size of the tag in blocks
		private const int UL_MAX_BLOCKS = 16;

		// One Time Programmbale block
		private const int UL_OTP_OFFSET = 12;
		
		// Lock block
		private const int UL_LOCK_OFFSET = 10;
		
		// block size
		private const int UL_BLOCK_SIZE = 4;
		private const int UL_OTP_SIZE = 4;
		private const int UL_USER_SIZE = UL_BLOCK_SIZE * (UL_MAX_BLOCKS - 4);
		private const int UL_READ_SIZE = 16;

		// Preserved blocks
		private const int UL_SYSTEM_BLOCKS = 4;

		private Provider.IMifareULReader m_Reader;

		// System area = Lock+OTP
		private byte[] m_SystemArea;

		// The cache 
		private byte[] m_Cache;
		private bool[] m_CacheLineValid;

		// One Time Programmable
		private byte[] m_Otp;

		// PDUs
		private byte[] m_ReadPdu;
		private byte[] m_WritePdu;

		// Locks
		private byte m_Lock0;
		private byte m_Lock1;

		public MifareULConnection(Provider.IMifareULReader reader, NfcUid uid)
 			:
			base(reader, uid)
		{
			m_Reader = reader;

			// We need a writable cache
			m_Cache = new byte[UL_USER_SIZE];
			m_CacheLineValid = new bool[4];

			// Cache the transceiver buffers
			m_ReadPdu = new byte[2];
			m_WritePdu = new byte[6];
		}

		#region Public Interface

		//
		// The Tag type we adhere to
		//
		public override NfcTargetType TagType
		{
			get
			{
				return NfcTargetType.MifareUL;
			}
		}

		//
		// Ping to see that the tag is still in range
		//
		public override bool PollTag() 
		{
			return m_TagReader.Check();
		}

		//
		// Size of user data
		//

		public int DataSize
		{
			get {
				return UL_USER_SIZE;
			}
		}

		//
		// Reading of bytes
		//
		public byte Read(int address) 
		{
			// validate parameters and ensure the cache is filled
			validateRange(address, 1);
			refreshCache(address, 1);

			// reading is from cache
			return m_Cache[address];
		}
		
		public byte[] Read(int address, int length)
		{
			Debug.WriteLine("Read from " + address + " length " + length);

			// validate parameters
			validateRange(address, length);

			// Must be sync with resulting buffer
			byte[] result = new byte[length];

			// Reading is done through the cache
			return readFromCache(address, result);
		}
		
		//
		// Writing of data
		//
		public void WriteByte(int address, byte data) 
		{
			// Validate parameters, ensure cache is filled
			validateRange(address, 1);
			refreshCache(address, 1);

			// update cache
			m_Cache[address] = data;

			// write back cache
			writeCache(address, 1);
		}
		
		public void Write(int address, byte[] data) 
		{
			if (data == null) {
				throw new NullReferenceException();
			}
			Write(address, data, 0, data.Length);
		}
		
		public void Write(int address, byte[] data, int length) 
		{
			Write(address, data, 0, length);
		}
		
		public  void Write(int address, byte[] data, int offset, int length) 
		{
			// Validate parameters
			validateRange(address, length);
			// ensure cache
			refreshCache(address, length);
			// update
			updateCache(address, data, offset, length);
			// write cache back
			writeCache(address, length);
		}
		
		
		//
		// Formatting
		//
		public void Format()
		{
			// init complete memory with 0xFF
			for(int i = 0; i < UL_USER_SIZE; i++ ) {
				m_Cache[i] = 0xFF;
			}

			// the cache already has the lock 
			writeCache(0, UL_USER_SIZE);
		}
		
		// 
		// Locking
		//
		public void Lock(int address) 
		{
		}
		
		public void Lock(int address, int length) 
		{
		}

		public void LockBlock(int blockNumber) 
		{
			// the lock bytes come from the tag
			readSystemMemory();

			if (blockNumber > 9)
			{
				if ((m_Lock0 & 0x04) != 0)
				{
				throw new NfcIllegalArgumentException("! lockbits for block 10-15 are locked");
				}
			}
			else if (blockNumber > 3)
			{
				if ((m_Lock0 & 0x02) != 0)
				{
					throw new NfcIllegalArgumentException("! lockbits for block 4-9 are locked");
				}
			}
			else if (blockNumber == 3)
			{
				if ((m_Lock0 & 0x01) != 0)
				{
					throw new NfcIllegalArgumentException("! lockbits for block 3 are locked");
				}
			}

			switch (blockNumber)
			{
				case 0:
				case 1:
				case 2: 
				{
					throw new NfcIllegalArgumentException("! lockbits for block 0-2 undefined");
				}
				case 3:
				case 4:
				case 5:
				case 6:
				case 7:
				{
					m_Lock0 |= LOCKBITS[blockNumber];
					break;
				}
				default:
				{
					m_Lock1 |= LOCKBITS[blockNumber];
					break;
				}
			}

			// Send the write command of page 2, its first two bytes as read
			m_WritePdu[0] = 0xA2;
			m_WritePdu[1] = 0x02;
			m_WritePdu[2] = m_SystemArea[UL_LOCK_OFFSET - 2];
			m_WritePdu[3] = m_SystemArea[UL_LOCK_OFFSET - 1];
			m_WritePdu[4] = m_Lock0;
			m_WritePdu[5] = m_Lock1;

			m_Reader.Transceive(m_WritePdu);
		}
		
		public bool[] LockBytes 
		{
			get {
				return null;
			}
		}
		
		//
		// Supported checks
		// 
		public bool IsWritable(int address) 
		{
			return IsWritable(address, 1);
		}

		public bool IsWritable(int address, int length) 
		{
			return false;
		} 
		
		public byte[] OTP
		{
			get 
			{
				readSystemMemory();

				// return cached data if possible
				if (m_Otp == null)
				{
					m_Otp = new byte[UL_OTP_SIZE];
					Array.Copy(m_SystemArea, UL_OTP_OFFSET, m_Otp, 0, UL_OTP_SIZE);
				}
				return m_Otp;
			}
			set 
			{
				readSystemMemory();

				// cache the OTP values
				m_Otp = value;
				
				// fake the system memory reflecting the OTP
				Array.Copy(m_Otp, 0, m_SystemArea, UL_OTP_OFFSET, UL_OTP_SIZE);
				
				// Send the write command
				m_WritePdu[0] = 0xA2;
				m_WritePdu[1] = 0x03;
				m_WritePdu[2] = m_Otp[0];
				m_WritePdu[3] = m_Otp[1];
				m_WritePdu[4] = m_Otp[2];
				m_WritePdu[5] = m_Otp[3];

				m_Reader.Transceive(m_WritePdu);

				// NO verify operation supported apparently
			}
		}

		#endregion public interface

		#region Private Methods

		//
		// Parameters checked
		//
		private void validateRange(int offset, int length)
		{
			if (length < 0)
			{
				throw new NfcIllegalArgumentException("Illegal length");
			}
			if (offset < 0 || (offset + length) > DataSize)
			{
				throw new NfcIllegalArgumentException("");
			}
		}
	
		// Caching methods

		private void updateCache(int address, byte[] data, int offset, int length)
		{
			Array.Copy(data, offset, m_Cache, address, length);
		}

		private byte[] readFromCache(int address, byte[] data)
		{
			// Make sure the relevant data is cached
			refreshCache(address, data.Length);

			// do a classic lookup
			Array.Copy(m_Cache, address, data, 0, data.Length);
			
			return data;
		}

		private void writeCache(int address, int length)
		{
			// first block and the block behind the last one touched by the range
			int block = address / UL_BLOCK_SIZE;
			int max = (address + length + UL_BLOCK_SIZE - 1) / UL_BLOCK_SIZE;

			// start writing at the block boundary
			address = block * UL_BLOCK_SIZE;
			
			do
			{	
				m_WritePdu[0] = 0xA2;
				m_WritePdu[1] = (byte)(block + UL_SYSTEM_BLOCKS);

				m_WritePdu[2] = m_Cache[address++];
				m_WritePdu[3] = m_Cache[address++];
				m_WritePdu[4] = m_Cache[address++];
				m_WritePdu[5] = m_Cache[address++];

				m_Reader.Transceive(m_WritePdu);
			}
			while(++block < max);
		}

		private void refreshCache(int address, int length)
		{
			int block = getRxBlockNumber(address);
			int nbTransceived = getRxBlockNumber(address + length - 1);
			do 
			{
				if (!m_CacheLineValid[block])
				{
					// the next address to read 4 bytes from
					int rxAddress = (block * 4) + UL_SYSTEM_BLOCKS;

					Debug.WriteLine("Cache line " + block + " not valid, read block " + rxAddress);

					// read two times 8 bytes #-|
					m_ReadPdu[0] = 0x30;
					// offset is relative to start of user area
					m_ReadPdu[1] = (byte)rxAddress;

					// fill block at two times 8 bytes length
					byte[] received = m_Reader.Transceive(m_ReadPdu);
					
					// this should not happen unless there is a communication error
					if (received == null)
					{
						throw new NfcContactlessException("Transceive operation failed");
					}
					
					// update proper offset
					Array.Copy(received, 0, m_Cache, block * UL_BLOCK_SIZE * 4, UL_BLOCK_SIZE * 4);

					// Set the cache line valid
					m_CacheLineValid[block] = true;
				}
			}
			while (++block <= nbTransceived);
		}

		private int getRxBlockNumber(int address)
		{
			// NOT a nested conditional expression...!
			if (address >= UL_READ_SIZE*2)
				return 2;
			else if (address >= UL_READ_SIZE)
				return 1;
			else
				return 0;
		}

		private void readSystemMemory()
		{
			// Read system area if not cached
			if (m_SystemArea == null)
			{
				m_ReadPdu[0] = 0x30;
				m_ReadPdu[1] = 0;

				m_SystemArea = m_Reader.Transceive(m_ReadPdu);
				m_Lock0 = m_SystemArea[UL_LOCK_OFFSET];
				m_Lock1 = m_SystemArea[UL_LOCK_OFFSET + 1];
			}
		}

		#endregion private methods

		#region Private Data Members

		// Help for LOCKBIT evaluation
		private static byte[] LOCKBITS = new byte[ 16 ]
		  {
			0x01, 0x02, 0x04, 0x08,
			0x10, 0x20, 0x40, 0x80,
			0x01, 0x02, 0x04, 0x08,
			0x10, 0x20, 0x40, 0x80
		  };

		#endregion private members
	}
}
