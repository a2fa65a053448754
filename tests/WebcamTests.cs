using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using CheckAiClientV3;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The check-in client's camera windows through frmMain's and the windows' menus, with the camera stand-in's
    /// cameras (image files in $CAMERA_DIR) and a serial card reader on COM1.
    /// </summary>
    [Collection("client")]
    public class WebcamTests
    {
        static readonly Color Grey = Color.FromArgb(100, 100, 100), Red = Color.FromArgb(200, 0, 0), Dark = Color.FromArgb(10, 20, 30);

        /// <summary>
        /// Runs the client with one camera per colour, A, B, ..., each a 40x20 frame whose left half has that colour
        /// and whose right half is dark, and writes card 1234 on its serial reader when told to, then waits for its reply.
        /// </summary>
        static void WithCameras(Action<ClientHost, Action> test, Color[] colours, params string[] appSettings)
        {
            string cameras = Path.Combine(Path.GetTempPath(), "cameras-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(cameras);
            for (int i = 0; i < colours.Length; i++)
                using (var frame = new Bitmap(40, 20))
                {
                    using (var g = Graphics.FromImage(frame))
                    {
                        g.Clear(Dark);
                        g.FillRectangle(new SolidBrush(colours[i]), 0, 0, 20, 20);
                    }
                    frame.Save(Path.Combine(cameras, (char)('A' + i) + ".png"));
                }
            Environment.SetEnvironmentVariable("CAMERA_DIR", cameras);
            if (Directory.Exists("CAMImage")) // where the client saves the images it sends
                Directory.Delete("CAMImage", true);
            var socat = Process.Start(new ProcessStartInfo("socat", "pty,link=COM1,raw,echo=0 pty,link=READER1,raw,echo=0") { UseShellExecute = false });
            try
            {
                for (int i = 0; i < 50 && !File.Exists("READER1"); i++)
                    Thread.Sleep(100);
                using (var host = new ClientHost(0, appSettings))
                {
                    host.Ui("frmMain", (f, _) => new ttyshim.DataReceived() != null);
                    int reads = 0;
                    // a read ends once the reader view shows its reply: a client unloaded while it waits for one
                    // takes the abort for a failed request, and its retry on ProcessURL2 keeps the unload waiting
                    test(host, () =>
                    {
                        File.WriteAllText("READER1", "1234\r\n");
                        host.WaitFor("frmMain", (f, n) => new[] { "lbName", "lbListName1" }.Take(int.Parse(n)).All(l => ClientHost.Text(f, l) == "홍길동"), (++reads).ToString());
                    });
                }
            }
            finally
            {
                socat.Kill();
                socat.WaitForExit();
                File.Delete("COM1");
                File.Delete("READER1");
                Environment.SetEnvironmentVariable("CAMERA_DIR", null);
                Directory.Delete(cameras, true);
                if (Directory.Exists("CAMImage"))
                    Directory.Delete("CAMImage", true);
            }
        }

        static ToolStripItem Item(ToolStripItemCollection items, string name)
        {
            return items.Cast<ToolStripItem>().Select(i => i.Name == name ? i : i is ToolStripMenuItem m ? Item(m.DropDownItems, name) : null).FirstOrDefault(i => i != null);
        }

        static Form Window(string nameOrText)
        {
            return Application.OpenForms.Cast<Form>().First(f => f.Name == nameOrText || f.Text == nameOrText);
        }

        /// <summary>Clicks the menu item of that name in the menu of the window of that name or title, without waiting.</summary>
        static void Click(ClientHost host, string window, string item)
        {
            host.Ui("frmMain", (f, wi) => { f.BeginInvoke(new MethodInvoker(() => Item(Window(wi.Split('\n')[0]).MainMenuStrip.Items, wi.Split('\n')[1]).PerformClick())); return 0; }, window + "\n" + item);
        }

        static bool ShowsFrames(Form main, string _)
        {
            return Application.OpenForms.OfType<frmCamWindow>().All(w => ((PictureBox)w.Controls.Find("pictureBox1", true)[0]).Image != null);
        }

        /// <summary>Waits for a message box, answers OK until none has come for a second (under Mono a text set from code
        /// passes through "" first, so a bad brightness shows its box twice), and gives its text (Mono's keeps it in msgbox_text).</summary>
        static string Ok(ClientHost host)
        {
            string text = null;
            for (int i = 0, quiet = 0; i < 100 && quiet < 10; i++, Thread.Sleep(100))
            {
                string shown = Box(host);
                quiet = shown == null && text != null ? quiet + 1 : 0;
                text = text ?? shown;
            }
            return text;
        }

        /// <summary>Answers the latest message box (one on another thread closes only once the UI thread's has) and gives its text.</summary>
        static string Box(ClientHost host)
        {
            return host.Ui("frmMain", (f, _) =>
            {
                Form box = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.GetType().Name == "MessageBoxForm");
                if (box == null)
                    return null;
                box.BeginInvoke(new MethodInvoker(((Button[])box.GetType().GetField("buttons", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box))[0].PerformClick));
                return (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
            });
        }

        /// <summary>The size and the pixels at the top left and bottom right of what the camera window shows.</summary>
        static string Shown(ClientHost host, string window = "캠화면1")
        {
            return host.Ui("frmMain", (f, w) =>
            {
                Image image = ((PictureBox)Window(w).Controls.Find("pictureBox1", true)[0]).Image;
                using (var frame = new Bitmap(image))
                    return frame.Size + " " + frame.GetPixel(0, 0).ToArgb().ToString("X") + " " + frame.GetPixel(frame.Width - 1, frame.Height - 1).ToArgb().ToString("X");
            }, window);
        }

        /// <summary>The size of the JPEG and the red of its top left quarter in steps of 50: 4 for a red camera, 2 for a grey one.</summary>
        static string Jpeg(string file)
        {
            using (var image = new Bitmap(file))
                return image.Width + "x" + image.Height + " " + Math.Round(image.GetPixel(image.Width / 4, image.Height / 4).R / 50.0);
        }

        [Fact]
        public void OneCameraOpensTheFirstWindowNotTheSecondAndItsTurnedAndBrightenedFrameGoesWithTheCardRead()
        {
            WithCameras((host, read) =>
            {
                Click(host, "frmMain", "캠보기ToolStripMenuItem");
                host.WaitFor("frmMain", (f, _) => Application.OpenForms.Count == 2 && ShowsFrames(f, _));
                Assert.Equal("{Width=40, Height=20} FF646464 FF0A141E", Shown(host));
                Click(host, "frmMain", "멀티뷰ToolStripMenuItem");
                Assert.Equal("멀티뷰를 사용하려면 캠이 2대 필요합니다.", Ok(host));
                host.WaitFor("frmMain", (f, _) => Application.OpenForms.OfType<frmCamWindow>().Count() == 1);

                // turned by 90 degrees, kept in the settings, and 50 brighter; a brightness that is no number goes back to 0
                Click(host, "frmCamWindow", "도ToolStripMenuItem");
                host.Ui("frmCamWindow", (f, _) => Item(f.MainMenuStrip.Items, "toolStripTextBox_Brightness").Text = "50");
                Thread.Sleep(500);
                Assert.Equal("{Width=20, Height=40} FF969696 FF3C4650 1", Shown(host) + " " + host.Ui("frmMain", (f, _) => Util.RotateFlipType));
                host.Ui("frmCamWindow", (f, _) => { f.BeginInvoke(new MethodInvoker(() => ((ToolStripTextBox)Item(f.MainMenuStrip.Items, "toolStripTextBox_Brightness")).TextBox.AppendText("x"))); return 0; });
                Assert.Equal("숫자만 입력해주십시오.", Ok(host));
                Thread.Sleep(500);
                Assert.Equal("0 {Width=20, Height=40} FF646464 FF0A141E", host.Ui("frmCamWindow", (f, _) => Item(f.MainMenuStrip.Items, "toolStripTextBox_Brightness").Text) + " " + Shown(host));
                Click(host, "frmCamWindow", "캠정보ToolStripMenuItem");
                Assert.Equal("A", host.Ui("frmCamInfo", (f, _) => f.Controls[0].Text));

                // the card is sent by POST with the frame as pimg, a JPEG of CamWeight x CamHeight saved under CAMImage
                read();
                string pimg = Path.Combine(host.Dir, "server", "1-pimg.jpg");
                Assert.Equal(new[] { "/check\t1234\tA1\t1\tsuc_1\t" + pimg }, CardPathTests.Received(host, 1));
                Assert.Equal("160x100 2", Jpeg(pimg));
                Assert.Equal(File.ReadAllBytes(pimg), File.ReadAllBytes(Directory.GetFiles("CAMImage").Single()));
            }, new[] { Grey }, "Type=3", "AiCode=A1", "CamWeight=160", "CamHeight=100");
        }

        [Fact]
        public void WithTwoCamerasEachWindowAsksForOneAndAWindowFixedToAnotherPortAddsNoImage()
        {
            WithCameras((host, read) =>
            {
                // AutoCam opens both windows, and each asks which camera: B for the first, A for the second
                foreach (int camera in new[] { 1, 0 })
                    host.Ui("CamSelectForm", (f, c) => { ((ListBox)f.Controls.Find("lbDevices", true)[0]).SelectedIndex = int.Parse(c); ((Button)f.Controls.Find("btnSelect", true)[0]).PerformClick(); return 0; }, camera.ToString());
                host.WaitFor("frmMain", (f, _) => Application.OpenForms.Count == 3 && ShowsFrames(f, _));
                Assert.Equal(new[] { "FFC80000", "FF646464" }, new[] { "캠화면1", "캠화면2" }.Select(w => Shown(host, w).Split(' ')[2]));

                Click(host, "캠화면1", "btMenuStrip_Port1");
                Click(host, "캠화면2", "btMenuStrip_Port3");
                Thread.Sleep(500);
                Assert.Equal("B 1 A 3", host.Ui("frmMain", (f, _) => Util.USB1 + " " + Util.Port1 + " " + Util.USB2 + " " + Util.Port2));
                read();
                string server = Path.Combine(host.Dir, "server");
                Assert.EndsWith("\t" + Path.Combine(server, "1-pimg.jpg"), CardPathTests.Received(host, 1)[0]);
                Assert.Equal("320x240 4", Jpeg(Path.Combine(server, "1-pimg.jpg")));

                Click(host, "캠화면2", "btMenuStrip_PortAll");
                Thread.Sleep(500);
                read();
                Assert.EndsWith("\t" + Path.Combine(server, "2-pimg.jpg") + "," + Path.Combine(server, "2-pimg2.jpg"), CardPathTests.Received(host, 2)[1]);
                Assert.Equal(new[] { "320x240 4", "320x240 2" }, new[] { "2-pimg.jpg", "2-pimg2.jpg" }.Select(j => Jpeg(Path.Combine(server, j))));

                // while the first window reselects its camera, the stopped one does not count as lost
                Click(host, "캠화면1", "카메라재설정ToolStripMenuItem");
                Thread.Sleep(2000);
                Assert.Null(Box(host));
                host.Ui("CamSelectForm", (f, _) => { ((Button)f.Controls.Find("btnSelect", true)[0]).PerformClick(); return 0; });
                host.WaitFor("frmMain", (f, _) => Application.OpenForms.Count == 3);
                Thread.Sleep(500);
                Assert.Equal("FF646464", Shown(host).Split(' ')[2]);
            }, new[] { Grey, Red }, "Type=3", "AiCode=A1", "AutoCam=1", "CamSelect=2");
        }

        [Fact]
        public void InAPageViewTheCameraOpensOnceThePageHasLoggedIn()
        {
            WithCameras((host, read) =>
            {
                // Type 2 is a fingerprint view, whose page is that of the card view inside it
                host.WaitFor("frmMain", (f, _) => f.Controls.Find("CardView", true)[0].Controls.OfType<CefSharp.WinForms.ChromiumWebBrowser>().Any(b => b.Controls[0].Text.Contains("오늘의 출결")));
                Click(host, "frmMain", "캠보기ToolStripMenuItem");
                Assert.Equal("먼저 로그인해주십시오.", Ok(host));
                host.Ui("frmMain", (f, _) =>
                {
                    var page = f.Controls.Find("CardView", true)[0].Controls.OfType<CefSharp.WinForms.ChromiumWebBrowser>().Single();
                    CefSharp.WebBrowserExtensions.ExecuteScriptAsync(page, "cardView.setAiCodeWithLogin('A1')");
                    return 0;
                });
                host.WaitFor("frmMain", (f, _) => !((frmMain)f).cdv.bCheckFirstLogin);
                Click(host, "frmMain", "캠보기ToolStripMenuItem");
                host.WaitFor("frmMain", (f, _) => Application.OpenForms.Count == 2 && ShowsFrames(f, _));
            }, new[] { Grey }, "Type=2", "AiCode=A1");
        }

        [Fact]
        public void InTheCardReaderPageTheCameraOpensAfterThePagesOwnLogin()
        {
            WithCameras((host, read) =>
            {
                host.WaitFor("frmMain", (f, _) => !((frmMain)f).cdv.bCheckFirstLogin && Util.getValue("AiCode") == "B7");
                Click(host, "frmMain", "캠보기ToolStripMenuItem");
                host.WaitFor("frmMain", (f, _) => Application.OpenForms.Count == 2 && ShowsFrames(f, _));
            }, new[] { Grey }, "Type=0", "AiCode=A1", "ResultURL=http://127.0.0.1:8080/result?ai_code=B7");
        }

        [Fact]
        public void ACameraWhoseFileIsDeletedAndPutBackAsAPaletteImageIsShownAgain()
        {
            WithCameras((host, read) =>
            {
                Click(host, "frmMain", "캠보기ToolStripMenuItem");
                host.WaitFor("frmMain", (f, _) => Application.OpenForms.Count == 2 && ShowsFrames(f, _));
                string camera = Directory.GetFiles(Environment.GetEnvironmentVariable("CAMERA_DIR")).Single(), gif = Path.GetTempFileName();
                using (var image = new Bitmap(camera))
                    image.Save(gif, ImageFormat.Gif); // 8 bits a pixel with a palette
                File.Delete(camera);
                // each attempt to reopen the window fails and closes it until the camera is back
                for (int i = 0; i < 300 && Box(host) != "캠 재연결에 실패했습니다. 캠 장치를 확인해주십시오."; i++)
                    Thread.Sleep(100);
                File.Move(gif, Path.ChangeExtension(camera, ".gif"));
                for (int i = 0; i < 300 && !host.Ui("frmMain", (f, _) => !((frmMain)f).isReconn && Application.OpenForms.Count == 2 && ShowsFrames(f, _)); i++, Thread.Sleep(100))
                    Box(host);
                Assert.Equal("{Width=40, Height=20} FF606060 FF081018", Shown(host));
            }, new[] { Grey }, "Type=3", "AiCode=A1");
        }

        [Fact]
        public void FramesOfTwoCamerasBrightenedAtTheSameTimeKeepTheirOwnPixels()
        {
            // as the camera threads of two windows do, here with the brightness 0: each frame stays as it is
            var frames = new[] { Grey, Red }.Select(c => new Bitmap(800, 600, PixelFormat.Format24bppRgb)).ToArray();
            for (int round = 0; round < 20; round++)
                Task.WaitAll(frames.Select((f, i) => Task.Run(() =>
                {
                    using (var g = Graphics.FromImage(f))
                        g.Clear(i == 0 ? Grey : Red);
                    frmCamWindow.setBrightness(f);
                })).ToArray());
            Assert.Equal(new[] { "100", "0 200" }, frames.Select(f =>
            {
                BitmapData data = f.LockBits(new Rectangle(Point.Empty, f.Size), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
                var bytes = new byte[data.Stride * data.Height];
                Marshal.Copy(data.Scan0, bytes, 0, bytes.Length);
                f.UnlockBits(data);
                return string.Join(" ", bytes.Distinct().OrderBy(b => b));
            }));
        }

        [Fact]
        public void ImagesSavedOneAfterAnotherGoIntoTheFolderUnderTheYearAndMonthWhateverTheCulture()
        {
            string folder = Path.Combine(Path.GetTempPath(), "saved-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            string month = DateTime.Now.ToString("yyyy-MM-", CultureInfo.InvariantCulture);
            Directory.CreateDirectory(folder);
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE"); // the day first, the year last
            try
            {
                frmCamWindow.strRoot = folder;
                using (var window = new frmCamWindow(null, 1, false))
                using (var image = new Bitmap(40, 20))
                    Assert.Equal(new[] { 1, 1 }, new[] { "A.jpg", "B.jpg" }.Select(name => window.saveImageToLocal(image, name)));
                Assert.Equal(new[] { month + "A.jpg", month + "B.jpg" }, Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
                frmCamWindow.strRoot = null;
                Directory.Delete(folder, true);
            }
        }
    }
}
