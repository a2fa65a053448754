/*
 * Drives the membership window end to end from xUnit. Each test instance empties the DataBase,
 * History and Finger folders, starts the form on an STA thread of its own, and stops and closes it
 * in Dispose. Test code never touches controls directly: Do, Get and Post marshal calls onto the
 * UI thread, and Wait polls a condition there until it holds or about a minute passes. Touch
 * writes finger images as PNG files into Finger. The message list filled on the UI thread lets
 * tests check each dialog's wording in the order the dialogs appeared.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using MemberShipServer;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The membership program as Program.Main builds it, on a UI thread of its own, in this bin folder.
    /// The test thread works the window through Invoke, feeds the sensor stand-in finger images, and a
    /// timer on the UI thread reads and closes the message boxes the program shows.
    /// </summary>
    public class MembershipTests : IDisposable
    {
        /// <summary>
        /// Exact text of the dialog that follows a successful registration; tests compare it with
        /// the last captured message.
        /// </summary>
        const string Registered = "정상적으로 등록되었습니다.";
        /// <summary>
        /// Assigned on the UI thread by Program.Start before the Shown wait releases the
        /// constructor, so the test thread only uses it afterwards.
        /// </summary>
        internal Main main;
        readonly Thread ui;
        /// <summary>
        /// Appended to on the UI thread in the order the boxes are found. Register and the tests
        /// compare its count before and after an action to tell that a new dialog has appeared.
        /// </summary>
        readonly List<string> messages = new List<string>();
        /// <summary>
        /// Counts Touch calls so each image gets the next four-digit file name: 0001.png, then
        /// 0002.png, and so on.
        /// </summary>
        int touches;

        /// <summary>
        /// Mono's embedding call that sets the process arguments the runtime reports; here argv[0]
        /// becomes the program's own executable rather than the test runner.
        /// </summary>
        [DllImport("__Internal")]
        static extern int mono_runtime_set_main_args(int argc, string[] argv);

        public MembershipTests()
        {
            // Started from this folder, as the README starts the program from its own.
            mono_runtime_set_main_args(1, new[] { Path.Combine(Repo.Bin, "MemberShipServer.exe") });
            Environment.CurrentDirectory = Repo.Bin;
            // Every instance starts from empty folders, so no member, history line or finger image
            // carries over from another test; the database file only appears in DataBase on
            // connect.
            foreach (string d in new[] { "DataBase", "History", "Finger" })
            {
                if (Directory.Exists(d)) Directory.Delete(d, true);
                Directory.CreateDirectory(d);
            }
            // Set either when the window is first shown or when startup throws, so the constructor
            // never waits on a thread that has already died.
            var shown = new ManualResetEventSlim();
            // Written on the UI thread before shown.Set and read only after the wait returns.
            Exception failed = null;
            ui = new Thread(() =>
            {
                try
                {
                    main = Program.Start();
                    main.Timer1.Enabled = false; // no auto-start: the tests press the buttons
                    // A WinForms timer, so Tick runs on the UI thread's message loop; every 100 ms
                    // it collects and closes whatever message boxes are open.
                    var closer = new System.Windows.Forms.Timer { Interval = 100, Enabled = true };
                    closer.Tick += (s, e) =>
                    {
                        // Matches by type name, since the box form is not a public type. ToList
                        // takes a copy because Close changes OpenForms while the loop runs.
                        foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                        {
                            // The private text field is read before Close so tests can check the
                            // wording.
                            messages.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
                            f.Close();
                        }
                    };
                    // Shown is the point from which the test thread may start sending Invoke calls
                    // to the form.
                    main.Shown += (s, e) => shown.Set();
                    // Blocks this thread in the message loop until the form closes in Dispose.
                    Application.Run(main);
                }
                catch (Exception e)
                {
                    failed = e;
                    shown.Set();
                }
            });
            // WinForms requires a single-threaded apartment on its UI thread.
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            // Allows up to 60 s for the window to appear; an exception during startup then fails
            // the Assert.Null that follows.
            Assert.True(shown.Wait(60000));
            Assert.Null(failed);
        }

        public void Dispose()
        {
            // Identification is stopped first, and the close only follows once btStop is disabled;
            // TheFirstTickConnectsAndIdentifiesAndClosingWaitsForStop shows that Close is refused
            // while identifying.
            Do(() => main.btStop.PerformClick());
            Wait(() => !main.btStop.Enabled);
            // Posted, so the test thread does not block inside the UI call; Join then allows 30 s
            // for Application.Run to return and the thread to end.
            main.BeginInvoke(new Action(main.Close));
            Assert.True(ui.Join(30000));
        }

        /// <summary>
        /// Do and Get block until the delegate has run on the UI thread. Post returns at once,
        /// which is needed where a click does not return promptly, as with modal dialogs or a
        /// running identification.
        /// </summary>
        void Do(Action a) => main.Invoke(a);
        T Get<T>(Func<T> f) => (T)main.Invoke(f);
        void Post(Action a) => main.BeginInvoke(a);
        /// <summary>
        /// Searches nested containers too; if no control has that name, indexing the empty result
        /// throws.
        /// </summary>
        TextBox Box(string name) => (TextBox)main.Controls.Find(name, true)[0];
        ListView Events => (ListView)main.Controls.Find("lvList", true)[0];
        /// <summary>
        /// Matches both the yyyy-MM-dd part of the daily history file name and the date field
        /// written inside it.
        /// </summary>
        static string Today => DateTime.Now.ToString("yyyy-MM-dd");

        void Wait(Func<bool> done)
        {
            // Polls every 100 ms for at most 600 tries, about a minute. Each check runs on the UI
            // thread, and a final check turns a timeout into a test failure.
            for (int i = 0; i < 600 && !Get(done); i++)
                Thread.Sleep(100);
            Assert.True(Get(done));
        }

        /// <summary>Puts an image of finger number <paramref name="finger"/> on the sensor's glass.</summary>
        internal void Touch(int finger)
        {
            // Seeding with the finger number makes the same finger draw the same twelve blobs
            // every time, while different numbers give different patterns; Touch(1) twice yields
            // two identical images.
            var r = new Random(finger);
            // The image is saved to a temp file and only moved into Finger once it is fully
            // written.
            string tmp = Path.GetTempFileName();
            using (var b = new Bitmap(256, 256))
            {
                using (var g = Graphics.FromImage(b))
                {
                    g.Clear(Color.White);
                    // Blob positions are 0–199 and sizes 20–79 pixels, in black on the white
                    // ground.
                    for (int i = 0; i < 12; i++)
                        g.FillEllipse(Brushes.Black, r.Next(200), r.Next(200), 20 + r.Next(60), 20 + r.Next(60));
                }
                b.Save(tmp);
            }
            // The counter is incremented before formatting, so the first image of a test is
            // 0001.png.
            File.Move(tmp, Path.Combine("Finger", (++touches).ToString("0000") + ".png"));
        }

        internal void Connect()
        {
            // cmdClose becoming enabled is the sign that the scanner connection succeeded.
            Do(() => main.cmdOpen.PerformClick());
            Assert.True(Get(() => main.cmdClose.Enabled));
        }

        /// <summary>Opens the registration form, fills in ID and name, and confirms.</summary>
        void Fill(string id, string name)
        {
            // The enrol click is posted, and readiness is judged by btRegistConfirm becoming
            // visible rather than by the click returning.
            Post(() => main.cmdEnroll.PerformClick());
            Wait(() => main.btRegistConfirm.Visible);
            Do(() =>
            {
                Box("tbRegistMembershipID").Text = id;
                Box("tbRegistName").Text = name;
                main.btRegistConfirm.PerformClick();
            });
        }

        /// <summary>Registers a member with three captures of the finger.</summary>
        internal void Register(string id, string name, int finger)
        {
            // The count is taken before filling, so the wait below needs a message from this
            // registration and not an earlier one.
            int before = messages.Count;
            Fill(id, name);
            // Three images of the same finger; in a test's first registration they are 0001 to
            // 0003.
            for (int i = 0; i < 3; i++)
                Touch(finger);
            // Done once the confirm button is hidden again and a new box has appeared, whether
            // that box reports success or refusal.
            Wait(() => !main.btRegistConfirm.Visible && messages.Count > before);
        }

        static int Members()
        {
            gv.MdbFun.Database_GetUserList();
            return gv.iUserTotal;
        }

        [Fact]
        public void ConnectsAndDisconnects()
        {
            // Without the DataBase folder the open fails: the label shows the scanner error and
            // cmdClose stays disabled.
            Directory.Delete("DataBase", true);
            Do(() => main.cmdOpen.PerformClick());
            Assert.Equal("지문스캐너 오류 : -2", Get(() => main.lbIdentifyMsg1.Text));
            Assert.False(Get(() => main.cmdClose.Enabled));

            // Recreating the folder lets the same window connect, and connecting creates
            // FingerDatabase.db inside it.
            Directory.CreateDirectory("DataBase");
            Connect();
            Assert.StartsWith("지문스캐너와 정상 연결되었습니다.", Get(() => main.lbIdentifyMsg1.Text));
            Assert.True(File.Exists("DataBase/FingerDatabase.db"));
            Assert.True(Get(() => main.cmdEnroll.Enabled && main.btIdentify.Enabled && !main.cmdOpen.Enabled));

            Do(() => main.cmdClose.PerformClick());
            Assert.StartsWith("지문스캐너와 연결이 해제되었습니다.", Get(() => main.lbIdentifyMsg1.Text));
            Assert.True(Get(() => main.cmdOpen.Enabled && !main.cmdEnroll.Enabled && !main.btIdentify.Enabled));
        }

        [Fact]
        public void TheFirstTickConnectsAndIdentifiesAndClosingWaitsForStop()
        {
            // Enabling Timer1 lets its first tick connect and start identifying without any button
            // press.
            Do(() => main.Timer1.Enabled = true);
            Wait(() => main.btStop.Enabled && main.lbIdentifyMsg1.Text.StartsWith("등록된 지문을"));
            Assert.True(File.Exists("DataBase/FingerDatabase.db"));
            string time = Get(() => main.lbTime.Text);
            // lbTime must keep changing while identification runs, which shows the UI thread is
            // not blocked by it.
            Wait(() => main.lbTime.Text != time); // the clock goes on while it identifies
            // Close is refused while identifying; Dispose stops identification first and then
            // closes.
            Do(main.Close);
            Assert.True(Get(() => main.Visible));
        }

        [Fact]
        public void RegistersAMemberFromThreeCaptures()
        {
            Connect();
            // The three captures of finger 1 register M001 with finger ID 1 and finger number 1,
            // stored as DataBase/1-1.dat.
            Register("M001", "Kim", 1);
            Assert.Equal(Registered, messages.Last());
            Assert.Equal(1, Members());
            Assert.Equal(new[] { "M001", "1", "1", "Kim" }, new[] { gv.sUserMemberShipID[0], gv.sUserFingerID[0], gv.sUserFingerNum[0], gv.sUserName[0] });
            Assert.True(File.Exists("DataBase/1-1.dat"));
            // Subitems 1, 3 and 4 of the newest event row hold the event type, the member ID and
            // the name.
            Assert.Equal(new[] { "등록", "M001", "Kim" }, Get(() => new[] { 1, 3, 4 }.Select(i => Events.Items[0].SubItems[i].Text).ToArray()));
            string line = File.ReadAllLines("History/H" + Today + ".TXT").Single();
            // Only fields 1, 2, 4, 5 and 6 of the single daily history line are compared.
            Assert.Equal(new[] { "등록", Today, "M001", "1", "Kim" }, line.Split(',').Where((f, i) => new[] { 1, 2, 4, 5, 6 }.Contains(i)));
        }

        [Fact]
        public void RefusesASecondMemberWithTheSameFingerOrID()
        {
            Connect();
            Register("M001", "Kim", 1);
            // Finger 1 again draws the identical image, so the second registration is refused as a
            // duplicate of M001 and no 2-1.dat is written.
            Register("M002", "Lee", 1);
            Assert.StartsWith("중복지문: 회원아이디:M001", messages.Last());
            Assert.False(File.Exists("DataBase/2-1.dat"));

            // This makes the third message of the test: the ID refusal. The form stays open until
            // btRegistExit is clicked.
            Fill("M001", "Park");
            Wait(() => messages.Count == 3);
            Assert.Equal("회원 ID가 이미 사용되고 있습니다. 다른 ID를 이용해 주십시요!", messages.Last());
            Do(() => main.btRegistExit.PerformClick());
            Wait(() => !main.btRegistConfirm.Visible);
            Assert.Equal(1, Members());
        }

        [Fact]
        public void RefusesAnEmptyMemberID()
        {
            Connect();
            Fill("", "Kim");
            Wait(() => messages.Count == 1);
            Assert.Equal("회원 ID의 길이가 너무 짧습니다.", messages[0]);
            // Confirm stays enabled after the refusal, so the user can correct the ID.
            Assert.True(Get(() => main.btRegistConfirm.Enabled));
            Do(() => main.btRegistExit.PerformClick());
            Wait(() => !main.btRegistConfirm.Visible);
            Assert.Equal(0, Members());
        }

        [Fact]
        public void IdentifiesARegisteredFingerAndNoOther()
        {
            Connect();
            Register("M001", "Kim", 1);
            // Posted because identification runs until btStop is clicked.
            Post(() => main.btIdentify.PerformClick());
            Touch(1);
            Touch(2);
            Touch(1);
            // Three rows: the registration and the two matches of finger 1. Finger 2 adds no row,
            // and the daily file likewise ends up with three lines.
            Wait(() => Events.Items.Count == 3);
            Do(() => main.btStop.PerformClick());
            Wait(() => !main.btStop.Enabled);
            Assert.Equal(new[] { "인증", "M001" }, Get(() => new[] { 1, 3 }.Select(i => Events.Items[0].SubItems[i].Text).ToArray()));
            string[] granted = File.ReadAllLines("History/HGrantedAccess.TXT");
            Assert.Equal(2, granted.Length);
            Assert.All(granted, l => Assert.Equal(new[] { Today, "Access Granted", "M001", "Kim" }, l.Split(',').Where((f, i) => i == 0 || i == 2 || i == 3 || i == 4)));
            Assert.Equal(3, File.ReadAllLines("History/H" + Today + ".TXT").Length);
        }

        [Fact]
        public void ShowsTheMemberListEventSearchAndSetup()
        {
            Connect();
            Register("M001", "Kim", 1);
            ToolStripItemCollection menu = Get(() => main.btManagement.ContextMenuStrip.Items);
            IAsyncResult click = null; // done once the menu item's ShowDialog has returned

            // Waits for the previous menu click to finish before posting the next, since each item
            // opens its dialog modally and Invoke would not return until that dialog closed.
            Form Open(int item, string type)
            {
                if (click != null) Wait(() => click.IsCompleted);
                Do(() => main.btManagement.PerformClick());
                click = main.BeginInvoke(new Action(() => menu[item].PerformClick()));
                Wait(() => Application.OpenForms.Cast<Form>().Any(f => f.GetType().Name == type));
                return Get(() => Application.OpenForms.Cast<Form>().First(f => f.GetType().Name == type));
            }
            // Expects exactly one ListView holding exactly one row in the dialog.
            string[] Row(Form f) => Get(() => f.Controls.OfType<ListView>().Single().Items.Cast<ListViewItem>().Single().SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray());

            Form users = Open(0, "ViewUser");
            Assert.Equal(new[] { "M001", "Kim" }, Row(users).Take(2));
            Do(users.Close);

            Form events = Open(1, "ViewEvent");
            // The dialog's single button runs the search that fills its list.
            Do(() => events.Controls.OfType<Button>().Single().PerformClick());
            Assert.Equal(new[] { "등록", Today, "M001" }, Row(events).Where((f, i) => i == 1 || i == 2 || i == 4));
            Do(events.Close);

            Form setup = Open(2, "Setup");
            Do(() =>
            {
                setup.Controls.OfType<TextBox>().Single().Text = "Gym 1";
                setup.Controls.OfType<Button>().Single().PerformClick();
            });
            // Closing the program while the dialog's ShowDialog is still unwinding would be taken by that
            // modal loop: Mono's Application.Run would then never return, and this UI thread's box closer
            // would go on closing the next test's message boxes.
            Wait(() => click.IsCompleted);
            // Cleared first, so the assertion proves the value came from reading the saved setup.
            gv.sPosName = null;
            gv.MdbFun.Database_ReadSetup();
            Assert.Equal("Gym 1", gv.sPosName);
        }

        [Fact]
        public void TheLicenceCheckAnswersNotValid()
        {
            // This run is unlicensed: the demo label shows and the password check answers false.
            Assert.False(gv.bProgramValid);
            Assert.True(Get(() => main.lbDemo.Visible));
            Assert.False(gv.AppFun.CheckProgramPassword());
        }

        [Fact]
        public void ACaptureTakesTheFingerPressedDownNotItsLanding()
        {
            Connect();
            // The image is placed before identification starts, so the first capture is of it.
            Touch(1);
            Bitmap finger;
            // Copied into a new Bitmap so the file is released once b is disposed.
            using (var b = new Bitmap(Directory.GetFiles("Finger").Single()))
                finger = new Bitmap(b);
            Post(() => main.btIdentify.PerformClick());
            Wait(() => main.Picture1.Image != null);
            // The copy is made on the UI thread, while the image belongs to the control.
            Bitmap shown = Get(() => new Bitmap(main.Picture1.Image));
            int differ = 0;
            // Compares dark or light at red channel 128 for every pixel; fewer than 256 × 256 /
            // 100 = 655 of the 65,536 pixels may differ.
            for (int y = 0; y < 256; y++)
                for (int x = 0; x < 256; x++)
                    if ((shown.GetPixel(x, y).R < 128) != (finger.GetPixel(x, y).R < 128))
                        differ++;
            Assert.True(differ < 256 * 256 / 100, differ + " pixels differ");
        }
    }
}
