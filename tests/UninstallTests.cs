/*
 * Runs Uninstall.exe under mono with the repository's msiexec directory put first on PATH, so that
 * msiexec writes its arguments to MSIEXEC_LOG, and checks the uninstall command and product code.
 */
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests
{
    public class UninstallTests
    {
        [Fact]
        public void StartsMsiexecWithTheProductCode()
        {
            var log = Path.GetTempFileName();
            var psi = new ProcessStartInfo("mono", "\"" + Path.Combine(Repo.Bin, "Uninstall.exe") + "\"") { UseShellExecute = false };
            psi.EnvironmentVariables["PATH"] = Path.Combine(Repo.Root, "stubs", "msiexec") + ":" + psi.EnvironmentVariables["PATH"];
            psi.EnvironmentVariables["MSIEXEC_LOG"] = log;
            using (var p = Process.Start(psi))
                Assert.True(p.WaitForExit(30000));
            // The log can be written after the process exits, so the test polls up to five seconds
            // for it to be non-empty.
            for (int i = 0; i < 50 && new FileInfo(log).Length == 0; i++)
                System.Threading.Thread.Sleep(100);
            Assert.Equal("/x {AA70725A-AD05-4007-B7D8-5676DC6BEFE9}\n", File.ReadAllText(log));
        }
    }
}
