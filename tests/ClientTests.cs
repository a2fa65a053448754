/*
 * Runs the check-in client through ClientHost, one client at a time in the "client" collection,
 * and checks its views, dialogs, stored settings, log and replies to check-ins. Each test gives
 * the client its own config, settings file and check-in server, drives forms by name on their own
 * thread through Ui and WaitFor, and reads back what the client wrote to the host's config copy,
 * the settings file and today's log. One test instead starts the exe twice under mono and finds
 * windows through xwininfo. Helpers poll for about ten seconds, and WaitFor for thirty, before
 * asserting.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using CheckAiClientV3;
using Xunit;

namespace Tests
{
    /// <summary>The check-in client (CheckAiClientV3) run as its exe starts it, one at a time.</summary>
    [Collection("client")]
    public class ClientTests
    {
        /// <summary>
        /// Reads the host's saved config copy, which is the client domain's configuration file, so
        /// it shows what the client stored; Single throws if the key is missing or repeated.
        /// </summary>
        static string Setting(ClientHost host, string key)
        {
            return (string)XDocument.Load(host.Config).Descendants("add").Single(e => (string)e.Attribute("key") == key).Attribute("value");
        }

        [Theory]
        [InlineData("0", "0", null)]
        [InlineData("8", "0", null)]
        [InlineData("3", "0", "500x800")]
        [InlineData("3", "1", "350x550")]
        [InlineData("3", "2", "759x394")]
        [InlineData("1", "0", null)]
        [InlineData("7", "0", null)]
        public void EachViewStartsInTheMainWindow(string type, string layout, string readerViewSize)
        {
            using (var host = new ClientHost(0, "Type=" + type, "AiCode=A1", "OnlyReaderViewOption=" + layout))
            {
                // Types 1 and 7 map to FingerPrintView, 3 to ReaderView, and any other type, such
                // as 0 or 8, to CardView.
                string view = type == "1" || type == "7" ? "FingerPrintView" : type == "3" ? "ReaderView" : "CardView";
                // the view fills the window; the reader-only view sizes the window to its layout
                string sizes = host.Ui("frmMain", (f, v) => f.Visible + " " + f.Controls.Find(v, true).Single().Size + " " + f.Controls.Find("panel1", true)[0].ClientSize, view);
                string[] size = (readerViewSize ?? "").Split('x');
                // Without a size, the backreference \1 only requires the view's Size to equal
                // panel1's ClientSize; for layout "1" the text must be exactly "True {Width=350,
                // Height=550} {Width=350, Height=550}".
                Assert.Matches(readerViewSize == null ? @"^True (\{.*\}) \1$" : "^True {Width=" + size[0] + ", Height=" + size[1] + "} {Width=" + size[0] + ", Height=" + size[1] + "}$", sizes);
                // Every view but the reader view holds a control named CardView whose browser's
                // first child must come to show the page text.
                if (type != "3")
                    host.WaitFor("frmMain", (f, _) => f.Controls.Find("CardView", true)[0].Controls.OfType<CefSharp.WinForms.ChromiumWebBrowser>().Any(b => b.Controls[0].Text.Contains("오늘의 출결")));
            }
        }

        /// <summary>
        /// Lists the whole X window tree and looks for the title in quotes, as xwininfo prints
        /// window names.
        /// </summary>
        static bool HasWindow(string title)
        {
            var xwininfo = Process.Start(new ProcessStartInfo("xwininfo", "-root -tree") { UseShellExecute = false, RedirectStandardOutput = true });
            return xwininfo.StandardOutput.ReadToEnd().Contains("\"" + title + "\"");
        }

        [Fact]
        public void ASecondStartOfTheExeOnlyShowsTheWarning()
        {
            // Starts the built exe under mono as a separate process, outside any test AppDomain,
            // so the second start meets the first one's single-instance check.
            var start = new ProcessStartInfo("mono", "CheckAiClientV3.exe") { UseShellExecute = false, WorkingDirectory = Path.Combine(Repo.Root, "CheckAiClientV3", "bin", "Debug") };
            Process first = Process.Start(start), second = null;
            try
            {
                // Waits up to about ten seconds for the first client's main window before the
                // second start.
                for (int i = 0; i < 100 && !HasWindow("학교·학원/출결관리 클라이언트"); i++)
                    Thread.Sleep(100);
                second = Process.Start(start);
                for (int i = 0; i < 100 && !HasWindow("중복실행"); i++)
                    Thread.Sleep(100);
                Assert.True(HasWindow("중복실행"));
                // The warning window appears and the first client is still running.
                Assert.False(first.HasExited);
            }
            finally
            {
                first.Kill();
                if (second != null)
                    second.Kill();
            }
        }

        [Fact]
        public void WithoutAnAcademyCodeItAsksForOneAndStoresIt()
        {
            // An empty AiCode makes the client open the MasterID form instead of going straight
            // on.
            using (var host = new ClientHost(0, "Type=0", "AiCode="))
            {
                host.Ui("MasterID", (f, code) => { f.Controls["tbAiCode"].Text = code; ((Button)f.Controls["btnSave"]).PerformClick(); return 0; }, "A77");
                Assert.Equal("A77", Setting(host, "AiCode"));
                // Running Util.getValue through Ui evaluates it in the client's AppDomain, so it
                // sees the client's stored value and not the test domain's.
                Assert.Equal("A77", host.Ui("frmMain", (f, _) => Util.getValue("AiCode")));
            }
        }

        [Fact]
        public void TheOptionsDialogSavesTheSettingsAndTheViewTakesThem()
        {
            using (var host = new ClientHost(0, "Type=3", "AiCode=A1", "OnlyReaderViewOption=0"))
            {
                // The menu click is posted with BeginInvoke so this Ui call returns at once, even
                // if the click blocks the form's thread while the options dialog is open.
                host.Ui("frmMain", (f, _) => { f.BeginInvoke(new MethodInvoker(() => f.MainMenuStrip.Items["도구TToolStripMenuItem"].PerformClick())); return 0; });
                host.Ui("frmOption", (f, url) =>
                {
                    // Sets the second process URL, view option index 1, port 2 and a new code,
                    // then confirms with OK.
                    f.Controls.Find("tbProcessURL2", true)[0].Text = url;
                    ((ComboBox)f.Controls.Find("cbViewOption", true)[0]).SelectedIndex = 1;
                    ((CheckBox)f.Controls.Find("cbUsePort2", true)[0]).Checked = true;
                    f.Controls.Find("tbAiCode", true)[0].Text = "B2";
                    ((Button)f.Controls.Find("btnOK", true)[0]).PerformClick();
                    return 0;
                }, "http://127.0.0.1:1/other");
                // Loads the settings file anew to see what OK wrote.
                var saved = new CheckAiSettings.ConfigurationSettings(host.SettingsFile).CheckAiSettings;
                Assert.Equal("http://127.0.0.1:1/other", saved.ProcessURL2);
                Assert.Equal(UseYN.Use, saved.UsePort2);
                // View option index 1 is stored in the config as "1".
                Assert.Equal(new[] { "B2", "1" }, new[] { Setting(host, "AiCode"), Setting(host, "OnlyReaderViewOption") });
                // the view holds the saved settings, and its reader view and window take the small layout
                host.WaitFor("frmMain", (f, url) => ((frmMain)f).cdv.Settings.ProcessURL2 == url && f.Controls.Find("ReaderView", true).Single().Size == new System.Drawing.Size(350, 550), "http://127.0.0.1:1/other");
            }
        }

        /// <summary>
        /// Polls up to 100 times at 100 ms, about ten seconds, and returns the condition's final
        /// value.
        /// </summary>
        static bool Eventually(Func<bool> condition)
        {
            for (int i = 0; i < 100 && !condition(); i++)
                Thread.Sleep(100);
            return condition();
        }

        static bool LoggedSince(string since, string pattern)
        {
            // ReadWrite and Delete sharing let the client keep writing the log while it is read;
            // OpenOrCreate gives an empty log instead of an exception when none exists yet. Lines
            // are compared ordinally with since, so a line opening with a later timestamp of the
            // same fixed-width form, for example "…10:00:01.500" against "…10:00:00.000", counts.
            using (var log = new FileStream(Path.Combine(Repo.Bin, "CheckAiClient_" + DateTime.Now.ToString("yyyyMMdd") + ".log"), FileMode.OpenOrCreate, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
                return new StreamReader(log).ReadToEnd().Split('\n').Any(l => string.CompareOrdinal(l, since) >= 0 && System.Text.RegularExpressions.Regex.IsMatch(l, pattern));
        }

        [Fact]
        public void TheReaderViewOpensTheResultPageInTheBrowserAndTheLogHasThisProcesssResources()
        {
            // since uses the same fixed-width timestamp form that LoggedSince compares log lines
            // against.
            string opened = Path.GetTempFileName(), script = opened + ".sh", since = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
            File.WriteAllText(script, "echo \"$1\" >> " + opened + "\n");
            // The client shares this process and its environment, so the script records each URL
            // it is handed, one per line.
            Environment.SetEnvironmentVariable("BROWSER", "sh " + script); // the browser xdg-open starts
            try
            {
                using (var host = new ClientHost(0, "Type=3", "AiCode=A1"))
                {
                    string url = new CheckAiSettings.ConfigurationSettings(host.SettingsFile).CheckAiSettings.ResultURL;
                    // opened at the start, then by the button
                    Assert.True(Eventually(() => File.ReadAllText(opened) == url + "\n"));
                    host.Ui("frmMain", (f, _) => { ((Button)f.Controls.Find("btnOpenWeb", true).Single()).PerformClick(); return 0; });
                    Assert.True(Eventually(() => File.ReadAllText(opened) == url + "\n" + url + "\n"));
                    // the start's resource line gives this process's working set
                    Assert.True(Eventually(() => LoggedSince(since, @"SYSTEM RESOURCE : CPU: +\d+, MEM : [1-9]\d{6,} ")));
                }
            }
            finally
            {
                // Reset in finally so later tests don't inherit the recording browser.
                Environment.SetEnvironmentVariable("BROWSER", null);
                File.Delete(opened);
                File.Delete(script);
            }
        }

        /// <summary>
        /// Accepts only an HH:mm:ss time within 60 seconds of now plus the given minutes, for
        /// example "10:30:20" when checked at 10:00:00 with 30.
        /// </summary>
        static void IsAbout(string time, int minutesFromNow)
        {
            Assert.Matches(@"^\d\d:\d\d:\d\d$", time);
            Assert.InRange((TimeSpan.Parse(time) - DateTime.Now.AddMinutes(minutesFromNow).TimeOfDay).Duration().TotalSeconds, 0, 60);
        }

        [Fact]
        public void TheReaderViewShowsEachReplyAndDropsAShortRecord()
        {
            // The 30 given to the server is the interval the refusal's time is checked against.
            using (var host = new ClientHost(30, "Type=3", "AiCode=A1"))
            {
                // name, time, status and the newest history name after each check-in sent as the card readers send it
                Func<Form, string, string> checkIn = (f, card) =>
                {
                    // A card number goes through the card path with code A1; with null, a
                    // malformed three-field record goes straight to the reader view.
                    if (card != null)
                        ((frmMain)f).cdv.ExecuteCardNumber(card, "A1", "1", null);
                    else
                        f.Controls.Find("ReaderView", true).OfType<ReaderView>().Single().AddResult("a|b|c");
                    return string.Join("/", new[] { "lbName", "lbTime", "lbStatus", "lbListName1" }.Select(n => ClientHost.Text(f, n)));
                };
                string[] first = host.Ui("frmMain", checkIn, "1234").Split('/');
                // The registered member's name, status and an empty history label.
                Assert.Equal(new[] { "홍길동", "등교", "" }, new[] { first[0], first[2], first[3] });
                IsAbout(first[1], 0);

                string[] unknown = host.Ui("frmMain", checkIn, "99").Split('/');
                // An unknown card moves the previous check-in's name into the first history label.
                Assert.Equal(new[] { "이름 없음", "등록된 카드 아님.", "홍길동" }, new[] { unknown[0], unknown[2], unknown[3] });
                IsAbout(unknown[1], 0);

                // within the server's 30 minutes a second check-in is refused until the time it gives
                string[] again = host.Ui("frmMain", checkIn, "1234").Split('/');
                Assert.Equal(new[] { "홍길동", "이름 없음" }, new[] { again[0], again[3] });
                // The refusal's first line is seven characters including its newline, so
                // Substring(7, 8) below takes the HH:mm:ss that follows.
                Assert.StartsWith("이미 등원함\n", again[2]);
                Assert.EndsWith(" 이후  하원가능", again[2]);
                // The allowed time lies about 30 minutes ahead, matching the server's interval.
                IsAbout(again[2].Substring(7, 8), 30);

                // The short record leaves all four labels exactly as the refused check-in left
                // them.
                Assert.Equal(string.Join("/", again), host.Ui("frmMain", checkIn, null));
            }
        }
    }
}
