using System.Windows.Forms;

namespace MemberShipServer
{
	/// <summary>
	/// Member management: the registered members.
	/// </summary>
	public class ViewUser : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListView lvUser;

		public ViewUser()
		{
			this.lvUser = new System.Windows.Forms.ListView();
			this.lvUser.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvUser.FullRowSelect = true;
			this.lvUser.GridLines = true;
			this.lvUser.View = System.Windows.Forms.View.Details;
			if (gv.iLanguage == 1)
				foreach (string sColumn in new string[] { "회원번호", "이름", "성별", "핸드폰", "주민번호", "지문번호", "주소" })
					this.lvUser.Columns.Add(sColumn, 100);
			else
				foreach (string sColumn in new string[] { "MemberID", "Name", "Gender", "Mobile", "Social Number", "FingerID", "Address" })
					this.lvUser.Columns.Add(sColumn, 100);
			// Columns 3 and 4 are the mobile and social numbers, so these indexes follow the
			// column order above.
			this.lvUser.Columns[3].Width = this.lvUser.Columns[4].Width = 120;

			// These rows are a snapshot of the gv arrays up to gv.iUserTotal, taken when the form
			// is built. The list is not refreshed later.
			for (int i = 0; i < gv.iUserTotal; i++)
				this.lvUser.Items.Add(new ListViewItem(new string[] { gv.sUserMemberShipID[i], gv.sUserName[i], gv.sUserGender[i],
					gv.sUserMobilePhone[i], gv.sUserResidentNumber[i], gv.sUserFingerID[i], gv.sUserAddress[i] }));

			this.ClientSize = new System.Drawing.Size(720, 400);
			this.Controls.Add(this.lvUser);
			this.Text = gv.iLanguage == 1 ? "등록회원 관리" : "Member management";
		}
	}
}
