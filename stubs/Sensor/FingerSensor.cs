// Stand-in for the fingerprint sensor, the ActiveX control behind JaldeZo._DSFEStandard, which this
// machine can't have. A finger is an image file put in the folder Finger of the working folder (or
// $FINGER_DIR): each file is one touch, which a Capture takes and removes once the file is complete
// (unchanged for half a second and readable). The finger lands first, less of it on the glass (that
// capture shows its print at half size in the middle), is pressed down on the next capture, and is
// then off the glass until the next file. A
// template is the 32 x 32 block means of the 256 x 256 grey image behind a header (ID, finger number,
// manager flag); two templates match when their block means correlate by 0.9 or more. The database file,
// and a template file too, holds templates one after the other.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;

namespace Sensor
{
	public class FingerSensor : JaldeZo._DSFEStandard
	{
		public const int ErrNotOpened = -1, ErrFile = -2, ErrNoImage = -3, ErrEnroll = -4, ErrNotFound = -5, ErrNotMatched = -6, ErrBuffer = -7;
		const int Side = 256, Cells = 32, Head = 8, Size = Head + Cells * Cells;

		readonly List<GCHandle> buffers = new List<GCHandle>();
		string db;
		List<byte[]> records;
		byte[] image, pressed;
		bool touched;
		byte[][] samples = new byte[3][];

		/// <summary>
		/// The program's image and template buffers: the calls pass their pinned addresses as an int, cut
		/// to 32 bits on a 64-bit process, and are mapped back to them here.
		/// </summary>
		public FingerSensor(params byte[][] programBuffers)
		{
			foreach (byte[] b in programBuffers)
				buffers.Add(GCHandle.Alloc(b, GCHandleType.Pinned));
		}

		static string Folder { get { return Environment.GetEnvironmentVariable("FINGER_DIR") ?? "Finger"; } }

		byte[] Buffer(int address)
		{
			foreach (GCHandle h in buffers)
				if ((int)h.AddrOfPinnedObject().ToInt64() == address)
					return (byte[])h.Target;
			return null;
		}

		public int Open(string strDBFileName, int nSensorType, int nSensorBrAdjust)
		{
			db = null;
			try
			{
				Directory.CreateDirectory(Folder);
				if (!File.Exists(strDBFileName))
					File.WriteAllBytes(strDBFileName, new byte[0]);
				byte[] all = File.ReadAllBytes(strDBFileName);
				records = new List<byte[]>();
				for (int i = 0; i + Size <= all.Length; i += Size)
					records.Add(Slice(all, i));
			}
			catch (Exception)
			{
				return ErrFile;
			}
			db = strDBFileName;
			return 0;
		}

		public int Close()
		{
			db = null;
			image = null;
			return 0;
		}

		public int GetEnrollCount() { return db == null ? ErrNotOpened : records.Count; }

		public int DeleteAll()
		{
			if (db == null) return ErrNotOpened;
			records.Clear();
			return Save();
		}

		int Save()
		{
			try
			{
				using (FileStream f = File.Create(db))
					foreach (byte[] r in records)
						f.Write(r, 0, Size);
				return 0;
			}
			catch (Exception)
			{
				return ErrFile;
			}
		}

		/// <summary>
		/// Reads the glass: a landed finger is pressed down, after a touch the finger is lifted once,
		/// then the first file in the folder by name lands on the glass once it is complete.
		/// </summary>
		public int Capture()
		{
			if (db == null) return ErrNotOpened;
			image = pressed;
			pressed = null;
			if (image != null) return 0;
			if (touched)
			{
				touched = false;
				return 0;
			}
			try
			{
				string[] files = Directory.GetFiles(Folder);
				if (files.Length == 0) return 0;
				Array.Sort(files, StringComparer.Ordinal);
				// A file written to in the last half second may still be being copied in, and a
				// JPEG cut short still reads: it and a file that can't be read yet wait for a later poll.
				if (DateTime.UtcNow - File.GetLastWriteTimeUtc(files[0]) < TimeSpan.FromMilliseconds(500))
					return 0;
				try
				{
					pressed = Grey(files[0]);
				}
				catch (Exception)
				{
					return 0;
				}
				File.Delete(files[0]);
				image = Landing(pressed);
			}
			catch (Exception)
			{
				return ErrNoImage;
			}
			touched = true;
			return 0;
		}

