/*
 * Shows the given text in a read-only, multiline box that fills a small window. Nothing is read
 * back from it. The text can be selected and copied but not edited.
 */
using System.Windows.Forms;

namespace CheckAiClientV3
{
    /// <summary>
    /// Shows the information text of the camera a window uses.
    /// </summary>
    public class frmCamInfo : Form
    {
        private TextBox tbInfo;

        public frmCamInfo(string camInfo)
        {
            this.tbInfo = new System.Windows.Forms.TextBox();
            this.tbInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbInfo.Multiline = true;
            this.tbInfo.Name = "tbInfo";
            this.tbInfo.ReadOnly = true;
            this.tbInfo.Text = camInfo;
            this.ClientSize = new System.Drawing.Size(300, 80);
            this.Controls.Add(this.tbInfo);
            this.Name = "frmCamInfo";
            this.Text = "캠 정보";
        }
    }
}
