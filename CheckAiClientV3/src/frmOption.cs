/*
 * The constructor loads the settings file through ConfigurationSettings and copies its fields,
 * AiCode and OnlyReaderViewOption into the controls. OK copies the controls back into that same
 * object, rewrites the whole XML file, stores the trimmed code and layout index, and sets
 * DialogResult. Cancel only closes and saves nothing. The caller should read Settings only after
 * an OK result.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using CheckAiSettings;

namespace CheckAiClientV3
{
    /// <summary>
    /// The options dialog: edits the academy code, the reader-only view's layout and the settings file named by
    /// SettingFilePath (server addresses, serial line, ports in use), and saves them on OK. Settings then holds
    /// what was saved, for the view to take.
    /// </summary>
    public class frmOption : Form
    {
        /// <summary>
        /// Each entry's position, 0 to 2, is the value stored as OnlyReaderViewOption. Its text
        /// names that layout's background size.
        /// </summary>
        private static readonly string[] LayoutNames = { "0 기본 (500x800)", "1 작게 (350x550)", "2 넓게 (759x394)" };

        /// <summary>
        /// Read once, when the dialog is created. Loading and saving on OK both use this same path.
        /// </summary>
        private string settingFilePath = Util.getValue("SettingFilePath");
        private CheckAiSettingsXSD _Settings;
        private TableLayoutPanel table;
        private TextBox tbAiCode;
        private ComboBox cbViewOption;
        private TextBox tbProcessURL;
        private TextBox tbProcessURL2;
        private TextBox tbResultURL;
        private TextBox tbBitSec;
        private TextBox tbDataBit;
        private ComboBox cbParity;
        private ComboBox cbStopBit;
        private CheckBox[] cbUsePort = new CheckBox[8];
        private Button btnOK;
        private Button btnCancel;

        public frmOption(frmMain main)
        {
            Owner = main;
            InitializeComponent();

            _Settings = new ConfigurationSettings(settingFilePath).CheckAiSettings;
            tbAiCode.Text = Util.getValue("AiCode");
            int option;
            // A missing or non-numeric value leaves option at 0, since TryParse sets its out value
            // to 0 when it fails.
            int.TryParse(Util.getValue("OnlyReaderViewOption"), out option);
            // Out-of-range values such as 5 or -1 fall back to 0, so setting SelectedIndex cannot
            // throw.
            cbViewOption.SelectedIndex = option >= 0 && option < LayoutNames.Length ? option : 0;
            tbProcessURL.Text = _Settings.ProcessURL;
            tbProcessURL2.Text = _Settings.ProcessURL2;
            tbResultURL.Text = _Settings.ResultURL;
            tbBitSec.Text = _Settings.BitSec;
            tbDataBit.Text = _Settings.DataBit;
            // These combos are not drop-down lists, so a stored value missing from the items still
            // appears as typed text and is saved back as is.
            cbParity.Text = _Settings.Parity;
            cbStopBit.Text = _Settings.StopBit;
            // Index 0 to 7 is COM1 to COM8, the same order Use(i) writes back on OK.
            UseYN[] use = { _Settings.UsePort1, _Settings.UsePort2, _Settings.UsePort3, _Settings.UsePort4, _Settings.UsePort5, _Settings.UsePort6, _Settings.UsePort7, _Settings.UsePort8 };
            for (int i = 0; i < 8; i++)
            {
                cbUsePort[i].Checked = use[i] == UseYN.Use;
            }
        }

        /// <summary>The settings as saved by OK.</summary>
        public CheckAiSettingsXSD Settings
        {
            get { return _Settings; }
        }

        /// <summary>
        /// Fields this dialog doesn't show keep their loaded values, because the same object is
        /// serialized back.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            _Settings.ProcessURL = tbProcessURL.Text;
            _Settings.ProcessURL2 = tbProcessURL2.Text;
            _Settings.ResultURL = tbResultURL.Text;
            _Settings.BitSec = tbBitSec.Text;
            _Settings.DataBit = tbDataBit.Text;
            _Settings.Parity = cbParity.Text;
            _Settings.StopBit = cbStopBit.Text;
            _Settings.UsePort1 = Use(0);
            _Settings.UsePort2 = Use(1);
            _Settings.UsePort3 = Use(2);
            _Settings.UsePort4 = Use(3);
            _Settings.UsePort5 = Use(4);
            _Settings.UsePort6 = Use(5);
            _Settings.UsePort7 = Use(6);
            _Settings.UsePort8 = Use(7);
            // FileMode.Create truncates an existing file. If serializing throws, the rest of the
            // handler is skipped and DialogResult stays unset.
            using (var stream = new FileStream(settingFilePath, FileMode.Create))
            {
                new XmlSerializer(typeof(CheckAiSettingsXSD)).Serialize(stream, _Settings);
            }
            Util.setValue("AiCode", tbAiCode.Text.Trim());
            Util.setValue("OnlyReaderViewOption", cbViewOption.SelectedIndex.ToString());
            // On a form shown with ShowDialog, setting this closes it.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// port is the checkbox index, so 0 is COM1.
        /// </summary>
        private UseYN Use(int port)
        {
            return cbUsePort[port].Checked ? UseYN.Use : UseYN.No;
        }

        /// <summary>
        /// The table has two columns, so each call adds a label and then its control, filling one
        /// row in call order.
        /// </summary>
        private void AddRow(string label, Control control)
        {
            control.Dock = DockStyle.Fill;
            table.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left });
            table.Controls.Add(control);
        }

        /// <summary>
        /// Rows appear in AddRow order. The empty label placed before the button panel keeps the
        /// buttons in the second column.
        /// </summary>
        private void InitializeComponent()
        {
            this.table = new System.Windows.Forms.TableLayoutPanel();
            this.tbAiCode = new System.Windows.Forms.TextBox { Name = "tbAiCode" };
            this.cbViewOption = new System.Windows.Forms.ComboBox { Name = "cbViewOption", DropDownStyle = ComboBoxStyle.DropDownList };
            this.tbProcessURL = new System.Windows.Forms.TextBox { Name = "tbProcessURL" };
            this.tbProcessURL2 = new System.Windows.Forms.TextBox { Name = "tbProcessURL2" };
            this.tbResultURL = new System.Windows.Forms.TextBox { Name = "tbResultURL" };
            this.tbBitSec = new System.Windows.Forms.TextBox { Name = "tbBitSec" };
            this.tbDataBit = new System.Windows.Forms.TextBox { Name = "tbDataBit" };
            this.cbParity = new System.Windows.Forms.ComboBox { Name = "cbParity" };
            this.cbStopBit = new System.Windows.Forms.ComboBox { Name = "cbStopBit" };
            this.btnOK = new System.Windows.Forms.Button { Name = "btnOK", Text = "확인" };
            this.btnCancel = new System.Windows.Forms.Button { Name = "btnCancel", Text = "취소", DialogResult = DialogResult.Cancel };
            this.SuspendLayout();
            this.cbViewOption.Items.AddRange(LayoutNames);
            this.cbParity.Items.AddRange(new object[] { "None", "Odd", "Even", "Mark", "Space" });
            this.cbStopBit.Items.AddRange(new object[] { "1", "1.5", "2" });
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // table
            // 
            this.table.ColumnCount = 2;
            this.table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 140));
            this.table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            this.table.Dock = System.Windows.Forms.DockStyle.Fill;
            this.table.Padding = new System.Windows.Forms.Padding(8);
            AddRow("학원 코드", tbAiCode);
            AddRow("리더기 화면", cbViewOption);
            AddRow("출결 주소", tbProcessURL);
            AddRow("출결 주소 2", tbProcessURL2);
            AddRow("결과 페이지", tbResultURL);
            AddRow("통신 속도", tbBitSec);
            AddRow("데이터 비트", tbDataBit);
            AddRow("패리티", cbParity);
            AddRow("정지 비트", cbStopBit);
            for (int i = 0; i < 8; i++)
            {
                this.cbUsePort[i] = new System.Windows.Forms.CheckBox { Name = "cbUsePort" + (i + 1), Text = "사용" };
                AddRow("COM" + (i + 1), cbUsePort[i]);
            }
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Height = 32 };
            buttons.Controls.Add(btnCancel);
            buttons.Controls.Add(btnOK);
            this.table.Controls.Add(new Label());
            this.table.Controls.Add(buttons);
            // 
            // frmOption
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(460, 560);
            this.Controls.Add(this.table);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmOption";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "환경설정";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
