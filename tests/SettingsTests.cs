/*
 * Tests that load settings from an XML file through ConfigurationSettings and check the fields of
 * CheckAiSettings. The shipped file must give the expected URLs, serial port values and port
 * flags.
 */
using System;
using System.IO;
using CheckAiSettings;
using Xunit;

namespace Tests
{
    public class SettingsTests
    {
        [Fact]
        public void LoadsTheShippedSettingsFile()
        {
            var s = new ConfigurationSettings(Path.Combine(Repo.Root, "CheckAiClientV3", "CheckAiSettings.xml")).CheckAiSettings;
            Assert.Equal("http://127.0.0.1:8080/check", s.ProcessURL);
            Assert.Equal("http://127.0.0.1:8080/check2", s.ProcessURL2);
            Assert.Equal("http://127.0.0.1:8080/result", s.ResultURL);
            Assert.Equal(new[] { "COM1", "9600", "8", "None", "1" }, new[] { s.SerialPort, s.BitSec, s.DataBit, s.Parity, s.StopBit });
            Assert.Equal(UseYN.Use, s.UsePort1);
            Assert.Equal(UseYN.No, s.UsePort2);
        }

        [Fact]
        public void AFileOutsideTheSchemaFailsToLoad()
        {
            var path = Path.GetTempFileName();
            File.WriteAllText(path, "<Settings><ProcessURL>x</ProcessURL></Settings>");
            // A root element outside the schema gives InvalidOperationException, while a missing
            // path gives FileNotFoundException.
            Assert.Throws<InvalidOperationException>(() => new ConfigurationSettings(path));
            Assert.Throws<FileNotFoundException>(() => new ConfigurationSettings(path + ".missing"));
        }

        [Fact]
        public void LoadsASettingsFileThatAnotherReaderHoldsOpen()
        {
            var path = Path.GetTempFileName();
            File.Copy(Path.Combine(Repo.Root, "CheckAiClientV3", "CheckAiSettings.xml"), path, true);
            // Another stream holds the file open with FileShare.Read, so loading must open it for
            // reading only.
            using (new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                Assert.Equal("http://127.0.0.1:8080/check", new ConfigurationSettings(path).CheckAiSettings.ProcessURL);
        }
    }
}
