using CheckAiClientV3.Resources;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace CheckAiClientV3
{
    public partial class frmCamWindow : Form
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmCamWindow));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.기능SToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.카메라재설정ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ㅇToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.도ToolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.도ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.도ToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.도ToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.닫기CToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.설정ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.밝기BToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripTextBox_Brightness = new System.Windows.Forms.ToolStripTextBox();
            this.포트설정PToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.btMenuStrip_Port1 = new System.Windows.Forms.ToolStripMenuItem();
            this.btMenuStrip_Port2 = new System.Windows.Forms.ToolStripMenuItem();
            this.btMenuStrip_Port3 = new System.Windows.Forms.ToolStripMenuItem();
            this.btMenuStrip_Port4 = new System.Windows.Forms.ToolStripMenuItem();
            this.btMenuStrip_Port5 = new System.Windows.Forms.ToolStripMenuItem();
            this.btMenuStrip_Port6 = new System.Windows.Forms.ToolStripMenuItem();
            this.btMenuStrip_Port7 = new System.Windows.Forms.ToolStripMenuItem();
            this.btMenuStrip_Port8 = new System.Windows.Forms.ToolStripMenuItem();
            this.btMenuStrip_PortAll = new System.Windows.Forms.ToolStripMenuItem();
            this.포트고정ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.창붙이기ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.캠정보ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.port설정ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.기능SToolStripMenuItem,
            this.설정ToolStripMenuItem,
            this.port설정ToolStripMenuItem});
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            this.menuStrip1.Name = "menuStrip1";
            // 
            // 기능SToolStripMenuItem
            // 
            this.기능SToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.카메라재설정ToolStripMenuItem,
            this.ㅇToolStripMenuItem,
            this.닫기CToolStripMenuItem});
            this.기능SToolStripMenuItem.Name = "기능SToolStripMenuItem";
            resources.ApplyResources(this.기능SToolStripMenuItem, "기능SToolStripMenuItem");
            // 
            // 카메라재설정ToolStripMenuItem
            // 
            this.카메라재설정ToolStripMenuItem.Name = "카메라재설정ToolStripMenuItem";
            resources.ApplyResources(this.카메라재설정ToolStripMenuItem, "카메라재설정ToolStripMenuItem");
            this.카메라재설정ToolStripMenuItem.Click += new System.EventHandler(this.frmMenuStrip_ReSelectCam);
            // 
            // ㅇToolStripMenuItem
            // 
            this.ㅇToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.도ToolStripMenuItem3,
            this.도ToolStripMenuItem,
            this.도ToolStripMenuItem1,
            this.도ToolStripMenuItem2});
            this.ㅇToolStripMenuItem.Name = "ㅇToolStripMenuItem";
            resources.ApplyResources(this.ㅇToolStripMenuItem, "ㅇToolStripMenuItem");
            // 
            // 도ToolStripMenuItem3
            // 
            this.도ToolStripMenuItem3.Checked = true;
            this.도ToolStripMenuItem3.CheckState = System.Windows.Forms.CheckState.Checked;
            this.도ToolStripMenuItem3.Name = "도ToolStripMenuItem3";
            resources.ApplyResources(this.도ToolStripMenuItem3, "도ToolStripMenuItem3");
            this.도ToolStripMenuItem3.Tag = "1";
            this.도ToolStripMenuItem3.Click += new System.EventHandler(this.frmMenuStrip_camRotateClick);
            // 
            // 도ToolStripMenuItem
            // 
            this.도ToolStripMenuItem.Name = "도ToolStripMenuItem";
            resources.ApplyResources(this.도ToolStripMenuItem, "도ToolStripMenuItem");
            this.도ToolStripMenuItem.Tag = "2";
            this.도ToolStripMenuItem.Click += new System.EventHandler(this.frmMenuStrip_camRotateClick);
            // 
            // 도ToolStripMenuItem1
            // 
            this.도ToolStripMenuItem1.Name = "도ToolStripMenuItem1";
            resources.ApplyResources(this.도ToolStripMenuItem1, "도ToolStripMenuItem1");
            this.도ToolStripMenuItem1.Tag = "3";
            this.도ToolStripMenuItem1.Click += new System.EventHandler(this.frmMenuStrip_camRotateClick);
            // 
            // 도ToolStripMenuItem2
            // 
            this.도ToolStripMenuItem2.Name = "도ToolStripMenuItem2";
            resources.ApplyResources(this.도ToolStripMenuItem2, "도ToolStripMenuItem2");
            this.도ToolStripMenuItem2.Tag = "4";
            this.도ToolStripMenuItem2.Click += new System.EventHandler(this.frmMenuStrip_camRotateClick);
            // 
            // 닫기CToolStripMenuItem
            // 
            this.닫기CToolStripMenuItem.Name = "닫기CToolStripMenuItem";
            resources.ApplyResources(this.닫기CToolStripMenuItem, "닫기CToolStripMenuItem");
            this.닫기CToolStripMenuItem.Click += new System.EventHandler(this.frmMenuStrip_FromClosing);
            // 
            // 설정ToolStripMenuItem
            // 
            this.설정ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.밝기BToolStripMenuItem,
            this.포트설정PToolStripMenuItem,
            this.포트고정ToolStripMenuItem,
            this.창붙이기ToolStripMenuItem,
            this.toolStripSeparator1,
            this.캠정보ToolStripMenuItem});
            this.설정ToolStripMenuItem.Name = "설정ToolStripMenuItem";
            resources.ApplyResources(this.설정ToolStripMenuItem, "설정ToolStripMenuItem");
            // 
            // 밝기BToolStripMenuItem
            // 
            this.밝기BToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripTextBox_Brightness});
            this.밝기BToolStripMenuItem.Name = "밝기BToolStripMenuItem";
            resources.ApplyResources(this.밝기BToolStripMenuItem, "밝기BToolStripMenuItem");
            // 
            // toolStripTextBox_Brightness
            // 
            this.toolStripTextBox_Brightness.Name = "toolStripTextBox_Brightness";
            resources.ApplyResources(this.toolStripTextBox_Brightness, "toolStripTextBox_Brightness");
            this.toolStripTextBox_Brightness.TextChanged += new System.EventHandler(this.toolStripTextBox_Brightness_TextChanged);
            // 
            // 포트설정PToolStripMenuItem
            // 
            this.포트설정PToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btMenuStrip_Port1,
            this.btMenuStrip_Port2,
            this.btMenuStrip_Port3,
            this.btMenuStrip_Port4,
            this.btMenuStrip_Port5,
            this.btMenuStrip_Port6,
            this.btMenuStrip_Port7,
            this.btMenuStrip_Port8,
            this.btMenuStrip_PortAll});
            this.포트설정PToolStripMenuItem.Name = "포트설정PToolStripMenuItem";
            resources.ApplyResources(this.포트설정PToolStripMenuItem, "포트설정PToolStripMenuItem");
            // 
            // btMenuStrip_Port1
            // 
            this.btMenuStrip_Port1.Name = "btMenuStrip_Port1";
            resources.ApplyResources(this.btMenuStrip_Port1, "btMenuStrip_Port1");
            this.btMenuStrip_Port1.Tag = "1";
            this.btMenuStrip_Port1.Click += new System.EventHandler(this.frmMenuStrip_PortSelect);
            // 
            // btMenuStrip_Port2
            // 
            this.btMenuStrip_Port2.Name = "btMenuStrip_Port2";
            resources.ApplyResources(this.btMenuStrip_Port2, "btMenuStrip_Port2");
            this.btMenuStrip_Port2.Tag = "2";
            this.btMenuStrip_Port2.Click += new System.EventHandler(this.frmMenuStrip_PortSelect);
            // 
            // btMenuStrip_Port3
            // 
            this.btMenuStrip_Port3.Name = "btMenuStrip_Port3";
            resources.ApplyResources(this.btMenuStrip_Port3, "btMenuStrip_Port3");
            this.btMenuStrip_Port3.Tag = "3";
            this.btMenuStrip_Port3.Click += new System.EventHandler(this.frmMenuStrip_PortSelect);
            // 
            // btMenuStrip_Port4
            // 
            this.btMenuStrip_Port4.Name = "btMenuStrip_Port4";
            resources.ApplyResources(this.btMenuStrip_Port4, "btMenuStrip_Port4");
            this.btMenuStrip_Port4.Tag = "4";
            this.btMenuStrip_Port4.Click += new System.EventHandler(this.frmMenuStrip_PortSelect);
            // 
            // btMenuStrip_Port5
            // 
            this.btMenuStrip_Port5.Name = "btMenuStrip_Port5";
            resources.ApplyResources(this.btMenuStrip_Port5, "btMenuStrip_Port5");
            this.btMenuStrip_Port5.Tag = "5";
            this.btMenuStrip_Port5.Click += new System.EventHandler(this.frmMenuStrip_PortSelect);
            // 
            // btMenuStrip_Port6
            // 
            this.btMenuStrip_Port6.Name = "btMenuStrip_Port6";
            resources.ApplyResources(this.btMenuStrip_Port6, "btMenuStrip_Port6");
            this.btMenuStrip_Port6.Tag = "6";
            this.btMenuStrip_Port6.Click += new System.EventHandler(this.frmMenuStrip_PortSelect);
            // 
            // btMenuStrip_Port7
            // 
            this.btMenuStrip_Port7.Name = "btMenuStrip_Port7";
            resources.ApplyResources(this.btMenuStrip_Port7, "btMenuStrip_Port7");
            this.btMenuStrip_Port7.Tag = "7";
            this.btMenuStrip_Port7.Click += new System.EventHandler(this.frmMenuStrip_PortSelect);
            // 
            // btMenuStrip_Port8
            // 
            this.btMenuStrip_Port8.Name = "btMenuStrip_Port8";
            resources.ApplyResources(this.btMenuStrip_Port8, "btMenuStrip_Port8");
            this.btMenuStrip_Port8.Tag = "8";
            this.btMenuStrip_Port8.Click += new System.EventHandler(this.frmMenuStrip_PortSelect);
            // 
            // btMenuStrip_PortAll
            // 
            this.btMenuStrip_PortAll.Checked = true;
            this.btMenuStrip_PortAll.CheckState = System.Windows.Forms.CheckState.Checked;
            this.btMenuStrip_PortAll.Name = "btMenuStrip_PortAll";
            resources.ApplyResources(this.btMenuStrip_PortAll, "btMenuStrip_PortAll");
            this.btMenuStrip_PortAll.Tag = "0";
            this.btMenuStrip_PortAll.Click += new System.EventHandler(this.frmMenuStrip_PortSelect);
            // 
            // 포트고정ToolStripMenuItem
            // 
            this.포트고정ToolStripMenuItem.Name = "포트고정ToolStripMenuItem";
            resources.ApplyResources(this.포트고정ToolStripMenuItem, "포트고정ToolStripMenuItem");
            this.포트고정ToolStripMenuItem.Click += new System.EventHandler(this.포트고정ToolStripMenuItem_Click);
            // 
            // 창붙이기ToolStripMenuItem
            // 
            this.창붙이기ToolStripMenuItem.CheckOnClick = true;
            this.창붙이기ToolStripMenuItem.Name = "창붙이기ToolStripMenuItem";
            resources.ApplyResources(this.창붙이기ToolStripMenuItem, "창붙이기ToolStripMenuItem");
            this.창붙이기ToolStripMenuItem.Click += new System.EventHandler(this.창붙이기ToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // 캠정보ToolStripMenuItem
            // 
            this.캠정보ToolStripMenuItem.Name = "캠정보ToolStripMenuItem";
            resources.ApplyResources(this.캠정보ToolStripMenuItem, "캠정보ToolStripMenuItem");
            this.캠정보ToolStripMenuItem.Click += new System.EventHandler(this.캠정보ToolStripMenuItem_Click);
            // 
            // port설정ToolStripMenuItem
            // 
            this.port설정ToolStripMenuItem.Name = "port설정ToolStripMenuItem";
            resources.ApplyResources(this.port설정ToolStripMenuItem, "port설정ToolStripMenuItem");
            this.port설정ToolStripMenuItem.Click += new System.EventHandler(this.port설정ToolStripMenuItem_Click);
            // 
            // frmCamWindow
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "frmCamWindow";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmCamWindow_FormClosing);
            this.Load += new System.EventHandler(this.frmCamWindow_Load);
            this.Shown += new System.EventHandler(this.frmCamWindow_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem 기능SToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 카메라재설정ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 닫기CToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ㅇToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 도ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 도ToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem 도ToolStripMenuItem2;        
        private System.Windows.Forms.ToolStripMenuItem 도ToolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem 설정ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 포트설정PToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem btMenuStrip_Port1;
        private System.Windows.Forms.ToolStripMenuItem btMenuStrip_Port2;
        private System.Windows.Forms.ToolStripMenuItem btMenuStrip_Port3;
        private System.Windows.Forms.ToolStripMenuItem btMenuStrip_Port4;
        private System.Windows.Forms.ToolStripMenuItem btMenuStrip_Port5;
        private System.Windows.Forms.ToolStripMenuItem btMenuStrip_Port6;
        private System.Windows.Forms.ToolStripMenuItem btMenuStrip_Port7;
        private System.Windows.Forms.ToolStripMenuItem btMenuStrip_Port8;
        private System.Windows.Forms.ToolStripMenuItem btMenuStrip_PortAll;
        private System.Windows.Forms.ToolStripMenuItem 포트고정ToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem 캠정보ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem port설정ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 밝기BToolStripMenuItem;
        private System.Windows.Forms.ToolStripTextBox toolStripTextBox_Brightness;
        public System.Windows.Forms.ToolStripMenuItem 창붙이기ToolStripMenuItem;
    }
}
