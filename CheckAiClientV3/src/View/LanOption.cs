/*
 * Searches the LAN through the SDK's internal UDP handle and lists each terminal found.
 * BS_SearchDeviceInLAN fills the three arrays side by side. Rows are added in that same order, so
 * a row's index is also the index into each array. Select stores that row's values, which
 * FingerPrintView_Load reads on its next start, and connects the given view at once if there is
 * one.
 */
using System;
using System.Net;
using System.Windows.Forms;
using bs.biostation.sdk;
using CheckAiClientV3.Finger;

namespace CheckAiClientV3.View
{
    /// <summary>
    /// The LAN settings of the fingerprint terminals: searches the LAN, lists the terminals found (ID, type,
    /// address), stores the chosen one in the settings and hands it to the running fingerprint view, if any.
    /// </summary>
    public class LanOption : UserControl
    {
        /// <summary>
        /// Sizes the arrays the SDK fills. The listing loop also stops at this count if the SDK
        /// reports more.
        /// </summary>
        private const int MAX_DEVICE = 64;

        private frmMain mainForm;
        private FingerPrintView fingerPrintView;
        private uint[] deviceID = new uint[MAX_DEVICE];
        private int[] deviceType = new int[MAX_DEVICE];
        private uint[] deviceAddr = new uint[MAX_DEVICE];
        private ListView lvDevices;
        private Button btnSearch;
        private Button btnSelect;

        public LanOption(frmMain main, FingerPrintView fpv)
        {
            mainForm = main;
            fingerPrintView = fpv;
            InitializeComponent();
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            int handle = 0;
            int numOfDevice = 0;
            lvDevices.Items.Clear();
            BSSDK.BS_InitSDK();
            // Any nonzero return shows the not-found message. Because || short-circuits, the
            // search is skipped when the socket fails to open.
            if (BSSDK.BS_OpenInternalUDP(ref handle) != 0 || BSSDK.BS_SearchDeviceInLAN(handle, ref numOfDevice, deviceID, deviceType, deviceAddr) != 0)
            {
                MessageBox.Show("단말기를 찾지 못했습니다.", "슈프리마 랜 설정");
                return;
            }
            // A count of 0 leaves the list empty and shows no message.
            for (int i = 0; i < numOfDevice && i < MAX_DEVICE; i++)
            {
                // IPAddress takes the first octet from the lowest byte, e.g. 0x0100A8C0 shows as
                // 192.168.0.1.
                lvDevices.Items.Add(new ListViewItem(new string[] { deviceID[i].ToString(), deviceType[i].ToString(), new IPAddress(deviceAddr[i]).ToString() }));
            }
        }

        private void btnSelect_Click(object sender, EventArgs e)
        {
            if (lvDevices.SelectedIndices.Count == 0)
            {
                return;
            }
            // MultiSelect is off, so there is at most one selected index.
            int i = lvDevices.SelectedIndices[0];
            Util.setValue("LanDeviceID", deviceID[i].ToString());
            Util.setValue("LanDeviceType", deviceType[i].ToString());
            Util.setValue("LanDeviceAddr", deviceAddr[i].ToString());
            if (fingerPrintView != null)
            {
                fingerPrintView.ConnectLan(deviceID[i], deviceType[i], deviceAddr[i]);
            }
            // Runs whether or not the connection succeeds. The values above are already saved
            // either way.
            mainForm.lanOptionForm.Close();
        }

        private void InitializeComponent()
        {
            this.lvDevices = new System.Windows.Forms.ListView();
            this.btnSearch = new System.Windows.Forms.Button();
            this.btnSelect = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lvDevices
            // 
            this.lvDevices.Columns.Add("ID", 100);
            this.lvDevices.Columns.Add("종류", 60);
            this.lvDevices.Columns.Add("주소", 120);
            this.lvDevices.FullRowSelect = true;
            this.lvDevices.Location = new System.Drawing.Point(12, 12);
            this.lvDevices.MultiSelect = false;
            this.lvDevices.Name = "lvDevices";
            this.lvDevices.Size = new System.Drawing.Size(300, 150);
            this.lvDevices.View = System.Windows.Forms.View.Details;
            // 
            // btnSearch
            // 
            this.btnSearch.Location = new System.Drawing.Point(156, 170);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(75, 23);
            this.btnSearch.Text = "검색";
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // btnSelect
            // 
            this.btnSelect.Location = new System.Drawing.Point(237, 170);
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Size = new System.Drawing.Size(75, 23);
            this.btnSelect.Text = "선택";
            this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // LanOption
            // 
            this.Controls.Add(this.lvDevices);
            this.Controls.Add(this.btnSearch);
            this.Controls.Add(this.btnSelect);
            this.Name = "LanOption";
            // frmMain gives its dialog form this size, frame included: room for the frame below and to the right
            this.Size = new System.Drawing.Size(340, 245);
            this.ResumeLayout(false);
        }
    }
}
