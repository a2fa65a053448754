#region Using Directives

using System;
using System.Diagnostics;

using NFC.Ndef;

#endregion

namespace NFC.Ce
{
	//
	// ISO-DEP emulation
	//
	delegate void OnPduResponseHandler(byte[] data);

	class Iso14443Emulation
	{
		public event OnPduResponseHandler OnPduResponse;
		public event OnTagContentsChangedHandler OnTagContentsChanged;

		//
		// ISO constants
		//
		private const byte ISO_CMD_READ = 0xB0;
		private const byte ISO_CMD_UPDATE = 0xD6;
		private const byte ISO_CMD_SELECT = 0xA4;
		private const ushort ISO_SW1_SW2_OK = 0x9000;
		private const byte ISO_P1_APPLICATION = 0x04;

		//
		// Type-4 Tag constants
		//

		// hard coded ID of capabilities registered file (mandatory)
		private const ushort TYPE4_ISO_CC = 0xE103;

		// hardcoded file ID
		private const ushort TYPE4_PAYLOAD_1 = 0xE104;

		/* memory map */
		private const byte NFC_NDEF_FILE_ID_OFFSET = 9;
		private const byte NFC_CC_OFFSET = 0;
		private const byte NFC_CC_LENGTH = 15;
		private const byte NFC_PAYLOAD_OFFSET = 15;

		private ushort mCurrentID = 0;
		private byte[] mResponse;
		private byte[] mCC;
		private byte[] mMemory;
		private int mUsedSize;

		// ISO application ID (always 7 bytes)
		private byte[] mIsoApplicationID =
			new byte [] {
			  0xD2, 0x76, 0x00, 0x00, 0x85, 0x01, 0x00
			};

		//
		// Constructor
		//
		public Iso14443Emulation(int size)
		{
			mResponse = new byte[2];

			mCC = new byte [] {
				(byte)0x00,
				(byte)0x0F,
				(byte)0x10, // version
				(byte)0x00, (byte)0x3B, // read 
				(byte)0x00, (byte)0x34, // write
				(byte)0x04, // tag
				(byte)0x06, // size
				(byte)0xE1,
				(byte)0x04, // fileid
				(byte)0x04, // size
				(byte)0x00,
				(byte)0x00, // read
				(byte)0x00	// write
			};

			// allocate memory
			mMemory = new byte[size];

			// copy HCE mapping into memory
			Array.Copy(mCC, 0, mMemory, 0, mCC.Length);

			mUsedSize = NFC_CC_LENGTH;
		}

		//
		// NDEF accessors
		//
		public NdefMessage Message
		{
			get	{
				return getNdefMessage();
			}

			set {
				setNdefMessage(value);
			}
		}

		//
		// This is the entry point to invoke simulation : the ISO response is
		// raised through the OnPduResponse event.
		//
		public void DispatchPdu(byte[] data)
		{
			// at least two bytes
			if (data.Length < 2) {
				notSupportedResponse();
			}
			else {
        // everything else than zero is a native desfire PDU
				if(data[0] != 0) {
					onDispatchDesfireNativeCommand(data);
				}
			// the CLS byte must be zero, everything else is not supported
				else {
					onDispatch7816Command(data);
				}
			}
		}

		//
		// Basic response (always ok)
		//
		protected void sendResponse()
		{
			// simple OK 
			mResponse[0] = 0x90;
			mResponse[1] = 0x00;
			OnPduResponse(mResponse);
		}

		//
		// Custom response
		//
		protected void sendResponse(byte b1, byte b2)
		{
			mResponse[0] = b1;
			mResponse[1] = b2;

			OnPduResponse(mResponse);
		}

		//
		// This sends back data from the memory along with the OK sequence
		//
		protected void sendResponseData(int offset, int length) 
		{
			byte[] copyResponse = new byte[length + 2];

			Array.Copy(mMemory, offset, copyResponse, 0, length);

			// append OK response
			copyResponse[copyResponse.Length-2] = (byte)0x90;
			copyResponse[copyResponse.Length-1] = 0x00;

			OnPduResponse(copyResponse);
		}

		//
		// Simple fail response
		//
		protected virtual void notSupportedResponse()
		{
			// default response if command not supported
			sendResponse((byte)0x6a, (byte)0x81);
		}

		//
		// This is the entry point for simulating a ISO-14443-4 tag
		//
		protected virtual void onDispatch7816Command(byte[] pdu)
		{
			// SELECT FILE (ID or application ID)
			switch(pdu[1])
			{
				case ISO_CMD_SELECT:
				{
					// select the NFC application ?
					if(pdu[4] == 0x07) {
						selectApplication(pdu, 5, Math.Min(pdu[4], pdu.Length-5)); // Lc bytes, not a trailing Le
					}
					// select file ?
					else if (pdu[4] == 0x02) {
						ushort id;

						// build address
						id = pdu[5]; id <<= 8; id |= pdu[6];

						selectID(id);
					}
					else {
						Debug.WriteLine("cemu: ! invalid ISO select, not supported (only 0x07, 0x02)");
						notSupportedResponse();
					}
					break;
				}
				// READ BINARY 
				case ISO_CMD_READ:
				{
					readBinary(pdu[2] << 8 | pdu[3], pdu[4]);
					break;
				}
				// WRITE BINARY 
				case ISO_CMD_UPDATE:
				{
					if (pdu.Length < 5) {
						notSupportedResponse();
						break;
					}
					updateBinary(pdu[2] << 8 | pdu[3], pdu, 5, pdu[4]);
					break;
				}
				default:
				{
					Debug.WriteLine("cemu: ! invalid PDU command, not supported");
					notSupportedResponse();
					break;
				}
			}
		}