		static byte[] Grey(string file)
		{
			byte[] g = new byte[Side * Side];
			using (Bitmap src = new Bitmap(file))
			using (Bitmap b = new Bitmap(src, Side, Side))
				for (int i = 0; i < g.Length; i++)
				{
					Color c = b.GetPixel(i % Side, i / Side);
					g[i] = (byte)(((c.R * 299 + c.G * 587 + c.B * 114) / 1000 * c.A + 255 * (255 - c.A)) / 255);
				}
			return g;
		}

		/// <summary>The print of a finger landing: half its size, in the middle of the glass, white around it.</summary>
		static byte[] Landing(byte[] g)
		{
			byte[] l = new byte[Side * Side];
			for (int i = 0; i < l.Length; i++)
			{
				int x = i % Side - Side / 4, y = i / Side - Side / 4;
				l[i] = x < 0 || y < 0 || x >= Side / 2 || y >= Side / 2 ? (byte)255 : g[2 * y * Side + 2 * x];
			}
			return l;
		}

		/// <summary>No finger gives -1, a finger the share of dark pixels in percent.</summary>
		public int IsFinger()
		{
			if (image == null) return -1;
			int dark = 0;
			foreach (byte v in image)
				if (v < 128) dark++;
			return dark * 100 / image.Length;
		}

		/// <summary>The image goes out bottom row first.</summary>
		public int GetImage(ref int pImage)
		{
			byte[] buf = Buffer(pImage);
			if (buf == null) return ErrBuffer;
			if (image == null) return ErrNoImage;
			for (int y = 0; y < Side; y++)
				Array.Copy(image, (Side - 1 - y) * Side, buf, y * Side, Side);
			return 0;
		}

		static byte[] Template(byte[] g, int nID, int nFingerNum, int Manager)
		{
			byte[] t = new byte[Size];
			int[] sums = new int[Cells * Cells];
			int cell = Side / Cells;
			for (int i = 0; i < g.Length; i++)
				sums[i / Side / cell * Cells + i % Side / cell] += g[i];
			for (int k = 0; k < sums.Length; k++)
				t[Head + k] = (byte)(sums[k] / (cell * cell));
			return Header(t, nID, nFingerNum, Manager);
		}

		static byte[] Header(byte[] t, int nID, int nFingerNum, int Manager)
		{
			BitConverter.GetBytes(nID).CopyTo(t, 0);
			BitConverter.GetBytes((short)nFingerNum).CopyTo(t, 4);
			BitConverter.GetBytes((short)Manager).CopyTo(t, 6);
			return t;
		}

		static byte[] Slice(byte[] from, int offset)
		{
			byte[] t = new byte[Size];
			Array.Copy(from, offset, t, 0, Size);
			return t;
		}

		static bool Match(byte[] a, byte[] b)
		{
			double ma = 0, mb = 0, ab = 0, aa = 0, bb = 0;
			for (int i = Head; i < Size; i++)
			{
				ma += a[i];
				mb += b[i];
			}
			ma /= Size - Head;
			mb /= Size - Head;
			for (int i = Head; i < Size; i++)
			{
				ab += (a[i] - ma) * (b[i] - mb);
				aa += (a[i] - ma) * (a[i] - ma);
				bb += (b[i] - mb) * (b[i] - mb);
			}
			return aa > 0 && bb > 0 && ab / Math.Sqrt(aa * bb) >= 0.9;
		}

		byte[] Find(int nID, int nFingerNum)
		{
			if (records != null)
				foreach (byte[] r in records)
					if (BitConverter.ToInt32(r, 0) == nID && BitConverter.ToInt16(r, 4) == nFingerNum)
						return r;
			return null;
		}

		public int TemplateGetFromImage(ref int pTemplate)
		{
			byte[] buf = Buffer(pTemplate);
			if (buf == null) return ErrBuffer;
			if (image == null) return ErrNoImage;
			Template(image, 0, 0, 0).CopyTo(buf, 0);
			return 0;
		}

		public int EnrollStart()
		{
			if (db == null) return ErrNotOpened;
			samples = new byte[3][];
			return 0;
		}

