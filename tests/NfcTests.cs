/*
 * Exercises the NFC library end to end through NfcDiscoveryManager's static API, with the nfcapi
 * provider driven by small text files. A card is described by lines such as type, uid, mem and
 * ndef, written to a temp file whose path goes in NFCAPI_CARD before a listener starts; deleting
 * the file takes the card away. For card emulation, reader commands are read from the file named
 * by NFCAPI_READER, and the answers appear at the same path plus ".out". The Manager fixture
 * creates the shared manager once per class, and each test frees the listeners it started in
 * Dispose. Tests that release the manager create it again before they end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using NFC;
using NFC.Ce;
using NFC.Iso14443;
using NFC.Mifare;
using NFC.MifareUL;
using NFC.Ndef;
using NFC.Provider;
using NFC.Provider.Ixtanex;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The NFC library as a program drives it through NfcDiscoveryManager, with the nfcapi stand-in
    /// (stubs/nfcapi) simulating the reader and the card named by NFCAPI_CARD.
    /// </summary>
    public class NfcTests : IClassFixture<NfcTests.Manager>, IDisposable
    {
        /// <summary>The manager is static: one instance for the whole class.</summary>
        public class Manager : IDisposable
        {
            /// <summary>
            /// Building the fixture creates the manager; xUnit disposes the fixture after the
            /// class's last test.
            /// </summary>
            public Manager() { Create(); }

            /// <summary>Creates the manager and waits for its provider's init.</summary>
            public static void Create()
            {
                // CreateInstance returns before the provider has initialised, and SupportedTypes
                // stays null until it has. The loop therefore polls up to 100 times at 100 ms,
                // about 10 s, and returns without error if the value never appears.
                NfcDiscoveryManager.CreateInstance();
                for (int i = 0; i < 100 && NfcDiscoveryManager.SupportedTypes == null; i++)
                    Thread.Sleep(100);
            }

            public void Dispose() { NfcDiscoveryManager.ReleaseInstance(); }
        }

        /// <summary>The provider's readers as a program makes them on a started tag listener.</summary>
        static readonly INfcProvider Readers = new NfcapiProvider();

        /// <summary>
        /// Listeners this test started, freed in Dispose; several tests take mStarted[0] as the
        /// listener their Detect call started.
        /// </summary>
        readonly List<INfcListener> mStarted = new List<INfcListener>();

        public void Dispose()
        {
            // xUnit makes a new instance for each test, so this runs after every test; without it,
            // a later StartTagReader of the same type would be refused as already started.
            foreach (var listener in mStarted)
                NfcDiscoveryManager.FreeListener(listener);
        }

        static byte[] Hex(string hex)
        {
            // Spaces only aid reading. For example, "60 04" becomes "6004", four digits and
            // therefore two bytes, 0x60 and 0x04; an odd digit count drops the last digit.
            hex = hex.Replace(" ", "");
            var bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = Convert.ToByte(hex.Substring(2 * i, 2), 16);
            return bytes;
        }

        static string TempFile(string text)
        {
            // The caller keeps the file. Detect leaves it in place so the card stays on the reader
            // until TakeAway deletes it.
            var path = Path.GetTempFileName();
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>Puts the card on the reader, starts the listener and waits for the detection.</summary>
        NfcTagEventArgs Detect(string card, Func<INfcListener> start)
        {
            return Detect(card, start, false, out _);
        }

        /// <summary>
        /// The same, and with both set it waits for a tag reader's detection (put in tag) and an NDEF reader's
        /// (returned).
        /// </summary>
        NfcTagEventArgs Detect(string card, Func<INfcListener> start, bool both, out NfcTagEventArgs tag)
        {
            // found comes from a tag reader's event and ndef from an NDEF or NDEF-record reader's;
            // both waits share the seen array.
            NfcTagEventArgs found = null, ndef = null;
            var seen = new[] { new ManualResetEvent(false), new ManualResetEvent(false) };
            NfcTagIndicationHandler onTag = (s, a) => { found = a; seen[0].Set(); };
            NfcNdefRecordHandler onNdef = (s, a) => { ndef = a; seen[1].Set(); };
            NfcDiscoveryManager.OnTagDetected += onTag;
            NfcDiscoveryManager.OnNdefRecordDetected += onNdef;
            // The card file is named before start runs, so the listener finds the card when it
            // starts; finally clears it so later listeners see no card unless a test names one.
            Environment.SetEnvironmentVariable("NFCAPI_CARD", TempFile(card));
            try
            {
                var listener = start();
                // A start that returns null, such as restarting a listener that already runs,
                // leaves nothing new to free.
                if (listener != null)
                    mStarted.Add(listener);
                // With both set, both events must arrive within 10 s; otherwise either one is
                // enough.
                Assert.True(both ? WaitHandle.WaitAll(seen, 10000) : WaitHandle.WaitAny(seen, 10000) != WaitHandle.WaitTimeout, "no tag detected");
                tag = found;
                // The NDEF event wins when one arrived, so callers of the short overload get it
                // whenever an NDEF reader also saw the card.
                return ndef ?? found;
            }
            finally
            {
                Environment.SetEnvironmentVariable("NFCAPI_CARD", null);
                // The handlers are removed so events from later tests cannot overwrite this call's
                // captured values.
                NfcDiscoveryManager.OnTagDetected -= onTag;
                NfcDiscoveryManager.OnNdefRecordDetected -= onNdef;
            }
        }

        [Fact]
        public void MifareClassic1kIsDetectedAndReadAfterAuthentication()
        {
            // mem takes a byte offset at 16 bytes per block: 64 is block 4, which the read 3004
            // returns, and 112 is block 7, whose first six bytes hold the key that authentication
            // accepts.
            var tag = Detect("type mifare1k\nuid 04A1B2C3\nmem 64 3132333435363738393A3B3C3D3E3F40\n"
                             + "mem 112 A0A1A2A3A4A5 FF078069 FFFFFFFFFFFF\n",
                             () => NfcDiscoveryManager.StartTagReader(NfcTargetType.MifareStd1k));
            Assert.Equal(NfcTargetType.MifareStd1k, tag.CardType);
            Assert.Equal(Hex("04A1B2C3"), tag.UID.Uid);
            var card = (MifareConnection)tag.Connection;
            // An empty command returns null instead of throwing.
            Assert.Null(card.Transceive(new byte[0]));
            // A wrong key is refused with an exception. The right key then allows both the read of
            // block 4 and the write and read-back of block 5.
            Assert.Throws<NfcAuthenticationException>(() => card.Transceive(Hex("6004 FFFFFFFFFFFF")));
            card.Transceive(Hex("6004 A0A1A2A3A4A5"));
            Assert.Equal(Hex("3132333435363738393A3B3C3D3E3F40"), card.Transceive(Hex("3004")));
            card.Transceive(Hex("A005 000102030405060708090A0B0C0D0E0F"));
            Assert.Equal(Hex("000102030405060708090A0B0C0D0E0F"), card.Transceive(Hex("3005")));
        }

        [Fact]
        public void MifareReaderAuthenticatesWithKeyB()
        {
            Detect("type mifare1k\nuid 04A1B2C3\nmem 64 3132333435363738393A3B3C3D3E3F40\n"
                   + "mem 112 A0A1A2A3A4A5 FF078069 B0B1B2B3B4B5\n",
                   () => NfcDiscoveryManager.StartTagReader(NfcTargetType.MifareStd1k));
            // The provider's reader works on the listener the manager started, which is the first
            // one this test added.
            var reader = Readers.CreateMifareReader((ITagListener)mStarted[0]);
            // The six bytes at the start of the trailer are refused as key B; only the last six
            // bytes, B0 to B5, authenticate.
            Assert.Throws<NfcAuthenticationException>(() => reader.AuthenticateB(4, Hex("A0A1A2A3A4A5")));
            reader.AuthenticateB(4, Hex("B0B1B2B3B4B5"));
            Assert.Equal(Hex("3132333435363738393A3B3C3D3E3F40"), reader.Read(4));
        }

        [Fact]
        public void TagTakenAwayIsReportedWithItsTypeUidAndConnection()
        {
            string card = null;
            var tag = Detect("type mifare1k\nuid 04A1B2C3\n", () =>
            {
                // Read inside start while Detect still has it set, so TakeAway can later delete
                // this card's file.
                card = Environment.GetEnvironmentVariable("NFCAPI_CARD");
                return NfcDiscoveryManager.StartTagReader(NfcTargetType.MifareStd1k);
            });
            var removed = TakeAway(card);
            Assert.Equal(NfcTargetType.MifareStd1k, removed.CardType);
            Assert.Equal(Hex("04A1B2C3"), removed.UID.Uid);
            // The removal carries the same connection object that the detection handed out.
            Assert.Same(tag.Connection, removed.Connection);
        }

        /// <summary>Deletes the card's file and waits for the removal the manager reports.</summary>
        static NfcTagEventArgs TakeAway(string card)
        {
            NfcTagEventArgs removed = null;
            var gone = new ManualResetEvent(false);
            NfcTagIndicationHandler onRemoved = (s, a) => { removed = a; gone.Set(); };
            NfcDiscoveryManager.OnTagRemoved += onRemoved;
            try
            {
                // Deleting the file takes the card off the reader; up to 10 s is allowed for
                // OnTagRemoved.
                File.Delete(card);
                Assert.True(gone.WaitOne(10000), "no removal reported");
                return removed;
            }
            finally { NfcDiscoveryManager.OnTagRemoved -= onRemoved; }
        }

        [Fact]
        public void UltralightIsReadAndWritten()
        {
            // For Ultralight at 4 bytes a page, mem 16 is page 4. The connection's Read and Write
            // offsets count from that byte, so Write(5, …) lands on memory bytes 21 to 23.
            var tag = Detect("type ultralight\nuid 04112233445566\nmem 16 CAFEBABE 01020304\n",
                             () => NfcDiscoveryManager.StartTagReader(NfcTargetType.MifareUL));
            var card = (MifareULConnection)tag.Connection;
            Assert.Equal(Hex("CAFEBABE0102"), card.Read(0, 6));
            card.Write(5, Hex("AABBCC"));
            // The raw read 3004 returns its reply from byte 16 onwards; only its first 8 bytes are
            // compared.
            Assert.Equal(Hex("CAFEBABE 01AABBCC"), card.Transceive(Hex("3004")).Take(8));
            var page = new byte[16];
            // The reader fills page from index 0 with 16 bytes and reports success as true.
            Assert.True(Readers.CreateUltraligthReader((ITagListener)mStarted[0]).Read(4, page, 0, 16));
            Assert.Equal(Hex("CAFEBABE 01AABBCC"), page.Take(8));
        }

        [Fact]
        public void Iso14443CardAnswersARawExchange()
        {
            var tag = Detect("type desfire\nuid 04010203040506\nmem 256 E103E104\n",
                             () => NfcDiscoveryManager.StartTagReader(NfcTargetType.Desfire));
            var card = (Iso14443Connection)tag.Connection;
            // 00B0 0100 04 reads 4 bytes at offset 0x0100, that is 256, where the card file put
            // E103E104; the status 9000 follows them.
            Assert.Equal(Hex("E103E104 9000"), card.Transceive(Hex("00B0010004")));
        }

        [Fact]
        public void NdefMessageIsReadFromAndWrittenToATag()
        {
            // Both readers find the card, each told of it with its own type.
            var tag = Detect("type mifare1k\nuid 04112233\nndef D1 01 03 54 02 68 69\n", () =>
            {
                var reader = NfcDiscoveryManager.StartTagReader(NfcTargetType.MifareStd1k);
                NfcDiscoveryManager.StartNdefReader();
                return reader;
            }, true, out NfcTagEventArgs found);
            // A second NDEF reader is refused while one is running.
            Assert.Throws<InvalidOperationException>(() => NfcDiscoveryManager.StartNdefReader());
            Assert.Equal(NfcTargetType.MifareStd1k, found.CardType);
            // The NDEF reader reports the card with the NDEF variant of its type, while found from
            // the tag reader has the plain type.
            Assert.Equal(NfcTargetType.NdefMifareStd1k, tag.CardType);
            var card = (INdefConnection)tag.Connection;
            // D1 01 03 54 is a short Text record header: type length 1, payload length 3 and type
            // "T", followed by the payload 02 68 69.
            Assert.Equal(Hex("02 68 69"), card.Message[0].PayLoad);
            // Setting Message writes a new message to the tag; reading it back gives the single
            // short URI record.
            card.Message = new NdefMessage(new[] { new NdefRecord(NdefRecordType.NfcForumRtd, "U", null, Hex("04 61 2E 62")) });
            Assert.Equal(Hex("D1 01 04 55 04 61 2E 62"), card.Message.Data);
        }

        [Fact]
        public void NdefMessageAndRecordsAreBuiltAndParsedBack()
        {
            var text = new NdefRecord(NdefRecordType.NfcForumRtd, "T", Hex("01"), Hex("02 68 69"));
            var mime = new NdefRecord(NdefRecordType.Mime, "a/b", null, new byte[255]);
            // 255 + 45 = 300 payload bytes, more than a short record's one length byte can hold,
            // so the MIME record needs the four-byte length.
            mime.AppendPayload(new byte[45]);
            // Two spare bytes lead the buffer, which checks that NdefMessage honours its offset
            // and length.
            var data = new byte[2 + text.Length + mime.Length];
            Assert.Equal(text.Length, text.InsertData(data, 2));
            mime.InsertData(data, 2 + text.Length);
            var message = new NdefMessage(data, 2, data.Length - 2);
            Assert.Equal(new[] { NdefRecordType.NfcForumRtd, NdefRecordType.Mime }, message.RecordTypes);
            Assert.Equal(Hex("01"), message[0].ID);
            Assert.Equal(Hex("02 68 69"), message[0].PayLoad);
            Assert.Equal(300, message[1].PayloadLength);
            Assert.Equal(data.Skip(2), message.Data);
            // NdefRecordText puts status byte 02 and the language "en" (65 6E) ahead of the text,
            // so the payload length is 5.
            Assert.Equal(Hex("D1 01 05 54 02 65 6E 68 69"), new NdefRecordText("hi").Data);
            // The "URN:nfc:" prefix becomes the single code byte 23, leaving only "x" (78) as the
            // rest of the payload.
            Assert.Equal(Hex("D1 01 02 55 23 78"), new NdefRecordUri("URN:nfc:x").Data);
            // A long-format record (C1 with four length bytes) survives a parse and re-serialise
            // unchanged, even though its length of 1 would fit the short form.
            Assert.Equal(Hex("C1 01 00 00 00 01 54 41"), new NdefMessage(Hex("C1 01 00 00 00 01 54 41")).Data);
            // Shrinking the payload to one byte switches the record back to the short form: D2
            // with a single length byte.
            mime.PayLoad = Hex("01");
            Assert.Equal(Hex("D2 03 01 61 2F 62 01"), mime.Data);
        }

        [Fact]
        public void NdefRecordReaderIsToldOnlyOfMessagesHoldingItsRecordType()
        {
            var seen = new List<string>();
            // Collects the UID of every NDEF-record event; the lock guards the list, since the
            // events are handled on other threads.
            NfcNdefRecordHandler onNdef = (s, a) => { lock (seen) seen.Add(BitConverter.ToString(a.UID.Uid)); };
            NfcDiscoveryManager.OnNdefRecordDetected += onNdef;
            try
            {
                // A fresh manager has no listener, so this test's record reader is the only one.
                Restart();
                // Card 02 holds a Text record (91) and a MIME "a/b" record (52), so the MIME
                // reader is told of it.
                Detect("type ultralight\nuid 02\nndef 91 01 03 54 02 68 69 52 03 01 61 2F 62 00\n",
                       () => { NfcDiscoveryManager.StartNdefRecordReader(NdefRecordType.Mime); return null; });
                // A second record reader for the same type is refused.
                Assert.Throws<InvalidOperationException>(() => NfcDiscoveryManager.StartNdefRecordReader(NdefRecordType.Mime));
                Restart();
                // Card 01 holds only a Text record, so the MIME reader must stay silent about it.
                var card = TempFile("type ultralight\nuid 01\nndef D1 01 03 54 02 68 69\n");
                Environment.SetEnvironmentVariable("NFCAPI_CARD", card);
                NfcDiscoveryManager.StartNdefRecordReader(NdefRecordType.Mime);
                Environment.SetEnvironmentVariable("NFCAPI_CARD", null);
                // Its removal follows its detection, which the pool then handles before a later tag reader's.
                TakeAway(card);
                // Once this tag reader's detection arrives, card 01's events are already past, so
                // seen holds its final content: card 02 only.
                Detect("type mifare1k\nuid 03\n", () => NfcDiscoveryManager.StartTagReader(NfcTargetType.MifareStd1k));
                lock (seen) Assert.Equal(new[] { "02" }, seen);
            }
            finally
            {
                // Restarting drops the record reader, so later tests do not meet it.
                Restart();
                NfcDiscoveryManager.OnNdefRecordDetected -= onNdef;
            }
        }

        /// <summary>Releases the manager and creates it again: no listener of an earlier test remains.</summary>
        static void Restart()
        {
            NfcDiscoveryManager.ReleaseInstance();
            Manager.Create();
        }

        [Fact]
        public void Type4CardEmulationAnswersSelectAndReadBinary()
        {
            // Two READ BINARY commands follow the selects: 2 bytes at 0 give the length 0007, and
            // 7 bytes at 2 give the record. Every answer ends in 9000.
            Emulate(new NdefMessage(Hex("D1 01 03 54 02 68 69")), "00B0000002\n00B0000207\n", null,
                    "00079000", "D1010354026869" + "9000");
        }

        [Fact]
        public void Type4CardEmulationHoldsALongMessageTheReaderReadsAndUpdatesPastByte255()
        {
            // With this 300-byte payload the NDEF file grows past 255 bytes, so the offsets used
            // below need both bytes.
            var payload = Enumerable.Range(0, 300).Select(i => (byte)i).ToArray();
            NdefMessage changed = null;
            // With the 2-byte length and the 9-byte long-form record header ahead of it, payload
            // byte n sits at file offset n + 11. The update at 0x0101 = 257 writes AA BB into
            // payload bytes 246 and 247. The read at 256 returns bytes 245 to 248 (F5 AA BB F8).
            // The last command writes the length 0x0135 = 309 = 9 + 300.
            var emulation = Emulate(new NdefMessage(new[] { new NdefRecord(NdefRecordType.Mime, "a/b", null, payload) }),
                                    "00D6010102AABB\n00B0010004\n00D60000020135\n", (s, a) => changed = a.Message,
                                    "9000", "F5AABBF8" + "9000", "9000");
            // The expected payload is the original with those two bytes changed. Both the
            // emulation's message and the one given to the changed handler must match it.
            payload[246] = 0xAA;
            payload[247] = 0xBB;
            Assert.Equal(payload, emulation.Message[0].PayLoad);
            Assert.Equal(payload, changed[0].PayLoad);
        }

        /// <summary>
        /// Emulates a type-4 tag holding the message; the simulated reader selects the NDEF application
        /// and file, then sends the given commands, whose answers must be those expected.
        /// </summary>
        IIso14443NdefCardEmulation Emulate(NdefMessage message, string commands, OnTagContentsChangedHandler onChanged,
                                           params string[] answers)
        {
            // The temp name is deleted so the command file can appear there complete through the
            // Move below.
            var reader = Path.GetTempFileName();
            File.Delete(reader);
            // Set before the emulation starts, so the emulation serves this path.
            Environment.SetEnvironmentVariable("NFCAPI_READER", reader);
            try
            {
                var emulation = NfcDiscoveryManager.StartNdefIso14443ACardEmulation(new NfcUid(Hex("08112233")), 0x20, 0x0004);
                mStarted.Add(emulation.Listener);
                emulation.Message = message;
                if (onChanged != null)
                    emulation.OnTagContentsChanged += onChanged;
                // The two selects always come first, so every expected answer list begins with two
                // 9000s.
                File.WriteAllText(reader + ".in", "00A4040007D2760000850100\n00A4000C02E104\n" + commands);
                File.Move(reader + ".in", reader);
                // Waits up to 10 s for the answers file.
                for (int i = 0; i < 100 && !File.Exists(reader + ".out"); i++)
                    Thread.Sleep(100);
                Assert.Equal(new[] { "9000", "9000" }.Concat(answers), File.ReadAllLines(reader + ".out"));
                return emulation;
            }
            finally { Environment.SetEnvironmentVariable("NFCAPI_READER", null); }
        }

        [Fact]
        public void HexDumpShowsBytesThenText()
        {
            // Each byte takes 3 characters in a 16-column hex part: 3 bytes give 9, plus 39 spaces
            // makes 48. The text part is padded to 16 characters as well.
            Assert.Equal("41 42 43 " + new string(' ', 39) + "| ABC" + new string(' ', 13), HexDump.Dump(Hex("414243")));
            // Empty input gives an empty string, not a padded line.
            Assert.Equal("", HexDump.Dump(new byte[0]));
        }

        [Fact]
        public void TagReaderIsRefusedForAnUnsupportedTypeAndWhenAlreadyStarted()
        {
            // This provider does not support Felica.
            Assert.Throws<NotSupportedException>(() => NfcDiscoveryManager.StartTagReader(NfcTargetType.Felica));
            mStarted.Add(NfcDiscoveryManager.StartTagReader(NfcTargetType.MifareStd4k));
            // A second start of the same type is refused while the first is running.
            Assert.Throws<InvalidOperationException>(() => NfcDiscoveryManager.StartTagReader(NfcTargetType.MifareStd4k));
        }

        [Fact]
        public void ANewInstanceWaitsForItsOwnProvidersInit()
        {
            // Between release and create, SupportedTypes is null and starting a reader fails with
            // NfcNoProviderException.
            NfcDiscoveryManager.ReleaseInstance();
            try
            {
                Assert.Null(NfcDiscoveryManager.SupportedTypes);
                Assert.Throws<NfcNoProviderException>(() => NfcDiscoveryManager.StartTagReader(NfcTargetType.MifareStd1k));
            }
            finally { Manager.Create(); }
            // After Create, the new instance detects a card as usual.
            var tag = Detect("type mifare1k\nuid 04A1B2C3\n", () => NfcDiscoveryManager.StartTagReader(NfcTargetType.MifareStd1k));
            Assert.Equal(Hex("04A1B2C3"), tag.UID.Uid);
        }

        [Fact]
        public void NothingStartsWithoutAProviderBesideTheProgram()
        {
            // Only the DLLs are copied, into lib under an empty folder, so nothing besides them is
            // found at the program base.
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "lib"));
            foreach (var dll in Directory.GetFiles(Repo.Bin, "*.dll"))
                File.Copy(dll, Path.Combine(dir, "lib", Path.GetFileName(dll)));
            // ApplicationBase is the empty folder, and PrivateBinPath lets the library assemblies
            // load from lib.
            var domain = AppDomain.CreateDomain("no provider", null, new AppDomainSetup { ApplicationBase = dir, PrivateBinPath = "lib" });
            try
            {
                domain.DoCallBack(StartWithoutProvider);
                // Both the start without an instance and CreateInstance itself throw
                // NfcNoProviderException in that domain.
                Assert.Equal("NfcNoProviderException NfcNoProviderException", domain.GetData("result"));
            }
            finally
            {
                // The domain is unloaded first, so its assemblies are no longer in use when the
                // folder is deleted.
                AppDomain.Unload(domain);
                Directory.Delete(dir, true);
            }
        }

        /// <summary>
        /// Runs inside the other domain. DoCallBack returns nothing, so the exception names travel
        /// back through the domain's data slot.
        /// </summary>
        static void StartWithoutProvider()
        {
            string result = "";
            try { NfcDiscoveryManager.StartTagReader(NfcTargetType.MifareStd1k); }
            catch (Exception e) { result += e.GetType().Name; }
            try { NfcDiscoveryManager.CreateInstance(); }
            catch (Exception e) { result += " " + e.GetType().Name; }
            AppDomain.CurrentDomain.SetData("result", result);
        }

        [Fact]
        public void NdefRecordWithAnEmptyIdOrALongLengthPastItsDataFollowsItsHeader()
        {
            // IL set and ID length 0: the ID length byte is kept, and a new ID replaces it.
            var record = new NdefRecord(Hex("D9 01 01 00 54 41"));
            Assert.Equal(Hex("D9 01 01 00 54 41"), record.Data);
            record.ID = Hex("07");
            // The new ID byte goes after the type, and the ID length becomes 01.
            Assert.Equal(Hex("D9 01 01 01 54 07 41"), record.Data);
            // The length bytes 80 00 00 01 describe a payload far longer than the single byte that
            // follows, so the constructor throws.
            Assert.Throws<NfcIllegalArgumentException>(() => new NdefRecord(Hex("C1 01 80 00 00 01 54 41")));
        }

        [Fact]
        public void NdefMessageOfRecordsMarksOnlyItsFirstAndLastRecord()
        {
            var message = new NdefMessage(new NdefRecord[] { new NdefRecordText("a"), new NdefRecordUri("http://x") });
            Assert.Equal(Hex("91 01 04 54 02 65 6E 61 51 01 02 55 03 78"), message.Data);
        }

        [Fact]
        public void TagReaderStartedAgainIsRegisteredOnce()
        {
            string before = null, after = null;
            Detect("type mifare1k\nuid 04A1B2C3\n", () =>
            {
                before = Environment.GetEnvironmentVariable("NFCAPI_CARD");
                return NfcDiscoveryManager.StartTagReader(NfcTargetType.MifareStd1k);
            });
            Detect("type mifare1k\nuid 04A1B2C4\n", () =>
            {
                after = Environment.GetEnvironmentVariable("NFCAPI_CARD");
                // Starting the already running listener with a new card named returns nothing new
                // to free.
                mStarted[0].Start();
                return null;
            });
            var gone = new ManualResetEvent(false);
            NfcTagIndicationHandler onRemoved = (s, a) => gone.Set();
            NfcDiscoveryManager.OnTagRemoved += onRemoved;
            try
            {
                // the card of the first start is no longer watched
                File.Delete(before);
                // A second of silence after deleting the first card shows that only the second
                // registration remains.
                Assert.False(gone.WaitOne(1000), "the first registration is still there");
            }
            finally { NfcDiscoveryManager.OnTagRemoved -= onRemoved; }
            // Taking away the second card is still reported, with its own UID.
            Assert.Equal(Hex("04A1B2C4"), TakeAway(after).UID.Uid);
        }

        [Fact]
        public void ProviderInitWithAReaderNotFoundReportsInitFailed()
        {
            var provider = new NfcapiProvider();
            // Starting from success means the assertion only passes if init really reported
            // initFailed.
            NfcStatus status = NfcStatus.success;
            var done = new ManualResetEvent(false);
            provider.OnInitCompleted += (s, a) => { status = a.Status; done.Set(); };
            provider.Init("ReaderType=ACR122");
            Assert.True(done.WaitOne(10000), "init did not complete");
            Assert.Equal(NfcStatus.initFailed, status);
            provider.Dispose();
        }

        [Fact]
        public void UltralightReaderGivesOnlyTheRequestedBytes()
        {
            Detect("type ultralight\nuid 04112233445566\nmem 16 CAFEBABE 01020304\n",
                   () => NfcDiscoveryManager.StartTagReader(NfcTargetType.MifareUL));
            // EE guard bytes around the 4-byte window show that the read writes exactly 4 bytes,
            // starting at index 2.
            var page = Hex("EEEE 00000000 EEEE");
            Assert.True(Readers.CreateUltraligthReader((ITagListener)mStarted[0]).Read(4, page, 2, 4));
            Assert.Equal(Hex("EEEE CAFEBABE EEEE"), page);
        }

        [Fact]
        public void NdefConnectionReadsAndWritesTheTagsMessage()
        {
            Detect("type ultralight\nuid 04112233445566\nndef D1 01 03 54 02 68 69\n",
                   () => NfcDiscoveryManager.StartTagReader(NfcTargetType.MifareUL));
            // The native handle is read by reflection from the started listener, because
            // NfcapiNdefConnection is built from it.
            var handle = (IntPtr)mStarted[0].GetType().GetProperty("Handle").GetValue(mStarted[0]);
            var card = new NfcapiNdefConnection((NfcapiProvider)Readers, handle);
            Assert.Equal(Hex("02 68 69"), card.Message[0].PayLoad);
            card.Message = new NdefMessage(Hex("D1 01 04 55 04 61 2E 62"));
            Assert.Equal(Hex("D1 01 04 55 04 61 2E 62"), card.Message.Data);
        }

        /// <summary>
        /// The provider's native parameter structures as native code gets them: the last byte of
        /// each listen parameter at its native offset, and the event parameter union read back.
        /// </summary>
        [Fact]
        public void NativeParametersHaveTheNativeLayout()
        {
            Assert.Equal(5, ToNative("IP1Param", "generalBytesLength")[63]);
            Assert.Equal(5, ToNative("CEParam14443B", "dataRateDirectionSupport")[54]);
            var union = NativeType("NFCEventParam");
            var p = System.Runtime.InteropServices.Marshal.AllocHGlobal(24);
            try
            {
                // 24 bytes: cause 0x40 as a little-endian uint, then bytes that leave uidLength
                // reading 07 00, that is 7, from bytes 20 and 21.
                System.Runtime.InteropServices.Marshal.Copy(Hex("40000000 04112233445566 000000000000000000 0700 0000"), 0, p, 24);
                var param = System.Runtime.InteropServices.Marshal.PtrToStructure(p, union);
                var tag = union.GetField("tagIndication").GetValue(param);
                Assert.Equal(0x40u, union.GetField("cause").GetValue(param));
                Assert.Equal((ushort)7, tag.GetType().GetField("uidLength").GetValue(tag));
            }
            finally { System.Runtime.InteropServices.Marshal.FreeHGlobal(p); }
        }

        static Type NativeType(string name)
        {
            return typeof(NfcNative).GetNestedType(name, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
        }

        /// <summary>Marshals a new NfcNative structure, the given byte field set to 5, and returns its bytes.</summary>
        static byte[] ToNative(string type, string field)
        {
            var t = NativeType(type);
            // true lets Activator use a non-public constructor.
            var value = Activator.CreateInstance(t, true);
            t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
                              | System.Reflection.BindingFlags.NonPublic).SetValue(value, (byte)5);
            // Marshal.SizeOf gives the native size, so the bytes show where the field lands in
            // native layout rather than managed layout.
            var bytes = new byte[System.Runtime.InteropServices.Marshal.SizeOf(t)];
            var p = System.Runtime.InteropServices.Marshal.AllocHGlobal(bytes.Length);
            try
            {
                System.Runtime.InteropServices.Marshal.StructureToPtr(value, p, false);
                System.Runtime.InteropServices.Marshal.Copy(p, bytes, 0, bytes.Length);
            }
            finally { System.Runtime.InteropServices.Marshal.FreeHGlobal(p); }
            return bytes;
        }

        [Fact]
        public void Type4CardEmulationTakesASelectWithLeAndReportsTheReaderLeaving()
        {
            // OnReaderRemoved must fire once the emulation has answered the reader's commands.
            var left = new ManualResetEvent(false);
            NfcHostCeHandler onLeft = (s, a) => left.Set();
            NfcDiscoveryManager.OnReaderRemoved += onLeft;
            try
            {
                // A SELECT carrying a trailing Le byte 00 is still answered 9000.
                Emulate(new NdefMessage(Hex("D1 01 03 54 02 68 69")), "00A4040007D276000085010000\n", null, "9000");
                Assert.True(left.WaitOne(10000), "no reader removal reported");
            }
            finally { NfcDiscoveryManager.OnReaderRemoved -= onLeft; }
        }

        [Fact]
        public void UltralightOtpAndLockBitsAreWrittenToTheTag()
        {
            // mem 8 sets page 2, whose last two bytes hold lock bits, and page 3, the OTP page.
            var tag = Detect("type ultralight\nuid 04112233445566\nmem 8 48000000 01000000\n",
                             () => NfcDiscoveryManager.StartTagReader(NfcTargetType.MifareUL));
            var card = (MifareULConnection)tag.Connection;
            card.OTP = Hex("00000010");
            card.LockBlock(4);
            card.LockBlock(10);
            // LockBlock(4) sets 0x10 in byte 2 and LockBlock(10) sets 0x04 in byte 3, while the
            // OTP bits are ORed into 01000000. Together they give 48 00 10 04 and 01 00 00 10.
            Assert.Equal(Hex("48001004 01000010"), card.Transceive(Hex("3002")).Take(8));
        }

        [Fact]
        public void Mifare4kConnectionHasThe4kTypeSectorsAndBlocks()
        {
            var tag = Detect("type mifare4k\nuid 04A1B2C3\n", () => NfcDiscoveryManager.StartTagReader(NfcTargetType.MifareStd4k));
            var card = (MifareConnection)tag.Connection;
            Assert.Equal(NfcTargetType.MifareStd4k, card.TagType);
            // 32 sectors of 4 blocks plus 8 of 16 blocks make 40 sectors and 256 blocks.
            Assert.Equal(40, card.NumberOfSectors);
            Assert.Equal(256, card.NumberOfBlocks);
        }

        [Fact]
        public void ConcurrentCreatesShareOneManager()
        {
            // Released first, so every round's two creates race on an empty slot.
            NfcDiscoveryManager.ReleaseInstance();
            try
            {
                for (int round = 0; round < 200; round++)
                {
                    var managers = new NfcDiscoveryManager[2];
                    var start = new Barrier(2);
                    var threads = Enumerable.Range(0, 2).Select(i => new Thread(() =>
                    {
                        // The barrier releases both threads into CreateInstance together.
                        start.SignalAndWait();
                        managers[i] = NfcDiscoveryManager.CreateInstance();
                    })).ToArray();
                    foreach (var t in threads) t.Start();
                    foreach (var t in threads) t.Join();
                    // Released once for each CreateInstance call of the round.
                    NfcDiscoveryManager.ReleaseInstance();
                    NfcDiscoveryManager.ReleaseInstance();
                    // Both threads must receive the same object in each of the 200 rounds.
                    Assert.Same(managers[0], managers[1]);
                }
            }
            finally { Manager.Create(); }
        }
    }
}
