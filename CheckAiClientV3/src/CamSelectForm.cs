/*
 * Lets the user pick a video input device for a camera window and reports the outcome through that
 * window's callback_SetCamWindow. The list is filled from the FilterInfoCollection in its own
 * order, so a list index is also an index into videoDevices. SelectCamera stores the device name
 * in the window, calls back with 1 and the index, then closes. Closing without a selection calls
 * back with 0 and -1.
 */
using System;
using System.Windows.Forms;
using AForge.Video.DirectShow;

namespace CheckAiClientV3
{
    /// <summary>
    /// Lists the video devices, in the order FilterInfoCollection gives, for a camera window to pick one. A choice
    /// hands the device's name and index to the window; closing without one cancels. Given a camera's name, the
    /// device of that name is taken without asking, if it is there.
    /// </summary>
    public class CamSelectForm : Form
    {
        private frmCamWindow camWindow;
        private FilterInfoCollection videoDevices = new FilterInfoCollection(FilterCategory.VideoInputDevice);
        /// <summary>
        /// Set before Close in SelectCamera, because Close raises FormClosed, and that handler
        /// reports a cancel unless this is true.
        /// </summary>
        private bool bSelected;
        private ListBox lbDevices;
        private Button btnSelect;

        public CamSelectForm(frmCamWindow camWindow)
        {
            this.camWindow = camWindow;
            InitializeComponent();
            foreach (FilterInfo device in videoDevices)
            {
                lbDevices.Items.Add(device.Name);
            }
            if (lbDevices.Items.Count > 0)
            {
                // Preselecting the first entry lets Enter, through AcceptButton, choose it without
                // a click. With no devices nothing is selected, and the button does nothing.
                lbDevices.SelectedIndex = 0;
            }
        }

        public CamSelectForm(frmCamWindow camWindow, string camInfo) : this(camWindow)
        {
            // IndexOf matches the given name against the listed names. If two devices share a
            // name, the first is taken.
            int index = lbDevices.Items.IndexOf(camInfo);
            if (index >= 0)
            {
                // The automatic pick runs once the form has appeared, so the dialog closes itself
                // right away. A name that is not listed leaves it open for a manual choice.
                Shown += (sender, e) => { SelectCamera(index); };
            }
        }

        private void SelectCamera(int index)
        {
            bSelected = true;
            camWindow._strCamInfo = videoDevices[index].Name;
            camWindow.callback_SetCamWindow(1, index);
            Close();
        }

        private void btnSelect_Click(object sender, EventArgs e)
        {
            // Double-clicking the list also lands here, and it can happen with nothing selected,
            // so this guard is needed.
            if (lbDevices.SelectedIndex >= 0)
            {
                SelectCamera(lbDevices.SelectedIndex);
            }
        }

        private void CamSelectForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (!bSelected)
            {
                camWindow.callback_SetCamWindow(0, -1);
            }
        }

        private void InitializeComponent()
        {
            this.lbDevices = new System.Windows.Forms.ListBox();
            this.btnSelect = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbDevices
            // 
            this.lbDevices.Location = new System.Drawing.Point(12, 12);
            this.lbDevices.Name = "lbDevices";
            this.lbDevices.Size = new System.Drawing.Size(260, 100);
            this.lbDevices.DoubleClick += new System.EventHandler(this.btnSelect_Click);
            // 
            // btnSelect
            // 
            this.btnSelect.Location = new System.Drawing.Point(197, 118);
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Size = new System.Drawing.Size(75, 23);
            this.btnSelect.Text = "선택";
            this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // CamSelectForm
            // 
            this.AcceptButton = this.btnSelect;
            this.ClientSize = new System.Drawing.Size(284, 153);
            this.Controls.Add(this.lbDevices);
            this.Controls.Add(this.btnSelect);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "CamSelectForm";
            this.Text = "캠 선택";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.CamSelectForm_FormClosed);
            this.ResumeLayout(false);
        }
    }
}