		public int EnrollNth(int nNth)
		{
			if (image == null || nNth < 1 || nNth > 3) return ErrNoImage;
			samples[nNth - 1] = Template(image, 0, 0, 0);
			return 0;
		}

		/// <summary>The three captures must match each other; their mean is stored under the ID.</summary>
		public int EnrollEnd(int nID, int nFingerNum, int Manager)
		{
			if (db == null) return ErrNotOpened;
			byte[] s1 = samples[0], s2 = samples[1], s3 = samples[2];
			if (s1 == null || s2 == null || s3 == null || !Match(s1, s2) || !Match(s1, s3) || !Match(s2, s3))
				return ErrEnroll;
			byte[] t = new byte[Size];
			for (int i = Head; i < Size; i++)
				t[i] = (byte)((s1[i] + s2[i] + s3[i] + 1) / 3);
			records.Remove(Find(nID, nFingerNum));
			records.Add(Header(t, nID, nFingerNum, Manager));
			return Save();
		}

		public int TemplateGetFromDB(int nID, int nFingerNum, ref int pTemplate)
		{
			byte[] buf = Buffer(pTemplate);
			if (buf == null) return ErrBuffer;
			byte[] r = Find(nID, nFingerNum);
			if (r == null) return ErrNotFound;
			r.CopyTo(buf, 0);
			return 0;
		}

		public int TemplateVerify(int nID, int nFingerNum, ref int pTemplate)
		{
			byte[] buf = Buffer(pTemplate);
			if (buf == null) return ErrBuffer;
			byte[] r = Find(nID, nFingerNum);
			if (r == null) return ErrNotFound;
			return Match(buf, r) ? 0 : ErrNotMatched;
		}

		public int SaveTemplateToFile(string strTemplFileName, ref int pTemplate)
		{
			byte[] buf = Buffer(pTemplate);
			if (buf == null) return ErrBuffer;
			try
			{
				File.WriteAllBytes(strTemplFileName, Slice(buf, 0));
				return 0;
			}
			catch (Exception)
			{
				return ErrFile;
			}
		}

		/// <summary>Tells the control that its caller is .NET; the stand-in has only that caller.</summary>
		public void DotNET() { }

		// Not called by the program.
		public int Delete(int nID, int nFingerNum) { throw new NotSupportedException(); }
		public int DeleteID(int nID) { throw new NotSupportedException(); }
		public int SearchID(ref int pnID) { throw new NotSupportedException(); }
		public int SearchFingerNum(int nID, ref int pnFingerNum) { throw new NotSupportedException(); }
		public int CheckID(int nID) { throw new NotSupportedException(); }
		public int CheckFingerNum(int nID, int nFingerNum) { throw new NotSupportedException(); }
		public int CheckManager(int nID, int nFingerNum) { throw new NotSupportedException(); }
		public int CheckManagerID(int nID, ref int pnFingerNum) { throw new NotSupportedException(); }
		public int AdjustSensor() { throw new NotSupportedException(); }
		public int SetImage(ref int pImage) { throw new NotSupportedException(); }
		public int Identify(ref int pnID, ref int pnFingerNum) { throw new NotSupportedException(); }
		public int Verify(int nID, int nFingerNum) { throw new NotSupportedException(); }
		public int VerifyID(int nID, ref int pnFingerNum) { throw new NotSupportedException(); }
		public int TemplateEnroll(int nID, int nFingerNum, int Manager, ref int pTemplate) { throw new NotSupportedException(); }
		public int TemplateIdentify(ref int pnID, ref int pnFingerNum, ref int pTemplate) { throw new NotSupportedException(); }
		public int TemplateVerifyID(int nID, ref int pnFingerNum, ref int pTemplate) { throw new NotSupportedException(); }
		public int LoadImageFromFile(string strImageFileName, ref int pImage) { throw new NotSupportedException(); }
		public int SaveImageToFile(string strImageFileName, ref int pImage) { throw new NotSupportedException(); }
		public int LoadTemplateFromFile(string strTemplFileName, ref int pTemplate) { throw new NotSupportedException(); }
		public int LedControl(int nType, int nCount, int nInterval) { throw new NotSupportedException(); }
		public void AboutBox() { throw new NotSupportedException(); }
	}
}
