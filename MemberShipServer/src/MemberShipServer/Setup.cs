using System;
using System.Windows.Forms;

namespace MemberShipServer
{
	/// <summary>
	/// Initial settings: the place name written with each event.
	/// </summary>
	public class Setup : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lbPosName;
		private System.Windows.Forms.TextBox tbPosName;
		private System.Windows.Forms.Button btSave;

		public Setup()
		{
			this.lbPosName = new System.Windows.Forms.Label();
			this.tbPosName = new System.Windows.Forms.TextBox();
			this.btSave = new System.Windows.Forms.Button();
			this.lbPosName.Location = new System.Drawing.Point(12, 15);
			// An iLanguage of 1 selects the Korean texts, and any other value selects English.
			this.lbPosName.Text = gv.iLanguage == 1 ? "장소" : "Place";
			this.tbPosName.Location = new System.Drawing.Point(118, 12);
			this.tbPosName.Size = new System.Drawing.Size(200, 22);
			this.tbPosName.Text = gv.sPosName;
			this.btSave.Location = new System.Drawing.Point(243, 44);
			this.btSave.Text = gv.iLanguage == 1 ? "저장" : "Save";
			this.btSave.Click += new System.EventHandler(this.btSave_Click);
			this.ClientSize = new System.Drawing.Size(330, 80);
			this.Controls.Add(this.lbPosName);
			this.Controls.Add(this.tbPosName);
			this.Controls.Add(this.btSave);
			this.Text = gv.iLanguage == 1 ? "초기설정" : "Setup";
		}

		private void btSave_Click(object sender, EventArgs e)
		{
			// Taken as typed, blank included. Database_WriteSetup replaces the single Setup row
			// with this name.
			gv.sPosName = tbPosName.Text;
			gv.MdbFun.Database_WriteSetup();
			this.Close();
		}
	}
}
