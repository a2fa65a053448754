namespace CheckAiClientV3
{
    partial class frmMain
    {
        /// <summary>
        /// 필수 디자이너 변수입니다.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 사용 중인 모든 리소스를 정리합니다.
        /// </summary>
        /// <param name="disposing">관리되는 리소스를 삭제해야 하면 true이고, 그렇지 않으면 false입니다.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form 디자이너에서 생성한 코드
        /// <summary>
        /// 디자이너 지원에 필요한 메서드입니다. 
        /// 이 메서드의 내용을 코드 편집기로 수정하지 마세요.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.캠보기ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.도구TToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.멀티뷰ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitEToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.슈프리마AToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mivaTiaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panel1 = new System.Windows.Forms.Panel();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.tmChkRes = new System.Windows.Forms.Timer(this.components);
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.AllowMerge = false;
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.캠보기ToolStripMenuItem,
            this.도구TToolStripMenuItem,
            this.멀티뷰ToolStripMenuItem,
            this.exitEToolStripMenuItem,
            this.슈프리마AToolStripMenuItem,
            this.mivaTiaToolStripMenuItem});
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // 캠보기ToolStripMenuItem
            // 
            this.캠보기ToolStripMenuItem.Name = "캠보기ToolStripMenuItem";
            resources.ApplyResources(this.캠보기ToolStripMenuItem, "캠보기ToolStripMenuItem");
            this.캠보기ToolStripMenuItem.Click += new System.EventHandler(this.캠보기ToolStripMenuItem_Click);
            // 
            // 도구TToolStripMenuItem
            // 
            this.도구TToolStripMenuItem.Name = "도구TToolStripMenuItem";
            resources.ApplyResources(this.도구TToolStripMenuItem, "도구TToolStripMenuItem");
            this.도구TToolStripMenuItem.Click += new System.EventHandler(this.configurationCStripMenuItem_Click);
            // 
            // 멀티뷰ToolStripMenuItem
            // 
            this.멀티뷰ToolStripMenuItem.Name = "멀티뷰ToolStripMenuItem";
            resources.ApplyResources(this.멀티뷰ToolStripMenuItem, "멀티뷰ToolStripMenuItem");
            this.멀티뷰ToolStripMenuItem.Click += new System.EventHandler(this.멀티뷰ToolStripMenuItem_Click);
            // 
            // exitEToolStripMenuItem
            // 
            this.exitEToolStripMenuItem.Name = "exitEToolStripMenuItem";
            resources.ApplyResources(this.exitEToolStripMenuItem, "exitEToolStripMenuItem");
            this.exitEToolStripMenuItem.Click += new System.EventHandler(this.exitEToolStripMenuItem_Click);
            // 
            // 슈프리마AToolStripMenuItem
            // 
            this.슈프리마AToolStripMenuItem.Name = "슈프리마AToolStripMenuItem";
            resources.ApplyResources(this.슈프리마AToolStripMenuItem, "슈프리마AToolStripMenuItem");
            this.슈프리마AToolStripMenuItem.Click += new System.EventHandler(this.슈프리마AToolStripMenuItem_Click);
            // 
            // mivaTiaToolStripMenuItem
            // 
            this.mivaTiaToolStripMenuItem.Checked = true;
            this.mivaTiaToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Indeterminate;
            this.mivaTiaToolStripMenuItem.ForeColor = System.Drawing.Color.Red;
            this.mivaTiaToolStripMenuItem.Name = "mivaTiaToolStripMenuItem";
            resources.ApplyResources(this.mivaTiaToolStripMenuItem, "mivaTiaToolStripMenuItem");
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // notifyIcon1
            // 
            resources.ApplyResources(this.notifyIcon1, "notifyIcon1");
            this.notifyIcon1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseDoubleClick);
            // 
            // frmMain
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "frmMain";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmMain_FormClosed);
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.LocationChanged += new System.EventHandler(this.frmMain_LocationChanged);
            this.MouseCaptureChanged += new System.EventHandler(this.frmMain_MouseCaptureChanged);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem 도구TToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitEToolStripMenuItem;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.NotifyIcon notifyIcon1;
        private System.Windows.Forms.ToolStripMenuItem 캠보기ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 멀티뷰ToolStripMenuItem;
        private System.Windows.Forms.Timer tmChkRes;
        public System.Windows.Forms.ToolStripMenuItem 슈프리마AToolStripMenuItem;
        public System.Windows.Forms.ToolStripMenuItem mivaTiaToolStripMenuItem;
    }
}
