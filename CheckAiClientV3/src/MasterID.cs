/*
 * Asks for the academy code and stores its trimmed text as AiCode. A blank or all-space entry
 * shows a message and keeps the form open. Closing through the frame stores nothing.
 */
using System;
using System.Windows.Forms;

namespace CheckAiClientV3
{
    /// <summary>
    /// Shown at the start while no academy code is set: asks for it and stores it as AiCode.
    /// </summary>
    public class MasterID : Form
    {
        private Label lbAiCode;
        private TextBox tbAiCode;
        private Button btnSave;

        public MasterID()
        {
            InitializeComponent();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            if (tbAiCode.Text.Trim().Length == 0)
            {
                MessageBox.Show("학원 코드를 입력해주세요.", "학원 코드");
                return;
            }
            // Only the trimmed text is stored, so surrounding spaces never reach the setting.
            Util.setValue("AiCode", tbAiCode.Text.Trim());
            Close();
        }

        private void InitializeComponent()
        {
            this.lbAiCode = new System.Windows.Forms.Label();
            this.tbAiCode = new System.Windows.Forms.TextBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbAiCode
            // 
            this.lbAiCode.Location = new System.Drawing.Point(12, 15);
            this.lbAiCode.Name = "lbAiCode";
            this.lbAiCode.Size = new System.Drawing.Size(260, 20);
            this.lbAiCode.Text = "학원 코드를 입력해주세요.";
            // 
            // tbAiCode
            // 
            this.tbAiCode.Location = new System.Drawing.Point(12, 40);
            this.tbAiCode.Name = "tbAiCode";
            this.tbAiCode.Size = new System.Drawing.Size(180, 21);
            this.tbAiCode.TabIndex = 0;
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(198, 39);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 1;
            this.btnSave.Text = "저장";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // MasterID
            // 
            this.AcceptButton = this.btnSave;
            this.ClientSize = new System.Drawing.Size(285, 75);
            this.Controls.Add(this.lbAiCode);
            this.Controls.Add(this.tbAiCode);
            this.Controls.Add(this.btnSave);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "MasterID";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "학원 코드";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
