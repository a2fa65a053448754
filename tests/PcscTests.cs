/*
 * Tests that drive MifareClassic1K4K against a card held in a temporary file named by
 * MODWINSCARD_CARD, one line per block: its number, then hex data. Reader writes those lines, sets
 * the variable, creates a reader and requires InitDevice to succeed. The tests then connect, check
 * and authenticate with DoAuth before they read, write or change keys. Writes land back in the
 * file, where the tests inspect them. Dispose deletes the file after each test.
 */
using System;
using System.IO;
using System.Linq;
using Mifare_NFC_Controller;
using Xunit;

namespace Tests
{
    /// <summary>MifareClassic1K4K as CardView.nfcTimer_Tick uses it, on the ModWinsCard stand-in reader.</summary>
    public class PcscTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own card path.
        /// </summary>
        readonly string card = Path.Combine(Path.GetTempPath(), "pcsc-" + Guid.NewGuid().ToString("N"));

        MifareClassic1K4K Reader(params string[] blocks)
        {
            if (blocks.Length > 0) File.WriteAllLines(card, blocks);
            Environment.SetEnvironmentVariable("MODWINSCARD_CARD", card);
            var nfc = new MifareClassic1K4K();
            Assert.True(nfc.InitDevice());
            return nfc;
        }

        public void Dispose() => File.Delete(card);

        [Fact]
        public void ReadsTheCardNumberInBlock4AfterKeyAAuthentication()
        {
            var nfc = Reader("4 3132333435363738");
            Assert.Equal(0, nfc.ConnectToCard());
            Assert.Equal(0, nfc.CheckCard());
            Assert.True(nfc.DoAuth('A', "4", "0"));
            Assert.True(nfc.readDataBlock(4, 16, out string cardid));
            // Block 4's bytes 31 to 38 give "12345678"; the 16-byte read pads with NULs, which
            // Trim removes.
            Assert.Equal("12345678", cardid.Trim('\x0'));
            nfc.makeBeep(0, 1);
        }

        [Fact]
        public void NoCardOnTheReaderFailsTheConnectAndACardTakenAwayIsReportedRemoved()
        {
            var nfc = Reader();
            // With no card file there is no card, and the connect returns a nonzero code.
            Assert.NotEqual(0, nfc.ConnectToCard());
            Assert.False(nfc.IsConnectedToCard);

            File.WriteAllText(card, "4 31");
            Assert.Equal(0, nfc.ConnectToCard());
            File.Delete(card);
            // Deleting the file while connected makes CheckCard report a removed card; unchecked
            // allows the constant to be cast to int even if it lies above int.MaxValue.
            Assert.Equal(unchecked((int)ModWinsCard.SCARD_W_REMOVED_CARD), nfc.CheckCard());
            Assert.False(nfc.IsConnectedToCard);
        }

        [Fact]
        public void AWrongKeyAnswers6300AndNoCardNumberIsRead()
        {
            var nfc = Reader("4 3132333435363738", "7 A0A1A2A3A4A5 FF078069 FFFFFFFFFFFF");
            Assert.Equal(0, nfc.ConnectToCard());
            nfc.DoAuth('A', "4", "0");
            // With the block 7 line present, authentication fails, tag holds 63, and readDataBlock
            // then refuses with an empty string.
            Assert.Equal(63, nfc.tag);
            Assert.False(nfc.readDataBlock(4, 16, out string cardid));
            Assert.Equal("", cardid);
        }

        [Fact]
        public void ABlockWrittenIsReadBack()
        {
            var nfc = Reader("4 3132333435363738");
            Assert.Equal(0, nfc.ConnectToCard());
            Assert.True(nfc.DoAuth('A', "4", "0"));
            // writeData takes no block number; the read-back shows that it writes block 4.
            Assert.True(nfc.writeData("87654321"));
            Assert.True(nfc.readDataBlock(4, 16, out string cardid));
            Assert.Equal("87654321", cardid.Trim('\x0'));
        }

        [Fact]
        public void AKeyChangeSucceedsOnlyWhenSixBytesAreWrittenAsKeyA()
        {
            var nfc = Reader("4 3132333435363738");
            Assert.Equal(0, nfc.ConnectToCard());
            Assert.True(nfc.DoAuth('A', "7", "0"));
            Assert.False(nfc.ChangeAuthKey(7, "ABC", "A"));
            Assert.False(nfc.ChangeAuthKey(7, "ABCDEF", "B"));
            Assert.False(nfc.ChangeAuthKey(11, "ABCDEF", "A")); // sector 2 is not authenticated: its trailer can't be read
            // None of the three refused key changes touched the card file.
            Assert.Equal(new[] { "4 3132333435363738" }, File.ReadAllLines(card));
            Assert.True(nfc.ChangeAuthKey(7, "ABCDEF", "A"));
            // On success a block 7 line is added: the ASCII hex of "ABCDEF", then
            // FF078069FFFFFFFFFFFF.
            Assert.Equal("7 414243444546FF078069FFFFFFFFFFFF", File.ReadAllLines(card).Last());

            Assert.True(nfc.DoAuth('A', "0", "0"));
            // Sector 0 is authenticated, yet a write to block 0 is still refused.
            Assert.False(nfc.ChangeAuthKey(0, "ABCDEF", "A")); // block 0 can't be written
        }

        [Fact]
        public void ABlockReadWithoutTheReadersOwnAuthenticationAndWithoutTheMarkerIsNoCardNumber()
        {
            var first = Reader("4 3132333435363738");
            Assert.Equal(0, first.ConnectToCard());
            Assert.True(first.DoAuth('A', "4", "0"));
            // Reader() with no blocks reuses the file the first reader wrote.
            var second = Reader(); // the same card, read by a reader object that has not authenticated (tag 0)
            Assert.Equal(0, second.ConnectToCard());
            Assert.False(second.readDataBlock(4, 16, out string cardid));
            Assert.Equal("", cardid);
        }
    }
}
