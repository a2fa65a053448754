/*
 * Shows the result of each card check on a fixed-pixel panel: the latest name, a status message
 * and a time, a four-row history of earlier names and times, a running clock and a button that
 * opens a result page. The constructor reads the OnlyReaderViewOption setting and builds one of
 * three hand-written layouts, then indexes the history labels into two parallel arrays. Callers
 * pass each pipe-delimited result string to AddResult. AddResult moves the history down one row,
 * copies the entry on screen into the top row, and then shows the new entry. A one-second timer
 * started on Load keeps the clock current. Settings must be assigned before the button is used,
 * because the click handler reads the result URL from it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

using CheckAiSettings;



using BioStation_PortTest;


namespace CheckAiClientV3
{
    public partial class ReaderView : UserControl
    {
        /// <summary>
        /// Assigned only through the write-only Settings property and read only by
        /// btnOpenWeb_Click.
        /// </summary>
        private CheckAiSettingsXSD _settings;
        private string _strCardNumber;

        /// <summary>
        /// Number of history rows. It sizes both arrays when the fields are initialized, but the
        /// constructor fills indices 0 to 3 by hand. If this value drops below 4, those assignments
        /// throw IndexOutOfRangeException. If it rises above 4, the extra slots stay null and the
        /// shift loop in AddResult dereferences them.
        /// </summary>
        private static int LIST_COUNT = 4;
        /// <summary>
        /// Parallel arrays: index i in both refers to the same history row, with 0 as the most
        /// recent entry and LIST_COUNT - 1 as the oldest one shown. AddResult always moves the two
        /// arrays together, so the names and times stay paired.
        /// </summary>
        private Label[] m_lbNameList = new Label[LIST_COUNT];
        private Label[] m_lbTimeList = new Label[LIST_COUNT];


        /// <summary>
        /// The property has a setter and no getter, so the settings object can be handed in but not
        /// read back from this control.
        /// </summary>
        public CheckAiSettingsXSD Settings
        {
            set { _settings = value; }
        }

        /// <summary>
        /// The designer's InitializeComponent is not called here. One of the three SetView methods
        /// creates and lays out every control instead. That call must come before the array mapping
        /// below, because the label fields are still null until a SetView method has run.
        /// </summary>
        public ReaderView()
        {
            // 뷰모드 선택
            switch (Util.getValue("OnlyReaderViewOption"))
            {
                // Option "1" selects the 350 x 550 compact layout, whose geometry matches the
                // InitializeComponent layout.
                case "1":
                    SetViewSmall();
                    break;

                // Option "2" selects the 759 x 394 landscape layout, where the history list sits
                // beside the main labels rather than below them.
                case "2":
                    SetViewWide();
                    break;

                // Any other value falls through to here, including an empty string or null. A C#
                // switch on a null string matches no case label and goes to default.
                default:
                    SetViewDefault();
                    break;
            }
            
            
            // Rows are mapped in screen order: lbListName1 is the top row in every layout (y 553,
            // 347 or 166). This matters because AddResult writes the newest history entry to index
            // 0 and moves older ones toward higher indices.
            m_lbNameList[0] = lbListName1;
            m_lbNameList[1] = lbListName2;
            m_lbNameList[2] = lbListName3;
            m_lbNameList[3] = lbListName4;

            // The time column uses the same row indices as the name column, so m_lbTimeList[i] and
            // m_lbNameList[i] describe the same earlier entry.
            m_lbTimeList[0] = lbListTime1;
            m_lbTimeList[1] = lbListTime2;
            m_lbTimeList[2] = lbListTime3;
            m_lbTimeList[3] = lbListTime4;
        }


        /// <summary>
        /// Builds the 500 x 800 portrait layout with the history list under the main labels. Like
        /// the other two SetView methods, it creates fresh controls, subscribes Load, Tick and
        /// Click, and adds everything to Controls. It is meant to run once per instance. A second
        /// call would add another full set of controls and attach each handler a second time.
        /// </summary>
        private void SetViewDefault()
        {
            // components starts as null, and InitializeComponent never runs for this control, so
            // this is where the container is created. The designer-side Dispose disposes this
            // container.
            this.components = new System.ComponentModel.Container();

            // 이전 결과 보여주기
            this.lbName = new System.Windows.Forms.Label();
            this.lbStatus = new System.Windows.Forms.Label();
            this.lbTime = new System.Windows.Forms.Label();
            this.btnOpenWeb = new System.Windows.Forms.Button();
            this.lbListTime1 = new System.Windows.Forms.Label();
            this.lbListTime2 = new System.Windows.Forms.Label();
            this.lbListTime3 = new System.Windows.Forms.Label();
            this.lbListTime4 = new System.Windows.Forms.Label();
            this.lbListName1 = new System.Windows.Forms.Label();
            this.lbListName2 = new System.Windows.Forms.Label();
            this.lbListName3 = new System.Windows.Forms.Label();
            this.lbListName4 = new System.Windows.Forms.Label();

            // 현재 시간 표시
            this.lbNow = new System.Windows.Forms.Label();
            // Passing the container registers the timer with it, so the timer is disposed along
            // with this control. The timer is not a Control and is never added to Controls.
            this.tmNow = new System.Windows.Forms.Timer(this.components);

            // 학원이름 출력
            this.lbAcademy = new System.Windows.Forms.Label();

            // Layout is suspended while many properties change. ResumeLayout(false) followed by
            // PerformLayout at the end of the method then runs a single layout pass.
            this.SuspendLayout();

            this.lbAcademy.BackColor = System.Drawing.Color.FromArgb(251, 130, 86);
            // The banner label spans x 61 to 364 in this layout, which stays left of the clock at
            // x 386.
            this.lbAcademy.Location = new System.Drawing.Point(61, 10);
            this.lbAcademy.Name = "lbAcademy";
            this.lbAcademy.Size = new System.Drawing.Size(303, 38);
            this.lbAcademy.TabIndex = 0;
            this.lbAcademy.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            // AutoSize lets the clock label resize to fit its text, so the 90 x 21 Size is only a
            // starting value. Its right edge, 386 + 90 = 476, lines up with the main labels, which
            // start at x 13 and are 463 wide (13 + 463 = 476).
            this.lbNow.AutoSize = true;
            this.lbNow.BackColor = System.Drawing.Color.Transparent;
            this.lbNow.Font = new System.Drawing.Font("굴림", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.lbNow.Location = new System.Drawing.Point(386, 18);
            this.lbNow.Name = "lbNow";
            this.lbNow.Size = new System.Drawing.Size(90, 21);
            this.lbNow.TabIndex = 1;
            // This placeholder is replaced as soon as ReaderView_Load calls tmNow_Tick, before the
            // first timer interval elapses.
            this.lbNow.Text = "00:00:00";

            // The timer ticks every 1000 ms once started, but it is only started in
            // ReaderView_Load, not here.
            this.tmNow.Interval = 1000;
            this.tmNow.Tick += new System.EventHandler(this.tmNow_Tick);


            // The three main labels are stacked at y 140, 263 and 388. Each has a 10 px left
            // padding, so the text begins at x 23 (13 + 10).
            this.lbName.BackColor = System.Drawing.Color.White;
            this.lbName.Font = new System.Drawing.Font("굴림", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.lbName.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
            this.lbName.Location = new System.Drawing.Point(13, 140);
            this.lbName.Name = "lbName";
            this.lbName.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.lbName.Size = new System.Drawing.Size(463, 57);
            this.lbName.TabIndex = 2;
            this.lbName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            this.lbStatus.BackColor = System.Drawing.Color.White;
            // Status uses a smaller font than name and time (20.25 pt against 27.75 pt) but is the
            // tallest of the three at 68 px. AddResult writes some status messages with an
            // embedded newline.
            this.lbStatus.Font = new System.Drawing.Font("굴림", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.lbStatus.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
            this.lbStatus.Location = new System.Drawing.Point(13, 263);
            this.lbStatus.Name = "lbStatus";
            this.lbStatus.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.lbStatus.Size = new System.Drawing.Size(463, 68);
            this.lbStatus.TabIndex = 3;
            this.lbStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            // lbTime receives the time token that getRightStr extracts from field 2 of each
            // result.
            this.lbTime.Font = new System.Drawing.Font("굴림", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.lbTime.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
            this.lbTime.Location = new System.Drawing.Point(13, 388);
            this.lbTime.Name = "lbTime";
            this.lbTime.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.lbTime.Size = new System.Drawing.Size(463, 58);
            this.lbTime.TabIndex = 4;
            this.lbTime.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            // The button is flat, borderless, textless and transparent, with a transparent hover
            // color. Over the background image it shows nothing except the MouseDown color, so
            // only Location and Size define the clickable area.
            this.btnOpenWeb.BackColor = System.Drawing.Color.Transparent;
            this.btnOpenWeb.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(185, 153, 128);
            this.btnOpenWeb.FlatAppearance.BorderSize = 0;
            this.btnOpenWeb.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(255, 224, 192);
            this.btnOpenWeb.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnOpenWeb.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            // In this layout the clickable area spans x 129 to 364 and y 742 to 778, near the
            // bottom of the 800 px control.
            this.btnOpenWeb.Location = new System.Drawing.Point(129, 742);
            this.btnOpenWeb.Name = "btnOpenWeb";
            this.btnOpenWeb.Size = new System.Drawing.Size(235, 36);
            this.btnOpenWeb.TabIndex = 13;
            this.btnOpenWeb.TabStop = false;
            this.btnOpenWeb.UseVisualStyleBackColor = false;
            // The same click handler is wired in all three layouts; it opens the result URL from
            // Settings.
            this.btnOpenWeb.Click += new System.EventHandler(this.btnOpenWeb_Click);

            // lbListTime1
            this.lbListTime1.BackColor = System.Drawing.Color.White;
            // History rows: the time column spans x 20 to 240 and the name column x 246 to 438.
            // The rows sit at y 553, 592, 635 and 676, each 30 px high.
            this.lbListTime1.Font = new System.Drawing.Font("굴림", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.lbListTime1.Location = new System.Drawing.Point(20, 553);
            this.lbListTime1.Name = "lbListTime1";
            this.lbListTime1.Size = new System.Drawing.Size(220, 30);
            // TabIndex values alternate between time and name within each row: 5 and 6 for the
            // first row, up to 11 and 12 for the fourth. The numbering therefore runs across each
            // row before moving down.
            this.lbListTime1.TabIndex = 5;
            this.lbListTime1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            // lbListTime2
            this.lbListTime2.BackColor = System.Drawing.Color.White;
            this.lbListTime2.Font = new System.Drawing.Font("굴림", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.lbListTime2.Location = new System.Drawing.Point(20, 592);
            this.lbListTime2.Name = "lbListTime2";
            this.lbListTime2.Size = new System.Drawing.Size(220, 30);
            this.lbListTime2.TabIndex = 7;
            this.lbListTime2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            // lbListTime3
            this.lbListTime3.BackColor = System.Drawing.Color.White;
            this.lbListTime3.Font = new System.Drawing.Font("굴림", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.lbListTime3.Location = new System.Drawing.Point(20, 635);
            this.lbListTime3.Name = "lbListTime3";
            this.lbListTime3.Size = new System.Drawing.Size(220, 30);
            this.lbListTime3.TabIndex = 9;
            this.lbListTime3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            // lbListTime4
            this.lbListTime4.BackColor = System.Drawing.Color.White;
            this.lbListTime4.Font = new System.Drawing.Font("굴림", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.lbListTime4.Location = new System.Drawing.Point(20, 676);
            this.lbListTime4.Name = "lbListTime4";
            this.lbListTime4.Size = new System.Drawing.Size(220, 30);
            this.lbListTime4.TabIndex = 11;
            this.lbListTime4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            // lbListName1
            this.lbListName1.BackColor = System.Drawing.Color.White;
            this.lbListName1.Font = new System.Drawing.Font("굴림", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.lbListName1.Location = new System.Drawing.Point(246, 553);
            this.lbListName1.Name = "lbListName1";
            this.lbListName1.Size = new System.Drawing.Size(192, 30);
            this.lbListName1.TabIndex = 6;
            this.lbListName1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            // lbListName2
            this.lbListName2.BackColor = System.Drawing.Color.White;
            this.lbListName2.Font = new System.Drawing.Font("굴림", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.lbListName2.Location = new System.Drawing.Point(246, 592);
            this.lbListName2.Name = "lbListName2";
            this.lbListName2.Size = new System.Drawing.Size(192, 30);
            this.lbListName2.TabIndex = 8;
            this.lbListName2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            // lbListName3
            this.lbListName3.BackColor = System.Drawing.Color.White;
            this.lbListName3.Font = new System.Drawing.Font("굴림", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.lbListName3.Location = new System.Drawing.Point(246, 635);
            this.lbListName3.Name = "lbListName3";
            this.lbListName3.Size = new System.Drawing.Size(192, 30);
            this.lbListName3.TabIndex = 10;
            this.lbListName3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            // lbListName4
            this.lbListName4.BackColor = System.Drawing.Color.White;
            this.lbListName4.Font = new System.Drawing.Font("굴림", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.lbListName4.Location = new System.Drawing.Point(246, 676);
            this.lbListName4.Name = "lbListName4";
            this.lbListName4.Size = new System.Drawing.Size(192, 30);
            this.lbListName4.TabIndex = 12;
            this.lbListName4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            // ReaderView
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            // Each layout pairs its own background resource with the control Size set below. The
            // pixel positions in that method are laid out against this image.
            this.BackgroundImage = global::CheckAiClientV3.Properties.Resources.ReaderOnlyViewDefault;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            // All fourteen controls are added here: eight history labels, the button, three main
            // labels, the clock and the banner. The timer is held by components instead.
            this.Controls.Add(this.lbListName4);
            this.Controls.Add(this.lbListName3);
            this.Controls.Add(this.lbListName2);
            this.Controls.Add(this.lbListName1);
            this.Controls.Add(this.lbListTime4);
            this.Controls.Add(this.lbListTime3);
            this.Controls.Add(this.lbListTime2);
            this.Controls.Add(this.lbListTime1);
            this.Controls.Add(this.btnOpenWeb);
            this.Controls.Add(this.lbTime);
            this.Controls.Add(this.lbStatus);
            this.Controls.Add(this.lbName);
            this.Controls.Add(this.lbNow);
            this.Controls.Add(this.lbAcademy);
            this.Name = "ReaderView";
            // 500 x 800 is the portrait size used when the option is neither "1" nor "2".
            this.Size = new System.Drawing.Size(500, 800);
            // Load is subscribed inside each SetView method rather than in the constructor. There
            // is a single subscription because the constructor runs exactly one SetView method.
            this.Load += new System.EventHandler(this.ReaderView_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Builds the 350 x 550 compact layout. Coordinates, fonts and background match the
        /// InitializeComponent layout, and name, status and time all use an 18 pt font.
        /// </summary>
        private void SetViewSmall()
        {
            // The new container owns the timer created below, for the same disposal reason as in
            // the default layout.
            this.components = new System.ComponentModel.Container();

            // 이전 결과 보여주기
            this.lbName = new System.Windows.Forms.Label();
            this.lbStatus = new System.Windows.Forms.Label();
            this.lbTime = new System.Windows.Forms.Label();
            this.btnOpenWeb = new System.Windows.Forms.Button();
            this.lbListTime1 = new System.Windows.Forms.Label();
            this.lbListTime2 = new System.Windows.Forms.Label();
            this.lbListTime3 = new System.Windows.Forms.Label();
            this.lbListTime4 = new System.Windows.Forms.Label();
            this.lbListName1 = new System.Windows.Forms.Label();
            this.lbListName2 = new System.Windows.Forms.Label();
            this.lbListName3 = new System.Windows.Forms.Label();
            this.lbListName4 = new System.Windows.Forms.Label();

            // 현재 시간 표시
            this.lbNow = new System.Windows.Forms.Label();
            this.tmNow = new System.Windows.Forms.Timer(this.components);

            // 학원이름 출력
            this.lbAcademy = new System.Windows.Forms.Label();

            this.SuspendLayout();

            this.lbAcademy.BackColor = System.Drawing.Color.FromArgb(251, 130, 86);
            // At this width the banner runs from x 55 to 240, and the clock starts just after it
            // at x 246.
            this.lbAcademy.Location = new System.Drawing.Point(55, 5);
            this.lbAcademy.Name = "lbAcademy";
            this.lbAcademy.Size = new System.Drawing.Size(185, 38);
            this.lbAcademy.TabIndex = 0;
            this.lbAcademy.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            this.lbNow.AutoSize = true;
            this.lbNow.BackColor = System.Drawing.Color.Transparent;
            this.lbNow.Font = new System.Drawing.Font("굴림", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            // The clock's right edge (246 + 90 = 336) matches the right edges of lbName (13 +
            // 323), lbStatus (15 + 321) and the name column (223 + 113). That leaves a 14 px
            // margin to the 350 px edge.
            this.lbNow.Location = new System.Drawing.Point(246, 22);
            this.lbNow.Name = "lbNow";
            this.lbNow.Size = new System.Drawing.Size(90, 21);
            this.lbNow.TabIndex = 1;
            this.lbNow.Text = "00:00:00";

            this.tmNow.Interval = 1000;
            this.tmNow.Tick += new System.EventHandler(this.tmNow_Tick);


            this.lbName.BackColor = System.Drawing.Color.White;
            this.lbName.Font = new System.Drawing.Font("굴림", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.lbName.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
            // The main labels sit at y 91, 164 and 237, with 73 px between the tops, and each is
            // 32 to 34 px high.
            this.lbName.Location = new System.Drawing.Point(13, 91);
            this.lbName.Name = "lbName";
            this.lbName.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.lbName.Size = new System.Drawing.Size(323, 34);
            this.lbName.TabIndex = 2;
            this.lbName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            this.lbStatus.BackColor = System.Drawing.Color.White;
            this.lbStatus.Font = new System.Drawing.Font("굴림", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.lbStatus.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
            this.lbStatus.Location = new System.Drawing.Point(15, 164);
            this.lbStatus.Name = "lbStatus";
            this.lbStatus.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.lbStatus.Size = new System.Drawing.Size(321, 34);
            this.lbStatus.TabIndex = 3;
            this.lbStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            this.lbTime.Font = new System.Drawing.Font("굴림", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.lbTime.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
            this.lbTime.Location = new System.Drawing.Point(13, 237);
            this.lbTime.Name = "lbTime";
            this.lbTime.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.lbTime.Size = new System.Drawing.Size(323, 32);
            this.lbTime.TabIndex = 4;
            this.lbTime.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            this.btnOpenWeb.BackColor = System.Drawing.Color.Transparent;
            this.btnOpenWeb.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(185, 153, 128);
            this.btnOpenWeb.FlatAppearance.BorderSize = 0;
            this.btnOpenWeb.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(255, 224, 192);
            this.btnOpenWeb.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnOpenWeb.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            // The clickable area spans x 95 to 280 and y 506 to 534.
            this.btnOpenWeb.Location = new System.Drawing.Point(95, 506);
            this.btnOpenWeb.Name = "btnOpenWeb";
            this.btnOpenWeb.Size = new System.Drawing.Size(185, 28);
            this.btnOpenWeb.TabIndex = 13;
            this.btnOpenWeb.TabStop = false;
            this.btnOpenWeb.UseVisualStyleBackColor = false;
            this.btnOpenWeb.Click += new System.EventHandler(this.btnOpenWeb_Click);

            // lbListTime1
            this.lbListTime1.BackColor = System.Drawing.Color.White;
            this.lbListTime1.Font = new System.Drawing.Font("굴림", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            // Rows sit at y 347, 380, 415 and 449, each 25 px high. The time column spans x 16 to
            // 132 and the name column x 223 to 336.
            this.lbListTime1.Location = new System.Drawing.Point(16, 347);
            this.lbListTime1.Name = "lbListTime1";
            this.lbListTime1.Size = new System.Drawing.Size(116, 25);
            this.lbListTime1.TabIndex = 5;
            this.lbListTime1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            // lbListTime2
            this.lbListTime2.BackColor = System.Drawing.Color.White;
            this.lbListTime2.Font = new System.Drawing.Font("굴림", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.lbListTime2.Location = new System.Drawing.Point(16, 380);
            this.lbListTime2.Name = "lbListTime2";
            this.lbListTime2.Size = new System.Drawing.Size(116, 25);
            this.lbListTime2.TabIndex = 7;
            this.lbListTime2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            // lbListTime3
            this.lbListTime3.BackColor = System.Drawing.Color.White;
            this.lbListTime3.Font = new System.Drawing.Font("굴림", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.lbListTime3.Location = new System.Drawing.Point(16, 415);
            this.lbListTime3.Name = "lbListTime3";
            this.lbListTime3.Size = new System.Drawing.Size(116, 25);
            this.lbListTime3.TabIndex = 9;
            this.lbListTime3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            // lbListTime4
            this.lbListTime4.BackColor = System.Drawing.Color.White;
            this.lbListTime4.Font = new System.Drawing.Font("굴림", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.lbListTime4.Location = new System.Drawing.Point(16, 449);
            this.lbListTime4.Name = "lbListTime4";
            this.lbListTime4.Size = new System.Drawing.Size(116, 25);
            this.lbListTime4.TabIndex = 11;
            this.lbListTime4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            // lbListName1
            this.lbListName1.BackColor = System.Drawing.Color.White;
            this.lbListName1.Font = new System.Drawing.Font("굴림", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.lbListName1.Location = new System.Drawing.Point(223, 347);
            this.lbListName1.Name = "lbListName1";
            this.lbListName1.Size = new System.Drawing.Size(113, 25);
            this.lbListName1.TabIndex = 6;
            this.lbListName1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            // lbListName2
            this.lbListName2.BackColor = System.Drawing.Color.White;
            this.lbListName2.Font = new System.Drawing.Font("굴림", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.lbListName2.Location = new System.Drawing.Point(223, 380);
            this.lbListName2.Name = "lbListName2";
            this.lbListName2.Size = new System.Drawing.Size(113, 25);
            this.lbListName2.TabIndex = 8;
            this.lbListName2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            // lbListName3
            this.lbListName3.BackColor = System.Drawing.Color.White;
            this.lbListName3.Font = new System.Drawing.Font("굴림", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.lbListName3.Location = new System.Drawing.Point(223, 415);
            this.lbListName3.Name = "lbListName3";
            this.lbListName3.Size = new System.Drawing.Size(113, 25);
            this.lbListName3.TabIndex = 10;
            this.lbListName3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            // lbListName4
            this.lbListName4.BackColor = System.Drawing.Color.White;
            this.lbListName4.Font = new System.Drawing.Font("굴림", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.lbListName4.Location = new System.Drawing.Point(223, 449);
            this.lbListName4.Name = "lbListName4";
            this.lbListName4.Size = new System.Drawing.Size(113, 25);
            this.lbListName4.TabIndex = 12;
            this.lbListName4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            // ReaderView
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImage = global::CheckAiClientV3.Properties.Resources.ReaderOnlyViewSmall;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.Controls.Add(this.lbListName4);
            this.Controls.Add(this.lbListName3);
            this.Controls.Add(this.lbListName2);
            this.Controls.Add(this.lbListName1);
            this.Controls.Add(this.lbListTime4);
            this.Controls.Add(this.lbListTime3);
            this.Controls.Add(this.lbListTime2);
            this.Controls.Add(this.lbListTime1);
            this.Controls.Add(this.btnOpenWeb);
            this.Controls.Add(this.lbTime);
            this.Controls.Add(this.lbStatus);
            this.Controls.Add(this.lbName);
            this.Controls.Add(this.lbNow);
            this.Controls.Add(this.lbAcademy);
            this.Name = "ReaderView";
            // 350 x 550 is the same control size as the InitializeComponent layout.
            this.Size = new System.Drawing.Size(350, 550);
            this.Load += new System.EventHandler(this.ReaderView_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }


        /// <summary>
        /// Builds the 759 x 394 landscape layout. Name, status and time form a left column, the
        /// four history rows form a block on the right, and the button sits under that block.
        /// </summary>
        private void SetViewWide()
        {
            // As in the other layouts, the container is created before the timer so the timer can
            // register with it.
            this.components = new System.ComponentModel.Container();

            // 이전 결과 보여주기
            this.lbName = new System.Windows.Forms.Label();
            this.lbStatus = new System.Windows.Forms.Label();
            this.lbTime = new System.Windows.Forms.Label();
            this.btnOpenWeb = new System.Windows.Forms.Button();
            this.lbListTime1 = new System.Windows.Forms.Label();
            this.lbListTime2 = new System.Windows.Forms.Label();
            this.lbListTime3 = new System.Windows.Forms.Label();
            this.lbListTime4 = new System.Windows.Forms.Label();
            this.lbListName1 = new System.Windows.Forms.Label();
            this.lbListName2 = new System.Windows.Forms.Label();
            this.lbListName3 = new System.Windows.Forms.Label();
            this.lbListName4 = new System.Windows.Forms.Label();

            // 현재 시간 표시
            this.lbNow = new System.Windows.Forms.Label();
            this.tmNow = new System.Windows.Forms.Timer(this.components);

            // 학원이름 출력
            this.lbAcademy = new System.Windows.Forms.Label();

            this.SuspendLayout();

            this.lbAcademy.BackColor = System.Drawing.Color.FromArgb(251, 130, 86);
            // The banner runs from x 54 to 357. The clock starts at x 654 and ends at 744, the
            // same right edge as the name column (609 + 135).
            this.lbAcademy.Location = new System.Drawing.Point(54, 11);
            this.lbAcademy.Name = "lbAcademy";
            this.lbAcademy.Size = new System.Drawing.Size(303, 38);
            this.lbAcademy.TabIndex = 0;
            this.lbAcademy.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            this.lbNow.AutoSize = true;
            this.lbNow.BackColor = System.Drawing.Color.Transparent; 
            this.lbNow.Font = new System.Drawing.Font("굴림", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.lbNow.Location = new System.Drawing.Point(654, 24);
            this.lbNow.Name = "lbNow";
            this.lbNow.Size = new System.Drawing.Size(90, 21);
            this.lbNow.TabIndex = 1;
            this.lbNow.Text = "00:00:00";

            this.tmNow.Interval = 1000;
            this.tmNow.Tick += new System.EventHandler(this.tmNow_Tick);


            this.lbName.BackColor = System.Drawing.Color.White;
            this.lbName.Font = new System.Drawing.Font("굴림", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.lbName.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
            // Left-column labels span x 20 to 382, with tops at y 114, 221 and 328, 107 px apart.
            this.lbName.Location = new System.Drawing.Point(20, 114);
            this.lbName.Name = "lbName";
            this.lbName.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.lbName.Size = new System.Drawing.Size(362, 57);
            this.lbName.TabIndex = 2;
            this.lbName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            this.lbStatus.BackColor = System.Drawing.Color.White;
            this.lbStatus.Font = new System.Drawing.Font("굴림", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.lbStatus.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
            this.lbStatus.Location = new System.Drawing.Point(20, 221);
            this.lbStatus.Name = "lbStatus";
            this.lbStatus.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.lbStatus.Size = new System.Drawing.Size(362, 58);
            this.lbStatus.TabIndex = 3;
            this.lbStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            this.lbTime.Font = new System.Drawing.Font("굴림", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.lbTime.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
            this.lbTime.Location = new System.Drawing.Point(20, 328);
            this.lbTime.Name = "lbTime";
            this.lbTime.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.lbTime.Size = new System.Drawing.Size(362, 58);
            this.lbTime.TabIndex = 4;
            this.lbTime.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            this.btnOpenWeb.BackColor = System.Drawing.Color.Transparent;
            this.btnOpenWeb.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(185, 153, 128);
            this.btnOpenWeb.FlatAppearance.BorderSize = 0;
            this.btnOpenWeb.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(255, 224, 192);
            this.btnOpenWeb.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnOpenWeb.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            // The clickable area spans x 445 to 677 and y 341 to 373, below the last history row,
            // which ends at y 319 (289 + 30).
            this.btnOpenWeb.Location = new System.Drawing.Point(445, 341);
            this.btnOpenWeb.Name = "btnOpenWeb";
            this.btnOpenWeb.Size = new System.Drawing.Size(232, 32);
            this.btnOpenWeb.TabIndex = 13;
            this.btnOpenWeb.TabStop = false;
            this.btnOpenWeb.UseVisualStyleBackColor = false;
            this.btnOpenWeb.Click += new System.EventHandler(this.btnOpenWeb_Click);

            // lbListTime1
            this.lbListTime1.BackColor = System.Drawing.Color.White;
            this.lbListTime1.Font = new System.Drawing.Font("굴림", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            // The history block starts at x 399, 17 px right of the left column's edge at 382.
            // Rows sit at y 166, 205, 248 and 289, each 30 px high.
            this.lbListTime1.Location = new System.Drawing.Point(399, 166);
            this.lbListTime1.Name = "lbListTime1";
            this.lbListTime1.Size = new System.Drawing.Size(131, 30);
            this.lbListTime1.TabIndex = 5;
            this.lbListTime1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            // lbListTime2
            this.lbListTime2.BackColor = System.Drawing.Color.White;
            this.lbListTime2.Font = new System.Drawing.Font("굴림", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.lbListTime2.Location = new System.Drawing.Point(399, 205);
            this.lbListTime2.Name = "lbListTime2";
            this.lbListTime2.Size = new System.Drawing.Size(131, 30);
            this.lbListTime2.TabIndex = 7;
            this.lbListTime2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            // lbListTime3
            this.lbListTime3.BackColor = System.Drawing.Color.White;
            this.lbListTime3.Font = new System.Drawing.Font("굴림", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.lbListTime3.Location = new System.Drawing.Point(399, 248);
            this.lbListTime3.Name = "lbListTime3";
            this.lbListTime3.Size = new System.Drawing.Size(131, 30);
            this.lbListTime3.TabIndex = 9;
            this.lbListTime3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            // lbListTime4
            this.lbListTime4.BackColor = System.Drawing.Color.White;
            this.lbListTime4.Font = new System.Drawing.Font("굴림", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.lbListTime4.Location = new System.Drawing.Point(399, 289);
            this.lbListTime4.Name = "lbListTime4";
            this.lbListTime4.Size = new System.Drawing.Size(131, 30);
            this.lbListTime4.TabIndex = 11;
            this.lbListTime4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            // lbListName1
            this.lbListName1.BackColor = System.Drawing.Color.White;
            this.lbListName1.Font = new System.Drawing.Font("굴림", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            // The name column spans x 609 to 744, leaving a 79 px gap after the time column, which
            // ends at 530 (399 + 131).
            this.lbListName1.Location = new System.Drawing.Point(609, 166);
            this.lbListName1.Name = "lbListName1";
            this.lbListName1.Size = new System.Drawing.Size(135, 30);
            this.lbListName1.TabIndex = 6;
            this.lbListName1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            // lbListName2
            this.lbListName2.BackColor = System.Drawing.Color.White;
            this.lbListName2.Font = new System.Drawing.Font("굴림", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.lbListName2.Location = new System.Drawing.Point(609, 205);
            this.lbListName2.Name = "lbListName2";
            this.lbListName2.Size = new System.Drawing.Size(135, 30);
            this.lbListName2.TabIndex = 8;
            this.lbListName2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            // lbListName3
            this.lbListName3.BackColor = System.Drawing.Color.White;
            this.lbListName3.Font = new System.Drawing.Font("굴림", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.lbListName3.Location = new System.Drawing.Point(609, 248);
            this.lbListName3.Name = "lbListName3";
            this.lbListName3.Size = new System.Drawing.Size(135, 30);
            this.lbListName3.TabIndex = 10;
            this.lbListName3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            // lbListName4
            this.lbListName4.BackColor = System.Drawing.Color.White;
            this.lbListName4.Font = new System.Drawing.Font("굴림", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.lbListName4.Location = new System.Drawing.Point(609, 289);
            this.lbListName4.Name = "lbListName4";
            this.lbListName4.Size = new System.Drawing.Size(135, 30);
            this.lbListName4.TabIndex = 12;
            this.lbListName4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            // ReaderView
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImage = global::CheckAiClientV3.Properties.Resources.ReaderOnlyViewWide;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.Controls.Add(this.lbListName4);
            this.Controls.Add(this.lbListName3);
            this.Controls.Add(this.lbListName2);
            this.Controls.Add(this.lbListName1);
            this.Controls.Add(this.lbListTime4);
            this.Controls.Add(this.lbListTime3);
            this.Controls.Add(this.lbListTime2);
            this.Controls.Add(this.lbListTime1);
            this.Controls.Add(this.btnOpenWeb);
            this.Controls.Add(this.lbTime);
            this.Controls.Add(this.lbStatus);
            this.Controls.Add(this.lbName);
            this.Controls.Add(this.lbNow);
            this.Controls.Add(this.lbAcademy);
            this.Name = "ReaderView";
            // The landscape control is 759 x 394. The lowest content, lbTime, ends at y 386 (328 +
            // 58).
            this.Size = new System.Drawing.Size(759, 394);
            this.Load += new System.EventHandler(this.ReaderView_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }




        /// <summary>
        /// Runs when the control is first loaded. Calling the tick handler directly replaces the
        /// 00:00:00 placeholder at once; otherwise it would stay on screen until the first tick one
        /// second later.
        /// </summary>
        private void ReaderView_Load(object sender, EventArgs e)
        {
            tmNow_Tick(this, EventArgs.Empty);
            
            // The interval is set again just before Start. A WinForms Timer raises Tick on the
            // thread that owns the control, so tmNow_Tick can write to lbNow without marshaling.
            tmNow.Interval = 1000;
            tmNow.Start();
        }

        /// <summary>
        /// Returns the text from the last occurrence of midStr to the end of the trimmed input,
        /// capped at size characters and trimmed again. If midStr is absent, it returns the first
        /// size characters instead. Example: "abc 12:34:56" with " " and 12 has its last space at
        /// index 3 and 12 - 3 = 9 characters from there, so size drops to 9. Substring(3, 9) gives
        /// " 12:34:56", and the final Trim yields "12:34:56".
        /// </summary>
        private string getRightStr(string str, string midStr, int size)
        {
            // Null and empty input are returned unchanged, without trimming. A blank field
            // therefore becomes blank label text rather than an exception.
            if (string.IsNullOrEmpty(str))
            {
                return str;
            }
            // Trimming first means a trailing separator cannot be the last match, so when midStr
            // is a space the search finds the gap before the final token.
            str = str.Trim();
            int nPos = str.LastIndexOf(midStr);
            if (nPos < 0)
            {
                // Fallback when the separator is absent: keep at most size characters from the
                // start. Math.Min keeps Substring in range for short input; for example, "12:34"
                // with size 12 returns all 5 characters.
                return str.Substring(0, Math.Min(size, str.Length)).Trim();
            }

            // nSize counts the separator itself plus everything after it. When midStr is
            // whitespace, the final Trim removes the separator, so at most size - 1 characters of
            // the token remain.
            int nSize = str.Length - nPos;
            if (nSize < size)
            {
                // Clamping keeps Substring(nPos, size) inside the string. Without it, a tail
                // shorter than size would throw ArgumentOutOfRangeException.
                size = nSize;
            }

            return str.Substring(nPos, size).Trim();
        }

        /// <summary>
        /// Parses one pipe-delimited result and shows it, moving the name and time already on
        /// screen into the history. It reads field 0 (name), 2 (time), 5 (server time, used only in
        /// one message) and 15 (status code). It sets control text directly, so it has to be called
        /// on the thread that created this control.
        /// </summary>
        public void AddResult(string result)
        {
            // Split(char) keeps empty entries, so "a||b" gives three fields. Field positions
            // therefore stay fixed even when some fields are blank.
            string[] strList = result.Split('|');
            if (strList.Length < 16)
            {
                // Input with fewer than 16 fields is dropped silently before the history moves, so
                // the screen stays exactly as it was.
                return;
            }

            // 최대 4개, 이전 결과 보여주기
            for (int i = LIST_COUNT - 1; i > 0; i--)
            {
                // The loop runs from the bottom row upward (i = 3, 2, 1), so each row's text is
                // read before it is overwritten, and the oldest row's text is discarded. A
                // top-down loop would copy row 0 into every row.
                m_lbNameList[i].Text = m_lbNameList[i - 1].Text;
                m_lbTimeList[i].Text = m_lbTimeList[i - 1].Text;
            }
            // The entry currently in the large labels becomes history row 0. On the first call
            // those labels are still empty, so row 0 gets blank text; a placeholder name from an
            // earlier call is copied as it is.
            m_lbNameList[0].Text = lbName.Text;
            m_lbTimeList[0].Text = lbTime.Text; 
            
            // Only the last space-separated token of field 2 is kept, at most 11 characters after
            // the space, so a date followed by a time reduces to the time part.
            string time = getRightStr(strList[2], " ", 12);
            string dueTimeM = getRightStr(strList[4], " ", 12);
            // Field 5 gets the same reduction and appears only in the err_doublecheck message.
            string serverTime = getRightStr(strList[5], " ", 12);

            // Each status code maps to a fixed Korean message. suc_1, suc_2 and suc_3 give
            // arrival, departure and late labels, and the err_ codes give error explanations.
            string msg = "";
            switch (strList[15])
            {
                case "suc_1":
                    msg = "등교";
                    break;

                case "suc_2":
                    msg = "하교";
                    break;

                case "suc_3":
                    msg = "지각";
                    break;

                case "err_notregcrd":
                    msg = "등록된 카드 아님.";
                    break;

                case "err_notused":
                    msg = "등록 후 미발급된 카드.";
                    break;

                case "err_noclassfound":
                    msg = "오늘 수업일 아님.";
                    break;

                case "err_notchecktime":
                    msg = "체크 가능한 시간 아님.";
                    break;

                case "err_alreadyend":
                    msg = "이미 하원 처리됨";
                    break;

                case "err_doublecheck":
                    // This is the only message that embeds data: the server time token from field
                    // 5 follows a newline as the time after which departure is allowed, for
                    // example "12:34:56".
                    msg = "이미 등원함" + "\n"
                        + serverTime + " 이후  하원가능";
                    break;

                case "err_statenots":
                    msg = "현원생이 아닙니다.";
                    break;

                case "err_notcheckendtime":
                    msg = "하원가능시간 아님." + "\n"
                        + "(제한시간 초과)";
                    break;

                default:
                    // Any unrecognized code, including an empty field 15, is shown inside the
                    // parentheses, so the raw code is still visible on screen.
                    msg = "예외상황(" + strList[15] + ")";
                    break;
            }

            // The new values are written only after the history shift above has read the old
            // lbName and lbTime text. Writing them first would push the new entry into the history
            // as well.
            lbTime.Text = time;
            lbName.Text = strList[0];
            // An empty name field falls back to a placeholder. That placeholder then moves into
            // the history on the next call like any other name.
            if (lbName.Text.Length == 0)
            {
                lbName.Text = "이름 없음";
            }
            lbStatus.Text = msg;
        }

        /// <summary>
        /// Opens the configured result URL through Util.OpenURL. _settings is read without a check,
        /// so the Settings property must be assigned before the button is clicked, or this throws
        /// NullReferenceException.
        /// </summary>
        private void btnOpenWeb_Click(object sender, EventArgs e)
        {
            Util.OpenURL(_settings.ResultURL);
        }

        /// <summary>
        /// Formats local time with HH (24-hour), so 1:05:09 PM shows as 13:05:09. It is called both
        /// by the timer and directly from ReaderView_Load.
        /// </summary>
        private void tmNow_Tick(object sender, EventArgs e)
        {
            lbNow.Text = DateTime.Now.ToString("HH:mm:ss");
        }

        private string CardNumber
        {
            get { return _strCardNumber; }
            set { _strCardNumber = value; }
        }
    }
}
