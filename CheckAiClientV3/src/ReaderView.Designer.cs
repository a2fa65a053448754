namespace CheckAiClientV3
{
    partial class ReaderView
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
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
            this.lbNow = new System.Windows.Forms.Label();
            this.tmNow = new System.Windows.Forms.Timer(this.components);
            this.lbAcademy = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // lbName
            this.lbName.BackColor = System.Drawing.Color.White;
            this.lbName.Font = new System.Drawing.Font("굴림", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.lbName.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
            this.lbName.Location = new System.Drawing.Point(13, 91);
            this.lbName.Name = "lbName";
            this.lbName.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.lbName.Size = new System.Drawing.Size(323, 34);
            this.lbName.TabIndex = 2;
            this.lbName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // lbStatus
            this.lbStatus.BackColor = System.Drawing.Color.White;
            this.lbStatus.Font = new System.Drawing.Font("굴림", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.lbStatus.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
            this.lbStatus.Location = new System.Drawing.Point(15, 164);
            this.lbStatus.Name = "lbStatus";
            this.lbStatus.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.lbStatus.Size = new System.Drawing.Size(321, 34);
            this.lbStatus.TabIndex = 3;
            this.lbStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // lbTime
            this.lbTime.Font = new System.Drawing.Font("굴림", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.lbTime.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
            this.lbTime.Location = new System.Drawing.Point(13, 237);
            this.lbTime.Name = "lbTime";
            this.lbTime.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.lbTime.Size = new System.Drawing.Size(323, 32);
            this.lbTime.TabIndex = 4;
            this.lbTime.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // btnOpenWeb
            this.btnOpenWeb.BackColor = System.Drawing.Color.Transparent;
            this.btnOpenWeb.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(185, 153, 128);
            this.btnOpenWeb.FlatAppearance.BorderSize = 0;
            this.btnOpenWeb.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(255, 224, 192);
            this.btnOpenWeb.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnOpenWeb.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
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
            // lbNow
            this.lbNow.AutoSize = true;
            this.lbNow.BackColor = System.Drawing.Color.Transparent;
            this.lbNow.Font = new System.Drawing.Font("굴림", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.lbNow.Location = new System.Drawing.Point(246, 22);
            this.lbNow.Name = "lbNow";
            this.lbNow.Size = new System.Drawing.Size(90, 21);
            this.lbNow.TabIndex = 1;
            this.lbNow.Text = "00:00:00";
            // tmNow
            this.tmNow.Interval = 1000;
            this.tmNow.Tick += new System.EventHandler(this.tmNow_Tick);
            // lbAcademy
            this.lbAcademy.BackColor = System.Drawing.Color.FromArgb(251, 130, 86);
            this.lbAcademy.Location = new System.Drawing.Point(55, 5);
            this.lbAcademy.Name = "lbAcademy";
            this.lbAcademy.Size = new System.Drawing.Size(185, 38);
            this.lbAcademy.TabIndex = 0;
            this.lbAcademy.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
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
            this.Size = new System.Drawing.Size(350, 550);
            this.Load += new System.EventHandler(this.ReaderView_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lbAcademy;
        private System.Windows.Forms.Label lbNow;
        private System.Windows.Forms.Timer tmNow;
        private System.Windows.Forms.Label lbName;
        private System.Windows.Forms.Label lbStatus;
        private System.Windows.Forms.Label lbTime;
        private System.Windows.Forms.Button btnOpenWeb;
        private System.Windows.Forms.Label lbListTime1;
        private System.Windows.Forms.Label lbListTime2;
        private System.Windows.Forms.Label lbListTime3;
        private System.Windows.Forms.Label lbListTime4;
        private System.Windows.Forms.Label lbListName1;
        private System.Windows.Forms.Label lbListName2;
        private System.Windows.Forms.Label lbListName3;
        private System.Windows.Forms.Label lbListName4;
    }
}
