using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CheckAiClientV3;
using Xunit;

namespace Tests
{
    /// <summary>The check-in client's fingerprint-terminal views with the terminal stand-in (terminal files in BSSDK_TERMINALS).</summary>
    [Collection("client")]
    public class FingerTests
    {
        /// <summary>
        /// Text of the first child of the single browser inside the control named CardView.
        /// </summary>
        static string Page(Form form)
        {
            return form.Controls.Find("CardView", true)[0].Controls.OfType<CefSharp.WinForms.ChromiumWebBrowser>().Single().Controls[0].Text;
        }

        static string[] Received(ClientHost host)
        {
            // Drops the first tab-separated field of each received line and keeps the next four,
            // for example "1234 A1 1 suc_1".
            return File.ReadAllLines(Path.Combine(host.Dir, "server", "received.txt")).Select(l => string.Join(" ", l.Split('\t').Skip(1).Take(4))).ToArray();
        }

        /// <summary>Runs test with a folder of terminal files, each holding one record made before the start.</summary>
        static void WithTerminals(Action<string> test, params string[] terminals)
        {
            // Each call gets a fresh folder, deleted when the test ends.
            string dir = Path.Combine(Path.GetTempPath(), "bssdk-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            foreach (string terminal in terminals)
                File.WriteAllText(Path.Combine(dir, terminal), "55\n");
            Environment.SetEnvironmentVariable("BSSDK_TERMINALS", dir);
            try { test(dir); }
            finally { Directory.Delete(dir, true); }
        }

        [Theory]
        [InlineData("1", "USB", "COM1")] // COM1 is a card reader's port in the settings file
        [InlineData("7", "127.0.0.2_7", "USB")] // the LAN view opens LAN terminals only
        public void ANewRecordIsCheckedInAndShownButNotTheOlderOnes(string type, string terminal, string unused)
        {
            WithTerminals(dir =>
            {
                using (var host = new ClientHost(0, "Type=" + type, "AiCode=A1"))
                {
                    host.WaitFor("frmMain", (f, _) => Page(f).Contains("오늘의 출결"));
                    // A record on the terminal the view must not open, given half a second to be
                    // picked up wrongly before the real one.
                    File.AppendAllText(Path.Combine(dir, unused), "99\n");
                    Thread.Sleep(500);
                    File.AppendAllText(Path.Combine(dir, terminal), "1234\n");
                    host.WaitFor("frmMain", (f, _) => Page(f).Contains("> RecvEvent('홍길동|1234|"));
                    Assert.Equal(new[] { "1234 A1 1 suc_1" }, Received(host));
                }
            }, terminal, unused);
        }

        [Fact]
        public void TheLanOptionListsTheTerminalsAndTheViewConnectsTheChosenOne()
        {
            WithTerminals(dir =>
            {
                string[] chosen;
                using (var host = new ClientHost(0, "Type=7", "AiCode=A1"))
                {
                    host.WaitFor("frmMain", (f, _) => Page(f).Contains("오늘의 출결"));
                    // Posted with BeginInvoke so the Ui call returns even if the click keeps the
                    // form's thread busy.
                    host.Ui("frmMain", (f, _) => { f.BeginInvoke(new MethodInvoker(() => ((frmMain)f).슈프리마AToolStripMenuItem.PerformClick())); return 0; });
                    host.WaitFor("frmMain", (f, _) => ((frmMain)f).lanOptionForm.Visible);
                    string list = host.Ui("frmMain", (f, _) =>
                    {
                        // Last takes the innermost match when several controls share the name.
                        Control lan = ((frmMain)f).lanOptionForm.Controls.Find("LanOption", true).Last();
                        ((Button)lan.Controls["btnSearch"]).PerformClick();
                        ListView devices = (ListView)lan.Controls["lvDevices"];
                        string found = string.Join("/", devices.Items.Cast<ListViewItem>().Select(i => string.Join(" ", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))));
                        devices.Items[1].Selected = true;
                        Button select = (Button)lan.Controls["btnSelect"];
                        // Appends whether the select button lies inside the dialog's client area.
                        found += " " + ((frmMain)f).lanOptionForm.ClientRectangle.Contains(select.Bounds);
                        select.PerformClick();
                        return found;
                    });
                    // both found, and the select button within the dialog
                    Assert.Equal("7 0 127.0.0.2/9 0 127.0.0.3 True", list);
                    // the running view takes the chosen terminal at once, without its older record
                    File.AppendAllText(Path.Combine(dir, "127.0.0.3_9"), "1234\n");
                    host.WaitFor("frmMain", (f, _) => Page(f).Contains("> RecvEvent('홍길동|1234|"));
                    Assert.Equal(new[] { "1234 A1 1 suc_1" }, Received(host));
                    chosen = new[] { "LanDeviceID", "LanDeviceType", "LanDeviceAddr" }.Select(k => k + "=" + host.Ui("frmMain", (f, key) => Util.getValue(key), k)).ToArray();
                }
                // The chosen row's ID 9 and type 0 are stored.
                Assert.Equal(new[] { "LanDeviceID=9", "LanDeviceType=0" }, chosen.Take(2));
                // The address is stored as a number in network byte order: 127 + 3 × 16777216 =
                // 50331775 turns back into 127.0.0.3.
                Assert.Equal("127.0.0.3", new System.Net.IPAddress(long.Parse(chosen[2].Split('=')[1])).ToString());
                // after a restart the view connects the stored terminal and not the first one a search finds
                using (var host = new ClientHost(0, chosen.Concat(new[] { "Type=7", "AiCode=A1" }).ToArray()))
                {
                    host.WaitFor("frmMain", (f, _) => Page(f).Contains("오늘의 출결"));
                    // The first terminal gets a record first; the single entry below shows the
                    // restarted view ignored it.
                    File.AppendAllText(Path.Combine(dir, "127.0.0.2_7"), "99\n");
                    Thread.Sleep(500);
                    File.AppendAllText(Path.Combine(dir, "127.0.0.3_9"), "1234\n");
                    host.WaitFor("frmMain", (f, _) => Page(f).Contains("> RecvEvent('홍길동|1234|"));
                    Assert.Equal(new[] { "1234 A1 1 suc_1" }, Received(host));
                }
            }, "127.0.0.2_7", "127.0.0.3_9");
        }
    }
}