		//
		// SELECT NFC application
		//
		private void selectApplication(byte[] data, int offset, int length)
		{
			Debug.WriteLine("cemu: ISO SELECT NFC application");

			// we only support the NFC Forum application ID : D2 76 00 00 85 01
			// others will throw the appropriate response code
			if(mIsoApplicationID.Length == length)
			{
				foreach( byte b in mIsoApplicationID )
				{
					if(b != data[offset++])
					{
						notSupportedResponse();
						return;
					}
				}

				// if we are here, the application ID matches
				sendResponse();
			}
			else {
				notSupportedResponse();
			}
		}

		//
		// SELECT file
		//
		private void selectID(ushort id)
		{
			switch(id)
			{
                case TYPE4_ISO_CC:
                {
					mCurrentID = TYPE4_ISO_CC;

                    Debug.WriteLine("cemu: ISO SELECT ID (CC) " + id);

					// just say OK
					sendResponse();

					break;
                }
				case TYPE4_PAYLOAD_1:
				{
					mCurrentID = id;

					Debug.WriteLine("cemu: ISO SELECT ID " + id);

					// just say OK
					sendResponse();

					break;
				}
				default:
				{
					Debug.WriteLine("cemu: ISO SELECT unsupported ID ! " + string.Format("{0:X2}", id));
					sendResponse((byte)0x6a, (byte)0x82);

					break;
				}
			}
		}

		//
		// Called over and over
		//
		void readBinary (int addressOffset, int length)
		{
			if(NFC_PAYLOAD_OFFSET + addressOffset + length > mMemory.Length)
			{
				Debug.WriteLine("cemu:!  error, not enough memory for for ISO read, out of range");
				sendResponse((byte)0x6a, (byte)0x80); // no space 
				return;
			}

			switch(mCurrentID)
			{
                case TYPE4_ISO_CC:
                {
                    Debug.WriteLine("cemu: READ CC, at offset " + addressOffset + " length " + length);
                    //
                    // Check parameters are exactly what is documented above...
                    //
                    if(addressOffset != 0 || length != NFC_CC_LENGTH)
                    {
                        Debug.WriteLine("cemu: ! Bad param to read CC at offset " + addressOffset + " and length " + length);
                        sendResponse((byte)0x6a, (byte)0x80);
                        break;
                    }

                    sendResponseData(0, NFC_CC_LENGTH);

                    break;
                }
				case TYPE4_PAYLOAD_1:
				{

					Debug.WriteLine("cemu: READ binary, at offset " + addressOffset + " length " + length);

					sendResponseData(NFC_PAYLOAD_OFFSET+addressOffset, length);
					break;
				}
				default:
				{
					notSupportedResponse();
					break;
				}
			}
		}

		//
		// Write binary data
		//
		void updateBinary(int addressOffset, byte[] data, int offset, int length)
		{
			Debug.WriteLine("cemu: UPDATE binary , offset " + addressOffset + " length " + length );

			int bytesWritten;

			if(mCurrentID == TYPE4_PAYLOAD_1)
			{
				if (offset + length > data.Length || NFC_PAYLOAD_OFFSET + addressOffset + length > mMemory.Length)
				{
					Debug.WriteLine("cemu:!  error, ISO update out of range");
					sendResponse((byte)0x6a, (byte)0x80);
					return;
				}

				// virtually grow buffer for writes outside the previously allocated size
				// client must have written a zero-length message before
				if((NFC_PAYLOAD_OFFSET + addressOffset + length) > mUsedSize) {
					mUsedSize += addressOffset + length;
				}
				Array.Copy(data, offset, mMemory, NFC_PAYLOAD_OFFSET + addressOffset, length);

				// say everything is OK
				sendResponse();

				if (OnTagContentsChanged != null)
				{
					if (addressOffset == 0 && length >= 2)
					{
						bytesWritten = data[offset] << 8 | data[offset+1];
						Debug.WriteLine(String.Format("Write CC {0:X2} {1:X2}", data[offset], bytesWritten));

						if (bytesWritten == 0)
						{
							OnTagContentsChanged(this, new NfcTagContentsChangeArgs(new NdefMessage())); // empty message!
						}
						else
						{
							OnTagContentsChanged(this, new NfcTagContentsChangeArgs(new NdefMessage(mMemory, NFC_PAYLOAD_OFFSET + 2, bytesWritten))); // +2 header
						}
					}
				}
			}
			else
			{
				sendResponse((byte)0x6a, (byte)0x80);
			}
		}

		//
		// starts with first PDU byte
		//
		protected virtual void onDispatchDesfireNativeCommand(byte[] data)
		{
			notSupportedResponse();
		}

		private NdefMessage getNdefMessage()
		{
			// the NDEF file starts with its two-byte length (NLEN)
			int length = mMemory[NFC_PAYLOAD_OFFSET] << 8 | mMemory[NFC_PAYLOAD_OFFSET + 1];
			NdefMessage message = length == 0 ? new NdefMessage() : new NdefMessage(mMemory, NFC_PAYLOAD_OFFSET + 2, length);
			return message;
		}

		// setNdefMessage
		private void setNdefMessage(NdefMessage message)
		{
			byte[] data = message.Data;

			// the NDEF file starts with its two-byte length (NLEN), as updateBinary reads it
			mMemory[NFC_PAYLOAD_OFFSET] = (byte)(data.Length >> 8);
			mMemory[NFC_PAYLOAD_OFFSET + 1] = (byte)data.Length;
			Array.Copy(data, 0, mMemory, NFC_PAYLOAD_OFFSET + 2, data.Length);
		}
	}
}
