using System;
using System.IO;
using System.Windows.Forms;

namespace MemberShipServer
{
	/// <summary>
	/// Event search: the events of a day, from its history file.
	/// </summary>
	public class ViewEvent : System.Windows.Forms.Form
	{
		private System.Windows.Forms.DateTimePicker dtDate;
		private System.Windows.Forms.Button btSearch;
		private System.Windows.Forms.ListView lvEvent;

		public ViewEvent()
		{
			this.dtDate = new System.Windows.Forms.DateTimePicker();
			this.btSearch = new System.Windows.Forms.Button();
			this.lvEvent = new System.Windows.Forms.ListView();
			this.dtDate.Location = new System.Drawing.Point(12, 12);
			this.dtDate.Size = new System.Drawing.Size(240, 20);
			this.btSearch.Location = new System.Drawing.Point(260, 11);
			this.btSearch.Text = gv.iLanguage == 1 ? "검색" : "Search";
			this.btSearch.Click += new System.EventHandler(this.btSearch_Click);
			this.lvEvent.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.lvEvent.GridLines = true;
			this.lvEvent.Location = new System.Drawing.Point(12, 44);
			this.lvEvent.Size = new System.Drawing.Size(836, 394);
			this.lvEvent.View = System.Windows.Forms.View.Details;
			// The columns of a history line as AddEvent writes it.
			if (gv.iLanguage == 1)
				foreach (string sColumn in new string[] { "장소", "이벤트", "날짜", "시간", "회원번호", "지문번호", "이름", "주민번호", "핸드폰", "주소", "성별" })
					this.lvEvent.Columns.Add(sColumn, 75);
			else
				foreach (string sColumn in new string[] { "Place", "Event", "Date", "Time", "MemberID", "FingerID", "Name", "Social Number", "Mobile", "Address", "Gender" })
					this.lvEvent.Columns.Add(sColumn, 75);
			// The indexes depend on the column order above: 7 is the social number and 8 is the
			// mobile number.
			this.lvEvent.Columns[7].Width = this.lvEvent.Columns[8].Width = 120;

			this.ClientSize = new System.Drawing.Size(860, 450);
			this.Controls.Add(this.dtDate);
			this.Controls.Add(this.btSearch);
			this.Controls.Add(this.lvEvent);
			this.Text = gv.iLanguage == 1 ? "이벤트 검색" : "View Event";
		}

		private void btSearch_Click(object sender, EventArgs e)
		{
			// The year is padded to four digits and the month and day to two. Month 3, day 5 gives
			// a name ending in -03-05.TXT in the History folder beside the program.
			string fullPath = Path.Combine(Path.Combine(Application.StartupPath, "History"), "H" + String.Format("{0:0000}", dtDate.Value.Year) + "-" + String.Format("{0:00}", dtDate.Value.Month) + "-" + String.Format("{0:00}", dtDate.Value.Day) + ".TXT");

			// The list is cleared first, so a day without a file shows an empty list.
			lvEvent.Items.Clear();
			// Each line is split on every comma, and the fields fill the columns in order.
			if (File.Exists(fullPath))
				foreach (string sTextLine in File.ReadAllLines(fullPath))
					lvEvent.Items.Add(new ListViewItem(sTextLine.Split(',')));
		}
	}
}
