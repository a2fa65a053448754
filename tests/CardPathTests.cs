/*
 * Drives the check-in client through ClientHost with per-test app settings, feeding one number by
 * one route. The routes are a serial reader on a socat pty pair, a card file named by
 * MODWINSCARD_CARD, an access device's history file, a key file named by RAWINPUT_FILE, or a
 * direct ExecuteCardNumber call. Each test waits for the reply in the page, then reads
 * server/received.txt. Its tab-separated lines hold the path, the number, the academy code, the
 * port and the reply. Environment variables and working-directory files are process-wide, so tests
 * in the client collection don't run side by side.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using CheckAiClientV3;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each way a card or member number reaches the check-in client's CardView, as frmMain creates it, to the server
    /// stand-in and back on screen. Files the readers use are in the working directory, as for the program.
    /// </summary>
    [Collection("client")]
    public class CardPathTests
    {
        // under Mono the SF-2000/3000 and KARAK paths name files of these names in the working directory
        const string SfHistory = @"c:\KJTECH\GUARDIAN\History\HGrantedAccess.TXT", KarakHistory = @"C:\KJTECH\GUARDIAN\History\HGrantedAccess.TXT";
        /// <summary>
        /// Written with forward slashes, so WithPolling's mapped path equals it, no link is made,
        /// and its folder is made directly in the working directory.
        /// </summary>
        const string Fps200History = "Membership_SureM/History/HGrantedAccess.TXT";

        /// <summary>
        /// The second parameter is ignored so that Page fits the (form, argument) callbacks of
        /// host.Ui and host.WaitFor. It finds CardView anywhere under the form, takes its single
        /// ChromiumWebBrowser, and returns the text of that browser's first child control.
        /// </summary>
        static string Page(Form f, string _)
        {
            return f.Controls.Find("CardView", true)[0].Controls.OfType<CefSharp.WinForms.ChromiumWebBrowser>().Single().Controls[0].Text;
        }

        static void WaitForPage(ClientHost host, string text)
        {
            host.WaitFor("frmMain", (f, t) => Page(f, null).Contains(t), text);
        }

        /// <summary>The check-ins the server took, once there are as many as expected.</summary>
        internal static string[] Received(ClientHost host, int count)
        {
            // Waits up to 100 × 100 ms (about 10 s) for at least count lines, then reads anyway,
            // so a shortfall fails the comparison; if the file never appears, ReadAllLines throws.
            string file = Path.Combine(host.Dir, "server", "received.txt");
            for (int i = 0; i < 100 && (!File.Exists(file) || File.ReadAllLines(file).Length < count); i++)
                Thread.Sleep(100);
            return File.ReadAllLines(file);
        }

        /// <summary>Writes a history file whole, as the access device does.</summary>
        static void WriteHistory(string path, params string[] lines)
        {
            // The lines go to a side file that File.Move puts in place at once, so the poller
            // never reads half a file. Move doesn't overwrite, so the client must have taken the
            // previous history file first.
            File.WriteAllLines("history.new", lines);
            File.Move("history.new", path);
        }

        /// <summary>
        /// Runs the client with the history file of that path polled, and ends the polling before the client is
        /// unloaded: aborted, the polling thread would show its SF0003 message and keep the unload waiting.
        /// </summary>
        static void WithPolling(string path, Action<ClientHost> test, params string[] appSettings)
        {
            // For SfHistory, mapped is "c:/KJTECH/GUARDIAN/History/HGrantedAccess.TXT" and top is
            // "c:". The made flag means only a folder created here is deleted; a Membership_SureM
            // link made by a test stays.
            string mapped = path.Replace('\\', '/'), top = mapped.Split('/')[0];
            bool made = !Directory.Exists(top);
            Directory.CreateDirectory(Path.GetDirectoryName(mapped));
            // Under MONO_IOMAP=all Mono finds and deletes a C:\ path under that whole name in the working directory,
            // but opens it in the folders its backslashes map to: a link there to that name joins the two.
            if (mapped != path)
                Process.Start("ln", "-s \"" + Path.Combine(Environment.CurrentDirectory, path) + "\" " + mapped).WaitForExit();
            // Runs even if the client fails to start: it removes the history file by its whole
            // name, and the folder tree, link included, when that tree was made here.
            try
            {
                using (var host = new ClientHost(0, appSettings))
                    try
                    {
                        // by then a file left from before the start has been dropped
                        host.WaitFor("frmMain", (f, _) => ((frmMain)f).cdv.sf != null);
                        test(host);
                    }
                    finally
                    {
                        WriteHistory(path, "2024-05-02"); // too few fields: SF0003
                        // The form closes only after the stopping line above is written, so the
                        // polling has ended before the host unloads the client.
                        host.Ui("", (f, _) => { f.Close(); return 0; });
                    }
            }
            finally
            {
                File.Delete(path);
                if (made)
                    Directory.Delete(top, true);
            }
        }

        /// <summary>Runs test with one camera, a blank image file in $CAMERA_DIR.</summary>
        static void WithCamera(Action test)
        {
            // A fresh folder per call whose 64 × 48 blank bitmap is the only camera the client
            // finds through CAMERA_DIR.
            string cameras = Path.Combine(Path.GetTempPath(), "cameras-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(cameras);
            using (var bitmap = new Bitmap(64, 48))
                bitmap.Save(Path.Combine(cameras, "cam.png"));
            Environment.SetEnvironmentVariable("CAMERA_DIR", cameras);
            try
            {
                test();
            }
            finally
            {
                // Clearing the variable and the folders keeps later tests from finding a camera;
                // CAMImage is removed only if the client made it.
                Environment.SetEnvironmentVariable("CAMERA_DIR", null);
                Directory.Delete(cameras, true);
                if (Directory.Exists("CAMImage")) // where the client saves the images it sends
                    Directory.Delete("CAMImage", true);
            }
        }

        /// <summary>Opens camera window 1, for the serial port given (0: every port), and waits for its first frame.</summary>
        static void ShowCamera(ClientHost host, string port = "0")
        {
            // The window is shown and its port set on the UI thread through host.Ui; the port
            // arrives as the callback argument p.
            host.Ui("frmMain", (f, p) => { ((frmMain)f).cdv.ShowWebcam1((frmMain)f, false); ((frmMain)f).cdv.frmcamwindow1.nPortNum = int.Parse(p); return 0; }, port);
            // An image in pictureBox1 marks the first frame, so a card read afterwards has a
            // camera picture to go with it.
            host.WaitFor("frmMain", (f, _) => ((PictureBox)((frmMain)f).cdv.frmcamwindow1.Controls.Find("pictureBox1", true)[0]).Image != null);
        }

        [Fact]
        public void ASerialReaderSendsTheValidCharactersWithItsPortAndThePageShowsTheReply()
        {
            // socat joins two ptys: the client opens the COM1 end and the test writes to READER1.
            // The loop waits up to 5 s for the link to exist before the client starts.
            var socat = Process.Start(new ProcessStartInfo("socat", "pty,link=COM1,raw,echo=0 pty,link=READER1,raw,echo=0") { UseShellExecute = false });
            try
            {
                for (int i = 0; i < 50 && !File.Exists("READER1"); i++)
                    Thread.Sleep(100);
                using (var host = new ClientHost(0, "Type=0", "AiCode=A1"))
                {
                    WaitForPage(host, "오늘의 출결"); // the ports are open
                    // Created inside a host.Ui callback, the DataReceived object starts its
                    // watcher where the client's forms are open, so bytes written to READER1 raise
                    // the event. The callback returns a bool only because host.Ui needs a value.
                    host.Ui("frmMain", (f, _) => new ttyshim.DataReceived() != null);
                    // STX, the letters, CR and LF are not in ValidCardNumber
                    File.WriteAllText("READER1", "\u00021A2B3C4\r\n");
                    WaitForPage(host, "> RecvEvent('홍길동|1234|");
                    // Of "1A2B3C4" only the digits pass, so the check-in carries 1234, academy
                    // code A1 and port 1 from COM1.
                    Assert.Equal(new[] { "/check\t1234\tA1\t1\tsuc_1\t" }, Received(host, 1));
                }
            }
            finally
            {
                socat.Kill();
                socat.WaitForExit();
                File.Delete("COM1");
                File.Delete("READER1");
            }
        }

        [Fact]
        public void ACardOnTheNfcReaderIsCheckedInOnceWhileItRestsAndAgainWhenLaidAgain()
        {
            // A unique path per run: the file existing is a card on the reader, and deleting it
            // takes the card off.
            string card = Path.Combine(Path.GetTempPath(), "card-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("MODWINSCARD_CARD", card);
            try
            {
                using (var host = new ClientHost(0, "Type=0", "AiCode=A1"))
                {
                    File.WriteAllText(card, "4 31323334\n"); // card number 1234 in block 4
                    WaitForPage(host, "> RecvEvent('홍길동|1234|");
                    // The card rests for a second and the server must still hold one check-in, so
                    // a resting card is not sent again.
                    Thread.Sleep(1000);
                    Assert.Single(Received(host, 1));

                    // A second with the file gone lets the reader see the card leave, so writing
                    // it again counts as a new touch.
                    File.Delete(card);
                    Thread.Sleep(1000);
                    File.WriteAllText(card, "4 31323334\n");
                    WaitForPage(host, "|suc_2')");
                    Assert.Equal(new[] { "/check\t1234\tA1\t1\tsuc_1\t", "/check\t1234\tA1\t1\tsuc_2\t" }, Received(host, 2));
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("MODWINSCARD_CARD", null);
                File.Delete(card);
            }
        }

        [Fact]
        public void TheLoadedPageStartsTheDevicesAndItsScriptSetsTheAcademyCodeOfTheNextCheckIn()
        {
            WithPolling(SfHistory, host =>
            {
                // "00001234" arrives as 1234, and the history file must be gone once the reply
                // shows.
                WriteHistory(SfHistory, "2024-05-02,08:59:58,Access Granted,7,Door 1,00001234");
                WaitForPage(host, "> RecvEvent('홍길동|1234|");
                Assert.False(File.Exists(SfHistory));

                host.Ui("frmMain", (f, _) =>
                {
                    var page = f.Controls.Find("CardView", true)[0].Controls.OfType<CefSharp.WinForms.ChromiumWebBrowser>().Single();
                    // Runs the page's own script function; the wait below confirms AiCode changed
                    // before the next history line goes in.
                    CefSharp.WebBrowserExtensions.ExecuteScriptAsync(page, "cardView.setAiCodeWithLogin('B7')");
                    return 0;
                });
                host.WaitFor("frmMain", (f, _) => Util.getValue("AiCode") == "B7");
                WriteHistory(SfHistory, "2024-05-02,09:00:00,Access Granted,7,Door 1,00001234");
                // The second check-in carries B7 while the first kept A1, so the code is read at
                // each check-in.
                Assert.Equal(new[] { "/check\t1234\tA1\t1\tsuc_1\t", "/check\t1234\tB7\t1\tsuc_2\t" }, Received(host, 2));
            }, "Type=0", "AiCode=A1", "KJType=0");
        }

        [Fact]
        public void EachKarakHistoryLineIsCheckedInWithItsDoorsPortAndTheReaderViewShowsTheReply()
        {
            WithPolling(KarakHistory, host =>
            {
                // One file with three lines gives three check-ins; with KJType=2 each is expected
                // to carry its door's port (1000 or 2000), and only 1234 is registered.
                WriteHistory(KarakHistory, "2024-05-02,09:00:00,Access Granted,FrontDoor,7,00001234",
                    "2024-05-02,09:00:01,Access Granted,BackDoor,8,5678", "2024-05-02,09:00:02,Access Granted,Gate,9,0099");
                Assert.Equal(new[] { "/check\t1234\tA1\t1000\tsuc_1\t", "/check\t5678\tA1\t2000\terr_notregcrd\t", "/check\t99\tA1\t1000\terr_notregcrd\t" },
                    Received(host, 3).OrderBy(l => l));
                Assert.False(File.Exists(KarakHistory));
                // The labels are compared sorted, so which label each reply lands on does not
                // matter.
                host.WaitFor("frmMain", (f, _) => string.Join(",", new[] { "lbName", "lbListName1", "lbListName2" }.Select(n => ClientHost.Text(f, n)).OrderBy(n => n)) == "이름 없음,이름 없음,홍길동");
            }, "Type=3", "AiCode=A1", "KJType=2");
        }

        [Fact]
        public void WithACameraWindowTheFps200HistoryLineSendsTheMemberIdOfField3()
        {
            WithCamera(() => WithPolling(Fps200History, host =>
            {
                // the camera belongs to serial port 5, so it adds no image to this check-in
                ShowCamera(host, "5");
                // With KJType=1 the number sent is field 3, "0001234" read as 1234.
                WriteHistory(Fps200History, "2024-05-02,09:00:00,Access Granted,0001234,홍길동,-");
                Assert.Equal(new[] { "/check\t1234\tA1\t1\tsuc_1\t" }, Received(host, 1));
                host.WaitFor("frmMain", (f, _) => ClientHost.Text(f, "lbName") == "홍길동");
            }, "Type=3", "AiCode=A1", "KJType=1"));
        }

        [Fact]
        public void TheClientChecksInTheMemberThatTheMembershipProgramIdentifies()
        {
            // the membership program's folder Membership_SureM is this one, where both programs run
            Process.Start("ln", "-s . Membership_SureM").WaitForExit();
            try
            {
                using (var membership = new MembershipTests())
                {
                    membership.Connect();
                    membership.Register("1234", "홍길동", 1);
                    WithPolling(Fps200History, host =>
                    {
                        // BeginInvoke clicks identify on the membership window's own thread
                        // without waiting, leaving the test thread free to Touch the sensor the
                        // identification is waiting on.
                        membership.main.BeginInvoke(new Action(() => membership.main.btIdentify.PerformClick()));
                        membership.Touch(1);
                        Assert.Equal(new[] { "/check\t1234\tA1\t1\tsuc_1\t" }, Received(host, 1));
                        host.WaitFor("frmMain", (f, _) => ClientHost.Text(f, "lbName") == "홍길동");
                    }, "Type=3", "AiCode=A1", "KJType=1");
                }
            }
            finally
            {
                File.Delete("Membership_SureM");
            }
        }

        [Fact]
        public void TheUsbReaderSendsWhatTheRfidReaderTypesUpToEnterAndNoOtherKeyboard()
        {
            // An empty file named by RAWINPUT_FILE; each appended line gives a device name, a tab
            // and the keys it typed.
            string keys = Path.Combine(Path.GetTempPath(), "keys-" + Guid.NewGuid().ToString("N"));
            File.WriteAllText(keys, "");
            Environment.SetEnvironmentVariable("RAWINPUT_FILE", keys);
            try
            {
                using (var host = new ClientHost(0, "Type=8", "AiCode=A1"))
                {
                    WaitForPage(host, "오늘의 출결"); // the keyboards are registered
                    // Both devices type a number, but only the RFID reader's 1234 is expected to
                    // be checked in.
                    File.AppendAllText(keys, "Keyboard\t5678\nRFID Reader\t1234\n");
                    WaitForPage(host, "> RecvEvent('홍길동|1234|");
                    // Half a second more lets a wrong check-in of 5678 arrive before the server's
                    // list must hold exactly one line.
                    Thread.Sleep(500);
                    Assert.Equal(new[] { "/check\t1234\tA1\t1\tsuc_1\t" }, Received(host, 1));
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("RAWINPUT_FILE", null);
                File.Delete(keys);
            }
        }

        [Fact]
        public void WhenProcessURLFailsProcessURL2TakesTheCheckInAndAReplyWithoutTheDelimiterShowsNothing()
        {
            using (var host = new ClientHost(0, "Type=0", "AiCode=A1", "Delimiter=##"))
            {
                WaitForPage(host, "오늘의 출결");
                host.Ui("frmMain", (f, _) =>
                {
                    ((frmMain)f).cdv.Settings.ProcessURL = "http://127.0.0.1:1/check";
                    ((frmMain)f).cdv.ExecuteCardNumber("1234", "A1", "1", null);
                    return 0;
                });
                Assert.Equal(new[] { "/check2\t1234\tA1\t1\tsuc_1\t" }, Received(host, 1));
                // With Delimiter=## and a reply that lacks it, the page must show no "> " line.
                Assert.DoesNotContain("> ", host.Ui("frmMain", Page));
            }
        }

        [Fact]
        public void AnNfcCardWhoseCheckInOutlastsASerialReadIsCheckedInAgainWhenLaidAgain()
        {
            string card = Path.Combine(Path.GetTempPath(), "card-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("MODWINSCARD_CARD", card);
            // Port 0 lets the system pick a free port, which LocalEndpoint supplies for
            // ProcessURL.
            var silent = new TcpListener(IPAddress.Loopback, 0); // takes connections and never answers
            silent.Start();
            var socat = Process.Start(new ProcessStartInfo("socat", "pty,link=COM1,raw,echo=0 pty,link=READER1,raw,echo=0") { UseShellExecute = false });
            try
            {
                for (int i = 0; i < 50 && !File.Exists("READER1"); i++)
                    Thread.Sleep(100);
                using (var host = new ClientHost(0, "Type=0", "AiCode=A1"))
                {
                    WaitForPage(host, "오늘의 출결");
                    host.Ui("frmMain", (f, url) => { ((frmMain)f).cdv.Settings.ProcessURL = url; return new ttyshim.DataReceived() != null; }, "http://" + silent.LocalEndpoint + "/check");
                    // each check-in waits 7 s for ProcessURL before ProcessURL2 takes it: the serial read comes meanwhile
                    File.WriteAllText(card, "4 31323334\n");
                    // Two seconds into the card's wait on ProcessURL, the serial read arrives
                    // while that check-in is still pending.
                    Thread.Sleep(2000);
                    File.WriteAllText("READER1", "5678\r\n");
                    WaitForPage(host, "|5678|");
                    // Once 5678's reply shows, the card is taken off and laid again, and it must
                    // still be checked in a second time.
                    File.Delete(card);
                    Thread.Sleep(1000);
                    File.WriteAllText(card, "4 31323334\n");
                    WaitForPage(host, "|suc_2')");
                    Assert.Equal(new[] { "/check2\t1234\tA1\t1\tsuc_1\t", "/check2\t5678\tA1\t1\terr_notregcrd\t", "/check2\t1234\tA1\t1\tsuc_2\t" }, Received(host, 3));
                }
            }
            finally
            {
                socat.Kill();
                socat.WaitForExit();
                silent.Stop();
                File.Delete("COM1");
                File.Delete("READER1");
                Environment.SetEnvironmentVariable("MODWINSCARD_CARD", null);
                File.Delete(card);
            }
        }

        [Fact]
        public void CardsReadOnTwoSerialPortsAtOnceGoEachWithItsOwnPortWithOrWithoutACamera()
        {
            WithCamera(() =>
            {
                // Two pty pairs, COM1/READER1 and COM2/READER2, for the second port that
                // UsePort2=Yes opens.
                var socats = new[] { 1, 2 }.Select(n => Process.Start(new ProcessStartInfo("socat", "pty,link=COM" + n + ",raw,echo=0 pty,link=READER" + n + ",raw,echo=0") { UseShellExecute = false })).ToArray();
                try
                {
                    for (int i = 0; i < 50 && !(File.Exists("READER1") && File.Exists("READER2")); i++)
                        Thread.Sleep(100);
                    using (var host = new ClientHost(0, "Type=0", "AiCode=A1", "UsePort2=Yes"))
                    {
                        WaitForPage(host, "오늘의 출결"); // the ports are open
                        host.Ui("frmMain", (f, _) => new ttyshim.DataReceived() != null);
                        for (int read = 1; read <= 6; read++)
                        {
                            if (read == 4) // the next reads with a camera window: each is sent from a thread of its own
                                ShowCamera(host);
                            File.WriteAllText("READER1", "1234\r\n");
                            File.WriteAllText("READER2", "5678\r\n");
                            // Split gives one part more than there are "> RecvEvent" matches, so
                            // in round 3 the wait needs more than 6 parts: six replies, two per
                            // round.
                            host.WaitFor("frmMain", (f, n) => Page(f, null).Split(new[] { "> RecvEvent" }, StringSplitOptions.None).Length > int.Parse(n), (2 * read).ToString());
                        }
                        // Sorted, this gives six "1234 1" then six "5678 2": each card keeps its
                        // own port, with or without the camera window.
                        Assert.Equal(Enumerable.Repeat("1234 1", 6).Concat(Enumerable.Repeat("5678 2", 6)),
                            Received(host, 12).Select(l => l.Split('\t')[1] + " " + l.Split('\t')[3]).OrderBy(l => l));
                    }
                }
                finally
                {
                    foreach (Process socat in socats)
                    {
                        socat.Kill();
                        socat.WaitForExit();
                    }
                    foreach (string file in new[] { "COM1", "READER1", "COM2", "READER2" })
                        File.Delete(file);
                }
            });
        }

        [Fact]
        public void WithACameraWindowEachLineOfAHistoryFileSendsItsOwnCard()
        {
            WithCamera(() => WithPolling(SfHistory, host =>
            {
                ShowCamera(host);
                WriteHistory(SfHistory, "2024-05-02,09:00:00,Access Granted,7,Door 1,00001234",
                    "2024-05-02,09:00:01,Access Granted,7,Door 1,5678", "2024-05-02,09:00:02,Access Granted,7,Door 1,0099");
                // Each line sends its own card, with 0099 read as 99, rather than one card three
                // times.
                Assert.Equal(new[] { "1234 1", "5678 1", "99 1" }, Received(host, 3).Select(l => l.Split('\t')[1] + " " + l.Split('\t')[3]).OrderBy(l => l));
                host.WaitFor("frmMain", (f, _) => string.Join(",", new[] { "lbName", "lbListName1", "lbListName2" }.Select(n => ClientHost.Text(f, n)).OrderBy(n => n)) == "이름 없음,이름 없음,홍길동");
            }, "Type=3", "AiCode=A1", "KJType=0"));
        }
    }
}
