/*
 * Drives a fingerprint scanner control from one WinForms form. It connects to the scanner, enrolls
 * members from three captures each, and identifies a touching finger against the stored templates.
 * Each enrollment and granted access is logged to an on-screen list and to text files under
 * History. Every long operation runs on the UI thread as a polling loop that calls
 * Application.DoEvents, so buttons and Timer1 keep firing while a loop is running; the loops learn
 * of Stop, Disconnect or Exit only through the shared flags bProcessStopCommand, cmdEnrollConfirm
 * and cmdEnrollCancel. Member data is kept in the gv.sUser* arrays at indexes 0 to gv.iUserTotal -
 * 1, and each member's template is a separate .dat file named from that member's finger ID and
 * number. The device must be opened before enrollment or identification, and both reopen the main
 * finger database when they end.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using AxJaldeZo;


namespace MemberShipServer
{
	/// <summary>
	/// The form holds all UI state and all device calls. Its handlers can re-enter while another
	/// handler is still inside a DoEvents loop, so most guards here are flags and button states,
	/// not locks.
	/// </summary>
	public class Main : System.Windows.Forms.Form
	{
		

		/// <summary>
		/// Set to 1 by the Confirm click, then polled and reset to 0 by the waiting loop in
		/// cmdEnroll_Click. It is a flag rather than a direct call because that loop is already
		/// running when the click arrives.
		/// </summary>
		int cmdEnrollConfirm;
		/// <summary>
		/// Set to 1 by the Exit click. Only the form-entry wait in cmdEnroll_Click checks it; once
		/// scanning starts, only the stop flag ends a capture.
		/// </summary>
		int cmdEnrollCancel;

		public System.Windows.Forms.PictureBox Picture1;
		public System.Windows.Forms.Button cmdClose;
		public System.Windows.Forms.Button cmdOpen;
		public System.Windows.Forms.Button btStop;
		public System.Windows.Forms.Button btIdentify;
		public System.Windows.Forms.Button cmdEnroll;
		public System.Windows.Forms.Label lbDate;
		public System.Windows.Forms.Label lbIdentifyMsg1;
		public System.Windows.Forms.Timer Timer1;
		private System.Windows.Forms.PictureBox pictureBox1;
		public System.Windows.Forms.Label lbTime;
		private System.Windows.Forms.Panel panel1;
		public System.Windows.Forms.Label lbTitle;
		public System.Windows.Forms.Button btManagement;
		private System.Windows.Forms.Panel panel3;
		internal System.Windows.Forms.ListView lvList;
		private System.Windows.Forms.Panel panel5;
		public System.Windows.Forms.Label lbIdentifyMsg2;
		private System.Windows.Forms.Panel pnRegist;
		public System.Windows.Forms.Label lbRegTitle;
		private System.Windows.Forms.TextBox tbRegistMembershipID;
		public System.Windows.Forms.Label lbReg1;
		public System.Windows.Forms.Label lbReg6;
		private System.Windows.Forms.TextBox tbRegistAddress;
		public System.Windows.Forms.Label lbReg5;
		private System.Windows.Forms.TextBox tbRegistMobilePhone;
		public System.Windows.Forms.Label lbReg4;
		private System.Windows.Forms.TextBox tbRegistResidentNumber;
		public System.Windows.Forms.Label lbReg3;
		private System.Windows.Forms.TextBox tbRegistName;
		public System.Windows.Forms.Label lbReg2;
		public System.Windows.Forms.Label lbRegistMessage1;
		public System.Windows.Forms.Button btRegistConfirm;
		public System.Windows.Forms.Label lbRegistMessage4;
		public System.Windows.Forms.Label lbRegistMessage3;
		public System.Windows.Forms.Label lbRegistMessage2;
		public System.Windows.Forms.Button btRegistExit;
		/// <summary>
		/// Every scanner and template call in this form goes through this control. The code reopens
		/// it on a file before template calls that read from that file.
		/// </summary>
		private AxJaldeZo.AxSYTETORStandard SYTETORStandard1;
		private System.Windows.Forms.ComboBox cbGender;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
		private System.Windows.Forms.ToolStripMenuItem menuViewMember;
		private System.Windows.Forms.ToolStripMenuItem menuViewEvent;
		private System.Windows.Forms.ToolStripMenuItem menuSetup;
		public System.Windows.Forms.Label lbDemo;
		public System.Windows.Forms.Button button1;
		public System.Windows.Forms.Button button2;
		public System.Windows.Forms.Button button3;
		public System.Windows.Forms.Button button4;
		public System.Windows.Forms.Button button5;
		public System.Windows.Forms.Button button6;
 
		/// <summary>
		/// Read on every pass by DoCaptureFinger, DoWaitForTakeOff and Identify. Stop and
		/// Disconnect set it; only Identify and the capture stage of enrollment clear it, so it
		/// stays true between those runs.
		/// </summary>
		bool bProcessStopCommand = false;
		/// <summary>
		/// True for the whole of cmdEnroll_Click, set at entry and cleared in finally. This lets
		/// Main_FormClosing refuse to close even during the form-entry stage, when Stop is still
		/// disabled.
		/// </summary>
		bool bProgramExitDisabled = false;
        bool bMenuIn = false;

		private System.ComponentModel.IContainer components = null;

		public Main()
		{
			// Setup is read before the controls are built so later startup code sees the loaded
			// values.
			gv.MdbFun.Database_ReadSetup();
			// InitializeComponent enables Timer1 at a 400 ms interval, so the first tick, and with
			// it the automatic device open, follows soon after the form starts pumping messages.
			InitializeComponent();
		}
    
		#region "  System Utility  "

		[DllImport("kernel32", EntryPoint = "GetTickCount")]
		public static extern int GetTickCount();

		/// <summary>
		/// The beep type is passed through unchanged; this form uses 0 for normal feedback and 0x10
		/// only for the duplicate-finger rejection.
		/// </summary>
		[DllImport("user32", EntryPoint = "MessageBeep")]
		public static extern int MessageBeep(int wType);

		/// <summary>
		/// Fills a POINTAPI with screen coordinates, which btManagement_Click uses to place the
		/// context menu.
		/// </summary>
		[DllImport("user32", EntryPoint = "GetCursorPos")]
		public static extern int GetCursorPos(ref POINTAPI lpPoint);

		[DllImport("user32", EntryPoint = "SendMessage")]
		public static extern int SendMessage(IntPtr hWnd, int wMsg, IntPtr wParam, IntPtr lParam);

		/// <summary>
		/// Used to give the membership ID box keyboard focus when the registration panel opens.
		/// </summary>
		[DllImport("user32", EntryPoint = "SetFocus")]
		public static extern IntPtr SetFocus(IntPtr hwnd);

		#endregion

 
		#region "  Device Control  "

		private void cmdOpen_Click(System.Object sender, System.EventArgs e)
		{
			// The result is not needed here, because OpenDevice updates the buttons and the status
			// text itself on both success and failure.
			OpenDevice();

		}

		/// <summary>
		/// Opens the scanner on the main finger database. Only a return of 0 counts as success: the
		/// database is cleared, the buttons switch to the connected state, and the member total
		/// from gv.iUserTotal is shown. It returns true only in that case.
		/// </summary>
		private bool OpenDevice()
		{
			int retVal = 0;

			// Resetting this counter restarts the timer's countdown, which clears the image after
			// 5 seconds and restarts identification after 8.
			gv.iEventDisplayedTime = 0;

			// The device error text is shown on failure and the buttons stay disabled.
			retVal = this.SYTETORStandard1.Open("." + @"\DataBase\FingerDatabase.db", 4, 0);

			if (retVal == 0)
			{
				// The finger database is emptied on every connect.
				this.SYTETORStandard1.DeleteAll();
				EnableButtons(true);
				MessageBeep(0);
				// Read right after DeleteAll, so it reflects the device database after clearing.
				// The status text below uses gv.iUserTotal instead.
				gv.TotalFinger = SYTETORStandard1.GetEnrollCount();

				if (gv.iLanguage == 1)
					lbIdentifyMsg1.Text = "지문스캐너와 정상 연결되었습니다." + "\r\n" + "등록된 사용자는 " + Convert.ToString(gv.iUserTotal) + "명 입니다." + "\r\n" + "원하는 버튼을 눌러 주십시요 !";
				else
					lbIdentifyMsg1.Text = "Sucessfully Connected to finger print scanner" + "\r\n" + "Total Enrolled User : " + Convert.ToString(gv.iUserTotal) + "\r\n" + "Please press start button !";
 
				SYTETORStandard1.DotNET();

				return true;
			}
			else
			{
				lbIdentifyMsg1.Text = gv.AppFun.DeviceError(ref retVal);
				return false;
			}
		}

		private void cmdClose_Click(System.Object sender, System.EventArgs e)
		{
			gv.iEventDisplayedTime = 0;
			// Setting the stop flag first lets any running capture loop exit on its next pass
			// before the device is closed.
			bProcessStopCommand = true;
			// Close runs right after the stop flag is set, so a loop still inside DoEvents may
			// make one more device call before it sees the flag.
			SYTETORStandard1.Close();
			// Back in the disconnected state Stop is disabled, so closing the form is allowed
			// again unless an enrollment is still marked as running.
			EnableButtons(false);
			MessageBeep(0);

			if (gv.iLanguage == 1)
				lbIdentifyMsg1.Text = "지문스캐너와 연결이 해제되었습니다." + "\r\n" + "필요시 연결을 눌러 주십시요 !";
			else
				lbIdentifyMsg1.Text = "Disconnected" + "\r\n" + "If needed, press Connect button !";
		}


		/// <summary>
		/// Sets the idle layout. True gives the connected state, where only Connect is disabled;
		/// false gives the disconnected state, where only Connect is enabled. Stop ends disabled
		/// either way.
		/// </summary>
		public void EnableButtons(bool bOpened)
		{
			cmdOpen.Enabled = !bOpened;
			cmdClose.Enabled = bOpened;
			cmdEnroll.Enabled = bOpened;
			btManagement.Enabled = bOpened; 
			btIdentify.Enabled = bOpened;
			// Stop is enabled only by EnableButtonsForOperating, which Main_FormClosing uses to
			// tell whether a loop is still running.
			btStop.Enabled = false; 
		}

		/// <summary>
		/// This is the only place Stop is enabled. Timer1_Tick and Main_FormClosing read
		/// btStop.Enabled to tell that Identify or an enrollment capture is running.
		/// </summary>
		public void EnableButtonsForOperating()
		{
			cmdOpen.Enabled = false;
			cmdClose.Enabled = false;
			cmdEnroll.Enabled = false;
			btManagement.Enabled = false;
			btIdentify.Enabled = false;
			btStop.Enabled = true;
		}

        /// <summary>
        /// Builds a new 256x256 bitmap from gv.ImageBytes, one 256-byte row per scan line, and
        /// swaps it into Picture1. For example, the pixel at j = 10, i = 2 reads byte 2 * 256 + 10
        /// = 522 and lands at y = 253.
        /// </summary>
        public void DrawImg()
        {
            int i, j;
            Color color;
            Bitmap drawArea = null;//이미지를 그릴 스트림
            try
            {
                // The bitmap is always 256x256. Picture1 is 220x220 with CenterImage, so the edges
                // of the scan are cropped on screen.
                drawArea = new Bitmap(256, 256);   
                for (i = 0; i < 256; i++)
                {
                    for (j = 0; j < 256; j++)
                    {
                        // The same byte fills R, G and B, so each value 0..255 gives a grey level.
                        color = Color.FromArgb(255, gv.ImageBytes[i * 256 + j], gv.ImageBytes[i * 256 + j], gv.ImageBytes[i * 256 + j]);
                        // Rows are written bottom-up (255 - i), so the first byte row of the scan
                        // becomes the bottom row of the bitmap.
                        drawArea.SetPixel(j, 255 - i, color);
                    }
                }
            }
            catch (Exception)
            {
                MessageBox.Show("There was an error.Check 'PixelFormat' or 'Byte data'.");
            }
            // If the loop throws partway, the half-drawn bitmap is still shown.
            if (Picture1.Image != null)
                Picture1.Image.Dispose();
            Picture1.Image = drawArea;
        }  


		/// <summary>
		/// Polls the scanner until a finger is detected, then copies the image into gv.ImageBytes
		/// and draws it. Returns false on stop request or device error, leaving the old image in
		/// place.
		/// </summary>
		public bool DoCaptureFinger()
		{
			int retVal;
			// Both start at -1, below any reading that counts as a finger, so no rise can be
			// measured until a first non-negative reading arrives.
			int q = -1;
			int peakValue = -1;
			
			lbDate.Visible = true;

			while (true)
			{
				// DoEvents keeps the form responsive and lets Stop, Close or Exit set the flags
				// checked below. Without it the loop would never see bProcessStopCommand change.
				Application.DoEvents();

				// The stop flag is checked before each capture so a stop request ends the wait
				// within one loop pass.
				if (bProcessStopCommand)
					return false;

				// Capture runs on every pass before IsFinger is read. A negative code ends the
				// wait and shows its error text in the status label.
				if ((retVal = SYTETORStandard1.Capture()) < 0)
				{
					lbIdentifyMsg1.Text = gv.AppFun.DeviceError(ref retVal);
					return false;
				}

				// A non-negative IsFinger value ends the wait in two ways: a jump of at least 2
				// above the best value seen so far (the first value only sets it), or any value
				// above 45. For example, readings 10, 11, 13 stop at 13, because 13 >= 11 + 2.
				if ((q = SYTETORStandard1.IsFinger()) >= 0)
				{
					if (peakValue >= 0 && q >= peakValue + 2)
						break;
					// peakValue only rises, so a reading that drops and then climbs back by 2 over
					// the earlier peak still ends the capture.
					if (q > peakValue)
						peakValue = q;
					// This threshold alone can end the wait on the very first reading. A first
					// reading of 50 sets peakValue to 50, skips the rise test because peakValue
					// was -1, and breaks here.
					if (q > 45)
						break;
				}
			}

			// The buffer is pinned so the scanner can write into it by address, and the address is
			// passed as a 32-bit int, so this call assumes a 32-bit process.
			System.Runtime.InteropServices.GCHandle hImage = System.Runtime.InteropServices.GCHandle.Alloc(gv.Image256, System.Runtime.InteropServices.GCHandleType.Pinned);
			int ptr = hImage.AddrOfPinnedObject().ToInt32();
			// GetImage writes through the pinned gv.Image256 buffer, while DrawImg reads
			// gv.ImageBytes, which Marshal.Copy fills below.
			if ((retVal = SYTETORStandard1.GetImage(ref ptr)) < 0)
			{
				// The handle is released on this early return as well, so a device error does not
				// leave the buffer pinned.
				hImage.Free();
				lbIdentifyMsg1.Text = gv.AppFun.DeviceError(ref retVal);
				return false;
			}
			
			// The 256 * 256 bytes copied here must match the size DrawImg reads, or the pixel loop
			// runs past the data and falls into its catch.
			System.Runtime.InteropServices.Marshal.Copy(hImage.AddrOfPinnedObject(), gv.ImageBytes, 0, 256 * 256);
			// Released only after the copy, because Marshal.Copy reads through the address taken
			// from this handle.
			hImage.Free();
			DrawImg();
			return true;
		}


		/// <summary>
		/// Blocks until the finger leaves the scanner so the same touch is not captured twice.
		/// Returns false on stop or device error.
		/// </summary>
		public bool DoWaitForTakeOff()
		{
			int retVal = 0;

			// Uses the same polling order as DoCaptureFinger: pump messages, check the stop flag,
			// call Capture, then read IsFinger.
			while (true)
			{
				Application.DoEvents();

				if (bProcessStopCommand)
					return false;

				if ((retVal = SYTETORStandard1.Capture()) < 0)
				{
					lbIdentifyMsg1.Text = gv.AppFun.DeviceError(ref retVal);
					return false;
				}

				// Only a negative IsFinger value counts as the finger being lifted. Any error from
				// Capture returns false instead.
				if (SYTETORStandard1.IsFinger() < 0)
					break;
			}
			
			// True means the finger is off the glass and the next capture can start.
			return true;
		}


		#endregion
 
	
		#region "  Enroll Management  "

		private void btRegistExit_Click(System.Object sender, System.EventArgs e)
		{
			cmdEnrollCancel = 1;
		}

		private void btRegistConfirm_Click(System.Object sender, System.EventArgs e)
		{
			cmdEnrollConfirm = 1;
		}

		/// <summary>
		/// Runs the whole enrollment inside this one handler. It waits in a DoEvents loop for a
		/// valid form, takes three captures through EnrollStart, EnrollNth and EnrollEnd, and saves
		/// the template to a .dat file. The template is rejected if it matches a stored member;
		/// otherwise the member is added to the arrays, the database and the event log. Every
		/// return, including the early ones, runs the finally block.
		/// </summary>
		private void cmdEnroll_Click(System.Object sender, System.EventArgs e)
		{
			int retVal;
			// FingerNum is fixed at 1 and FingerSubNum at 0, so each member has exactly one
			// template file, ending in "-1.dat".
			int FingerID, FingerNum = 1;
			int FingerSubNum = 0;
			int i;
            int ptr;

			string uFullPath;

			// Set before anything else so the form cannot close once enrollment has begun; only
			// finally clears it.
			bProgramExitDisabled = true;
			cmdEnroll.Enabled = false;
			btIdentify.Enabled = false;
			btStop.Enabled = false;
			btManagement.Enabled = false;
			// Pumps messages so the disabled buttons repaint before the device is reopened.
			Application.DoEvents();

			// The finger database is reopened and emptied before each enrollment. Member templates
			// are read from their own .dat files (see CheckDuplicateFingerEnroll), not from this
			// database.
			SYTETORStandard1.Open("." + @"\DataBase\FingerDatabase.db", 4, -1);
			SYTETORStandard1.DeleteAll();

			lbIdentifyMsg1.Visible = false;
			pnRegist.Visible = true;

			// Both flags are cleared so that a click left over from an earlier enrollment cannot
			// confirm or cancel this one.
			this.cmdEnrollConfirm = 0;
			this.cmdEnrollCancel = 0;
			this.tbRegistMembershipID.Text = "";
			this.tbRegistName.Text = "";
			this.tbRegistResidentNumber.Text = "";
			this.tbRegistMobilePhone.Text = "";
			this.tbRegistAddress.Text = "";

			this.tbRegistMembershipID.Enabled = true;
			this.tbRegistName.Enabled = true;
			this.tbRegistResidentNumber.Enabled = true;
			this.tbRegistMobilePhone.Enabled = true;
			this.tbRegistAddress.Enabled = true;
			this.cbGender.Enabled = true;

			// Index 0 is the first gender item added in Main_Load for the active language.
			this.cbGender.SelectedIndex = 0;

			btRegistConfirm.Enabled = true;

			lbRegistMessage1.ForeColor = Color.Black;
			lbRegistMessage2.ForeColor = Color.Black;
			lbRegistMessage3.ForeColor = Color.Black;
			lbRegistMessage4.ForeColor = Color.Red;

			lbRegistMessage1.Enabled = false;
			lbRegistMessage2.Enabled = false;
			lbRegistMessage3.Enabled = false;
			lbRegistMessage4.Enabled = true;
			lbRegistMessage4.Text = "-----";

			cmdEnroll.Enabled = false;
			// Focus goes to the ID box, the first field the validation below checks.
			SetFocus(this.tbRegistMembershipID.Handle);

			// The new finger ID is taken before the form is filled in, so a cancelled enrollment
			// still calls GetNewFingerID.
			FingerID = gv.AppFun.GetNewFingerID();

			try
			{
				while (true)
				{
					// This loop holds the UI thread, so without this call the Confirm and Exit
					// clicks would never be handled.
					Application.DoEvents();

					// Exit only sets cmdEnrollCancel, and this loop acts on it. Returning here
					// still runs the finally block, which restores the buttons and hides the
					// panel.
					if (this.cmdEnrollCancel == 1)
						return;

					if (this.cmdEnrollConfirm == 1)
					{
						// Cleared on every press, so a rejected form needs another Confirm click
						// before it is checked again.
						this.cmdEnrollConfirm = 0;

						// Only the ID and the name must be non-empty. Resident number, phone and
						// address may stay blank, and nothing is trimmed, so a single space passes
						// as a name.
						if (this.tbRegistMembershipID.Text.Length < 1)
						{
							if (gv.iLanguage == 1)
								MessageBox.Show("회원 ID의 길이가 너무 짧습니다.");
							else
								MessageBox.Show("Too short the MemberID");
						}
						else
						{
							if (this.tbRegistName.Text.Length < 1)
							{
								if (gv.iLanguage == 1)
									MessageBox.Show("회원 이름의 길이가 너무 짧습니다.");
								else
									MessageBox.Show("Too short the Name");
							}
							else
							{
								// A false result from CheckMemberShipIDDuplicated means the ID is
								// already taken, so true is the condition that lets registration
								// go on.
								if (gv.AppFun.CheckMemberShipIDDuplicated(this.tbRegistMembershipID.Text) == false)
								{
									if (gv.iLanguage == 1)
										MessageBox.Show("회원 ID가 이미 사용되고 있습니다. 다른 ID를 이용해 주십시요!");
									else
										MessageBox.Show("the MemberID is duplicated, please use different ID !");
								}
								else
								{
									// Fields are locked once validated so the data saved after
									// scanning is the same data that was checked.
									this.tbRegistMembershipID.Enabled = false;
									this.tbRegistName.Enabled = false;
									this.tbRegistResidentNumber.Enabled = false;
									this.tbRegistMobilePhone.Enabled = false;
									this.tbRegistAddress.Enabled = false;
									this.cbGender.Enabled = false;
									btRegistConfirm.Enabled = false;
									break;
								}
							}
						}
					}

				}

				this.cmdEnroll.Enabled = false;

				// If EnrollStart fails, the handler returns before EnableButtonsForOperating, and
				// finally restores the connected buttons.
				if ((retVal = SYTETORStandard1.EnrollStart()) < 0)
				{
					System.Windows.Forms.MessageBox.Show(gv.AppFun.DeviceError(ref retVal));
					return;
				}

				// From here on Stop is enabled, so a stop request ends the capture through the
				// shared stop flag.
				EnableButtonsForOperating();

				// Cleared here because an earlier Stop or Disconnect may have left it true, which
				// would make the first DoCaptureFinger return at once.
				bProcessStopCommand = false;

				this.lbRegistMessage1.Enabled = true;
				this.lbRegistMessage2.Enabled = true;
				this.lbRegistMessage3.Enabled = true;

				// The three captures are numbered 1..3 and passed to EnrollNth in that order
				// before EnrollEnd combines them.
				for (i = 1; i <= 3; i++)
				{
					gv.iEventDisplayedTime = 0;

					Application.DoEvents();

					// The current step is shown in blue and the other two in gray. For example,
					// when i is 2, only message 2 is blue.
					if (i == 1)
					{
						this.lbRegistMessage1.ForeColor = Color.Blue;
						this.lbRegistMessage2.ForeColor = Color.Gray;
						this.lbRegistMessage3.ForeColor = Color.Gray;
					}

					if (i == 2)
					{
						this.lbRegistMessage1.ForeColor = Color.Gray;
						this.lbRegistMessage2.ForeColor = Color.Blue;
						this.lbRegistMessage3.ForeColor = Color.Gray;
					}

					if (i == 3)
					{
						this.lbRegistMessage1.ForeColor = Color.Gray;
						this.lbRegistMessage2.ForeColor = Color.Gray;
						this.lbRegistMessage3.ForeColor = Color.Blue;
					}

					// A stop or device error returns here before EnrollEnd, so no member is added
					// and no .dat file is written.
					if (DoCaptureFinger() == false)
						return;

					MessageBeep(0);

					if (gv.iLanguage == 1)
						this.lbRegistMessage4.Text = "지문을 유리로 부터 떼어 주십시요";
					else
						this.lbRegistMessage4.Text = "Please take off your finger from glass";

					if ((retVal = SYTETORStandard1.EnrollNth(i)) < 0)
					{
						System.Windows.Forms.MessageBox.Show(gv.AppFun.DeviceError(ref retVal));
						return;
					}

					// The finger must be lifted between captures, or the next capture would take
					// the same touch again.
					if (DoWaitForTakeOff() == false)
						return;
				}

				// The template read back below is looked up by the same FingerID and FingerNum
				// that are passed to EnrollEnd here.
				if ((retVal = SYTETORStandard1.EnrollEnd(FingerID, FingerNum, FingerSubNum)) < 0)
				{
					System.Windows.Forms.MessageBox.Show(gv.AppFun.DeviceError(ref retVal));
					return;
				}
	            // gv.Template is pinned so that the control can write the template bytes to its
	            // address.
	            System.Runtime.InteropServices.GCHandle hTemplate = System.Runtime.InteropServices.GCHandle.Alloc(gv.Template, System.Runtime.InteropServices.GCHandleType.Pinned);
	            ptr = hTemplate.AddrOfPinnedObject().ToInt32();

				// Template files are named "<FingerID>-<FingerNum>.dat". Identify and the
				// duplicate check rebuild the same name from the member arrays, so this format
				// must match in all three places.
				uFullPath = ".\\DataBase\\" + Convert.ToString(FingerID) + "-" + Convert.ToString(FingerNum) + ".dat";

				if ((retVal = SYTETORStandard1.TemplateGetFromDB(FingerID, FingerNum, ref ptr)) < 0)
				{
					hTemplate.Free();
					System.Windows.Forms.MessageBox.Show(gv.AppFun.DeviceError(ref retVal));
					return;
				}

	            // The file is written before the duplicate check, because a failed check deletes
	            // it again below.
	            SYTETORStandard1.SaveTemplateToFile(uFullPath, ref ptr);
	            // Released before the duplicate check, which pins gv.Template again with its own
	            // handle.
	            hTemplate.Free();

				// The check runs against members already stored. The new member is added only
				// after it passes.
				if (CheckDuplicateFingerEnroll(FingerID, FingerNum) == false)
				{
					MessageBeep(0x10);
					if (gv.iLanguage == 1)
						this.lbRegistMessage4.Text = "[실패] 동일지문이 이미 등록되어있습니다";
					else
						this.lbRegistMessage4.Text = "[Fail] Same finger already enrolled.";

					// The .dat file written above is removed, so a rejected finger leaves no
					// template file behind.
					File.Delete(uFullPath);
					return;
				}

				// The new member goes in slot iUserTotal, and the count is raised only after the
				// database add succeeds. If the add fails, the slot is overwritten by the next
				// enrollment.
				gv.sUserMemberShipID[gv.iUserTotal] = tbRegistMembershipID.Text;
				gv.sUserFingerID[gv.iUserTotal] = Convert.ToString(FingerID);
				gv.sUserFingerNum[gv.iUserTotal] = Convert.ToString(FingerNum);
				gv.sUserName[gv.iUserTotal] = tbRegistName.Text;
				gv.sUserResidentNumber[gv.iUserTotal] = tbRegistResidentNumber.Text;
				gv.sUserMobilePhone[gv.iUserTotal] = tbRegistMobilePhone.Text;
				gv.sUserAddress[gv.iUserTotal] = tbRegistAddress.Text;
				gv.sUserGender[gv.iUserTotal] = cbGender.Text;

				// If this returns false, no event is logged, the count stays the same and no
				// success message is shown; the handler falls through to finally.
				if (gv.MdbFun.Database_AddiUserIndex(gv.iUserTotal))
				{
					gv.sEventPlace = gv.sPosName;

					if (gv.iLanguage == 1)
						gv.sEventType = "등록";
					else
						gv.sEventType = "Enroll";

					// Each part is zero-padded, so month 3 becomes 03 and hour 9 becomes 09. This
					// gives yyyy-MM-dd and a 24-hour HH:mm:ss.
					gv.sEventDate = String.Format("{0:0000}", System.DateTime.Now.Year) + "-" + String.Format("{0:00}", System.DateTime.Now.Month) + "-" + String.Format("{0:00}", System.DateTime.Now.Day);
					gv.sEventTime = String.Format("{0:00}", System.DateTime.Now.Hour) + ":" + String.Format("{0:00}", System.DateTime.Now.Minute) + ":" + String.Format("{0:00}", System.DateTime.Now.Second);
					// These copies run before the count is raised, while gv.iUserTotal still
					// indexes the new member's slot.
					gv.sEventMemberShipID = gv.sUserMemberShipID[gv.iUserTotal];
					gv.sEventFingerID = gv.sUserFingerID[gv.iUserTotal];
					gv.sEventName = gv.sUserName[gv.iUserTotal];
					gv.sEventResidentNumber = gv.sUserResidentNumber[gv.iUserTotal];
					gv.sEventMobilePhone = gv.sUserMobilePhone[gv.iUserTotal];
					gv.sEventAddress = gv.sUserAddress[gv.iUserTotal];
					gv.sEventGender = gv.sUserGender[gv.iUserTotal];

					// The count is raised before AddEvent and the status text so both reflect the
					// new total.
					gv.iUserTotal = gv.iUserTotal + 1;
					AddEvent();

					if (gv.iLanguage == 1)
						lbIdentifyMsg1.Text = "지문스캐너와 정상 연결되었습니다." + "\r\n" + "등록된 사용자는 " + Convert.ToString(gv.iUserTotal) + "명 입니다." + "\r\n" + "원하는 버튼을 눌러 주십시요 !";
					else
						lbIdentifyMsg1.Text = "Sucessfully Connected to finger print scanner" + "\r\n" + "Total Enrolled User : " + Convert.ToString(gv.iUserTotal) + "\r\n" + "Please press start button !";

					MessageBeep(0);

					lbRegistMessage1.ForeColor = Color.Gray;
					lbRegistMessage2.ForeColor = Color.Gray;
					lbRegistMessage3.ForeColor = Color.Gray;

					if (gv.iLanguage == 1)
						lbRegistMessage4.Text = "[성공] 회원 정보 및 지문이 등록되었습니다.";
					else
						lbRegistMessage4.Text = "[Success] This member is enrolled successfully.";

					if (gv.iLanguage == 1)
						System.Windows.Forms.MessageBox.Show("정상적으로 등록되었습니다.");
					else
						System.Windows.Forms.MessageBox.Show("This member is enrolled successfully");
				}
			}
			finally
			{
				// The finally block always reopens the main database, because the loop in
				// CheckDuplicateFingerEnroll may leave the device opened on a member's .dat file.
				this.SYTETORStandard1.Open("." + @"\DataBase\FingerDatabase.db", 4, -1);

				bProgramExitDisabled = false;
				// The handler always ends in the connected state. Enrollment can only start from
				// that state, because cmdEnroll is enabled only by EnableButtons(true).
				EnableButtons(true);
				this.lbIdentifyMsg1.Visible = true;
				this.pnRegist.Visible = false;
				gv.iEventDisplayedTime = 0;
			}
		}

		/// <summary>
		/// Returns true only when the new template exists and matches no stored member. The device
		/// is reopened on each member's .dat file in turn, and the first match shows that member
		/// and returns false.
		/// </summary>
		private bool CheckDuplicateFingerEnroll(int FingerID, int FingerNum)
		{
			int i;
            int ptr;
			string sUserFingerData;
  
            System.Runtime.InteropServices.GCHandle hTemplate = System.Runtime.InteropServices.GCHandle.Alloc(gv.Template, System.Runtime.InteropServices.GCHandleType.Pinned);
            ptr = hTemplate.AddrOfPinnedObject().ToInt32();

			// The new template is loaded from the database by FingerID and then compared with each
			// member file in turn. If it cannot be loaded, the check also returns false, so the
			// caller takes the same rejection path.
			if (SYTETORStandard1.TemplateGetFromDB(FingerID, FingerNum, ref ptr) < 0)
			{
				hTemplate.Free();
				return false;
			}
			else
			{
				// When gv.iUserTotal is 0 the loop does not run and the method returns true, so
				// the first member is never rejected.
				for (i = 0; i < gv.iUserTotal; i++)
				{
					sUserFingerData = ".\\DataBase\\" + gv.sUserFingerID[i] + "-" + gv.sUserFingerNum[i] + ".dat";
					SYTETORStandard1.Open(sUserFingerData, 4, -1);

					// TemplateVerify returns 0 for a match. Any other value moves on to the next
					// member, and ptr keeps pointing at the same new template.
					if (SYTETORStandard1.TemplateVerify(Convert.ToInt32(gv.sUserFingerID[i]), Convert.ToInt32(gv.sUserFingerNum[i]), ref ptr) == 0)
					{
                        if (gv.iLanguage == 1)
                            MessageBox.Show("중복지문: 회원아이디:" + gv.sUserMemberShipID[i] + "  이름:" + gv.sUserName[i] + "  와 중복되었습니다. 확인하시거나, 다른 손가락으로 등록해 주십시요.");
                        else
                            MessageBox.Show("Duplicated Finger with MemberID :" + gv.sUserMemberShipID[i] + "  Name:" + gv.sUserName[i] + "  Please check");
                        hTemplate.Free();
                        return false;
					}
				}
			}
			hTemplate.Free();
			return true;
		}

		/// <summary>
		/// Reads only the gv.sEvent* fields, so callers must set all of them first. It adds one row
		/// at the top of lvList and appends one line to the day's history file.
		/// </summary>
		private void AddEvent()
		{
			string sTextLine;

			ListViewItem item1 = new ListViewItem();

			// The on-screen list keeps at most 5000 rows. The oldest row (the last one) is
			// dropped, because new events go in at the top.
			if (lvList.Items.Count >= 5000)
				lvList.Items.RemoveAt(lvList.Items.Count - 1);

			// The cells follow the column order set up in Main_Load: place, type, date and time,
			// member ID, name, gender, mobile, resident number, finger ID, then address.
			item1 = lvList.Items.Insert(0, gv.sEventPlace);
			item1.SubItems.Add(gv.sEventType);
			item1.SubItems.Add(gv.sEventDate + " " + gv.sEventTime);
			item1.SubItems.Add(gv.sEventMemberShipID);
			item1.SubItems.Add(gv.sEventName);
			item1.SubItems.Add(gv.sEventGender);
			item1.SubItems.Add(gv.sEventMobilePhone);
 			item1.SubItems.Add(gv.sEventResidentNumber);
			item1.SubItems.Add(gv.sEventFingerID);
			item1.SubItems.Add(gv.sEventAddress);
         
 			// One history file per day, named "H" + the yyyy-MM-dd date. Lines are appended with
 			// comma-separated fields, so a comma inside a field shifts the columns.
 			string fullPath = Application.StartupPath + "\\History\\" + "H" + gv.sEventDate + ".TXT";
			// The file line keeps date and time as separate fields and puts finger ID right after
			// member ID, so its order differs from the list columns.
			sTextLine = gv.sEventPlace + "," + gv.sEventType + "," + gv.sEventDate + "," + gv.sEventTime + "," + gv.sEventMemberShipID + "," + gv.sEventFingerID
                        + "," + gv.sEventName + "," + gv.sEventResidentNumber + "," + gv.sEventMobilePhone + "," + gv.sEventAddress + "," + gv.sEventGender;
			// The file is opened in append mode and closed after one line, so each event is
			// written out as soon as it happens.
			StreamWriter outFile = new StreamWriter(fullPath, true);
			outFile.WriteLine(sTextLine);
			outFile.Close();
		}
		#endregion


		private void cmdIdentify_Click(System.Object sender, System.EventArgs e)
		{
			Identify();
		}

 

		/// <summary>
		/// Runs until stopped or until a capture fails. Each match logs an event plus a line in
		/// HGrantedAccess.TXT, then waits for the finger to lift.
		/// </summary>
		private void Identify()
        {
			int retVal = 0;
			int ptr = 0;

			// Disables every button except Stop. The enabled Stop button also tells Timer1_Tick
			// not to post a second Identify.
			EnableButtonsForOperating();
			
			// Cleared on entry so that a stop from an earlier run does not end this one at once.
			bProcessStopCommand = false;

			while (true)
			{
				Application.DoEvents();

				if (bProcessStopCommand)
					break;

				if (gv.iLanguage == 1)
					lbIdentifyMsg1.Text = "등록된 지문을" + "\r\n" + "스캐너 중앙에 가볍게 누른 후" + "\r\n" + "바로 떼어 주십시요. !!!";
				else
					lbIdentifyMsg1.Text = "Please" + "\r\n" + "Input your enrolled finger" + "\r\n" + "on glass and take off !!!";

				// A stop or capture error leaves the loop and ends identification, unlike a
				// template failure, which only waits for the next touch.
				if (DoCaptureFinger() == false)
					break;


				MessageBeep(0);
				// Shown as a marker while matching runs, then replaced by the member's name on a
				// match or by dashes when no member matches.
				this.lbIdentifyMsg2.Text = "<<<---";
				Application.DoEvents();

				System.Runtime.InteropServices.GCHandle hTemplate = System.Runtime.InteropServices.GCHandle.Alloc(gv.Template, System.Runtime.InteropServices.GCHandleType.Pinned);
				ptr = hTemplate.AddrOfPinnedObject().ToInt32();
				// A template that cannot be built from the image shows the error and waits for the
				// next touch instead of ending identification.
				if ((retVal = SYTETORStandard1.TemplateGetFromImage(ref ptr)) < 0)
				{
					hTemplate.Free();
					lbIdentifyMsg1.Text = gv.AppFun.DeviceError(ref retVal);
					continue;
				}

				bool bIdentified = false;

				// Members are checked one by one against their own .dat file, and the first match
				// wins, so identification time grows with the member count.
				for (int i = 0; i < gv.iUserTotal; i++)
				{
                    string uFullPath;

					uFullPath = ".\\DataBase\\" + gv.sUserFingerID[i] + "-" + gv.sUserFingerNum[i] + ".dat";
 
					SYTETORStandard1.Open(uFullPath, 4, -1);

					// ptr still points at the pinned template built from this touch, so that one
					// template is checked against every member's file until one returns 0.
					retVal = SYTETORStandard1.TemplateVerify(Convert.ToInt32(gv.sUserFingerID[i]), Convert.ToInt32(gv.sUserFingerNum[i]), ref ptr);
           
					if (retVal == 0)
					{
						MessageBeep(0);

						// i is never negative here, so this condition always holds.
						if (i >= 0)
						{
							gv.iEventDisplayedTime = 0;

							lbIdentifyMsg2.Text = gv.sUserName[i];

							Application.DoEvents();

							gv.sEventPlace = gv.sPosName;

							if (gv.iLanguage == 1)
								gv.sEventType = "인증";
							else
								gv.sEventType = "Access";

							gv.sEventDate = String.Format("{0:0000}", System.DateTime.Now.Year) + "-" + String.Format("{0:00}", System.DateTime.Now.Month) + "-" + String.Format("{0:00}", System.DateTime.Now.Day);
							gv.sEventTime = String.Format("{0:00}", System.DateTime.Now.Hour) + ":" + String.Format("{0:00}", System.DateTime.Now.Minute) + ":" + String.Format("{0:00}", System.DateTime.Now.Second);
							gv.sEventMemberShipID = gv.sUserMemberShipID[i];
							gv.sEventFingerID = gv.sUserFingerID[i];
							gv.sEventName = gv.sUserName[i];
							gv.sEventResidentNumber = gv.sUserResidentNumber[i];
							gv.sEventMobilePhone = gv.sUserMobilePhone[i];
							gv.sEventAddress = gv.sUserAddress[i];
							gv.sEventGender = gv.sUserGender[i];

							AddEvent();
                            // A separate cumulative file, apart from the daily history, with one
                            // line per granted access and the date and time first.
                            string GrantedAccessFullPath = Application.StartupPath + "\\History\\" + "HGrantedAccess.TXT";
   							string sTextLine = gv.sEventDate + "," + gv.sEventTime + "," + "Access Granted,"
                                               + gv.sEventMemberShipID + "," + gv.sEventName + "," + gv.sEventResidentNumber + "," + gv.sEventMobilePhone + ","
                                               + gv.sEventAddress + "," + gv.sEventGender;

							StreamWriter outFile = new StreamWriter(GrantedAccessFullPath, true);
							outFile.WriteLine(sTextLine);
							outFile.Close();

							Application.DoEvents();
							// Waiting for the finger to lift stops one touch from being logged as
							// several visits.
							DoWaitForTakeOff();

							gv.iEventDisplayedTime = 0;

							bIdentified = true;
							break;
						}
					}
				}

				// Released once per pass whether or not a member matched; the continue path above
				// releases it separately.
				hTemplate.Free();

				if (bIdentified == false)
				{
					gv.iEventDisplayedTime = 0;
					this.lbIdentifyMsg2.Text = "-----";
				}
			}

			// The per-member loop may leave the device on a .dat file, so the main database is
			// reopened before the buttons are handed back.
			SYTETORStandard1.Open("." + @"\DataBase\FingerDatabase.db", 4, -1);

			EnableButtons(true);

			if (gv.iLanguage == 1)
				lbIdentifyMsg1.Text = "출결 지문인식 동작 중지" + "\r\n" + "다시 시작버튼을 누르십시요.";
			else
				lbIdentifyMsg1.Text = "Identify is stopped" + "\r\n" + "Please start again";
		}

		private void btStop_Click(object sender, EventArgs e)
		{
			// Only the flag is set here. The running loop sees it on its next pass and restores
			// the buttons itself.
			bProcessStopCommand = true;

			MessageBeep(0);
			lbIdentifyMsg1.Text = "Stopped!";
			gv.iEventDisplayedTime = 0;
		}

		private void btManagement_Click(object sender, EventArgs e)
		{
			POINTAPI ptCursor = new POINTAPI();

			GetCursorPos(ref ptCursor);
			// The menu opens just below the cursor and 174 pixels to its left.
			this.btManagement.ContextMenuStrip.Show(ptCursor.x - 174, ptCursor.y + 2);
		}

		private void menuViewMember_Click(System.Object sender, System.EventArgs e)
		{
			System.Windows.Forms.Form vuForm = new ViewUser();

            // bMenuIn keeps the timer from restarting identification while a modal dialog is open.
            bMenuIn = true;
			vuForm.ShowDialog();
            bMenuIn = false;
			// Reset after the dialog closes, so the automatic restart waits its full 8 seconds
			// instead of firing on the next tick.
			gv.iEventDisplayedTime = 0;
		}

		private void menuViewEvent_Click(System.Object sender, System.EventArgs e)
		{
			System.Windows.Forms.Form veForm = new ViewEvent();

            bMenuIn = true;
			veForm.ShowDialog();
            bMenuIn = false;
			gv.iEventDisplayedTime = 0;
		}

		private void menuSetup_Click(System.Object sender, System.EventArgs e)
		{
			System.Windows.Forms.Form sForm = new Setup();

            bMenuIn = true;
			sForm.ShowDialog();
            bMenuIn = false;
			gv.iEventDisplayedTime = 0;
		}

		/// <summary>
		/// Loads the member list that Identify and the duplicate check loop over, reads the MAC
		/// address and checks the program password, hiding lbDemo when the check passes. It then
		/// applies the interface text and the list columns.
		/// </summary>
		private void Main_Load(object sender, EventArgs e)
		{
			gv.MdbFun.Database_GetUserList();

			gv.sPCMacAddress = gv.LibFun.GetMacAddress();

			gv.bProgramValid = gv.AppFun.CheckProgramPassword();

			if (gv.bProgramValid)
				lbDemo.Visible = false;


			// The language is forced to 1 here, so the English branches below never run unless
			// this line changes.
			gv.iLanguage = 1;

			if (gv.iLanguage == 1)
			{
				this.Text = "지문인식 회원관리 프로그램(멤버쉽) V111";

				this.btIdentify.Text = "인증 시작";
				this.btStop.Text = "인증 중지";

				this.cmdEnroll.Text = "회원 등록";
				this.btManagement.Text = "회원 관리";

				this.lbTitle.Text = "지문인증 회원관리";

				this.cmdOpen.Text = "스캐너 연결";
				this.cmdClose.Text = "해제";

				this.lbRegTitle.Text = "새로운 회원등록";
				this.btRegistExit.Text = "닫기";

				this.lbReg1.Text = "회원 아이디";
				this.lbReg2.Text = "이름";
				this.lbReg3.Text = "주민번호";
				this.lbReg4.Text = "핸드폰";
				this.lbReg5.Text = "주소";
				this.lbReg6.Text = "성별";

				this.cbGender.Items.Clear();
				this.cbGender.Items.Add("남자");
				this.cbGender.Items.Add("여자");

				this.btRegistConfirm.Text = "지문입력 시작";

				this.lbRegistMessage1.Text = "1. [첫번째] 등록할 지문을 스캐너에 터치하십시요 !";
				this.lbRegistMessage2.Text = "2. [두번째] 동일한 지문을 스캐너에 터치하십시요 !";
				this.lbRegistMessage3.Text = "3. [세번째] 동일한 지문을 스캐너에 터치하십시요 !";

				this.menuViewMember.Text = "등록회원 관리";
				this.menuViewEvent.Text = "이벤트 검색";
				this.menuSetup.Text = "초기설정";

				lvList.Clear();
				lvList.Columns.Add("장소", 0, System.Windows.Forms.HorizontalAlignment.Left);
				// Widths are percentages of the list's current width using integer math. With the
				// 837-pixel list, 8% gives 837 * 8 / 100 = 66 pixels.
				lvList.Columns.Add("이벤트", lvList.Size.Width * 8 / 100, System.Windows.Forms.HorizontalAlignment.Left);
				lvList.Columns.Add("시간", lvList.Size.Width * 18 / 100, System.Windows.Forms.HorizontalAlignment.Left);
				lvList.Columns.Add("회원번호", lvList.Size.Width * 10 / 100, System.Windows.Forms.HorizontalAlignment.Left);
				lvList.Columns.Add("이름", lvList.Size.Width * 14 / 100, System.Windows.Forms.HorizontalAlignment.Left);
				lvList.Columns.Add("성별", lvList.Size.Width * 8 / 100, System.Windows.Forms.HorizontalAlignment.Left);
				lvList.Columns.Add("핸드폰", lvList.Size.Width * 12 / 100, System.Windows.Forms.HorizontalAlignment.Left);
				lvList.Columns.Add("주민번호", lvList.Size.Width * 13 / 100, System.Windows.Forms.HorizontalAlignment.Left);
				// Zero-width columns keep place and finger ID in the row data without showing
				// them. A width of -2 sizes the last column to fill the rest of the list.
				lvList.Columns.Add("지문번호", 0, System.Windows.Forms.HorizontalAlignment.Left);
				lvList.Columns.Add("주소", -2, System.Windows.Forms.HorizontalAlignment.Left);

			}
			else
			{
				this.cbGender.Items.Clear();
				this.cbGender.Items.Add("Male");
				this.cbGender.Items.Add("Female");

				lvList.Clear();
				lvList.Columns.Add("Place", 0, System.Windows.Forms.HorizontalAlignment.Left);
				lvList.Columns.Add("Event", lvList.Size.Width * 8 / 100, System.Windows.Forms.HorizontalAlignment.Left);
				lvList.Columns.Add("Time", lvList.Size.Width * 18 / 100, System.Windows.Forms.HorizontalAlignment.Left);
				lvList.Columns.Add("MemberID", lvList.Size.Width * 10 / 100, System.Windows.Forms.HorizontalAlignment.Left);
				lvList.Columns.Add("Name", lvList.Size.Width * 14 / 100, System.Windows.Forms.HorizontalAlignment.Left);
				lvList.Columns.Add("Gender", lvList.Size.Width * 8 / 100, System.Windows.Forms.HorizontalAlignment.Left);
				lvList.Columns.Add("Mobile", lvList.Size.Width * 12 / 100, System.Windows.Forms.HorizontalAlignment.Left);
				lvList.Columns.Add("Social Number", lvList.Size.Width * 13 / 100, System.Windows.Forms.HorizontalAlignment.Left);
				lvList.Columns.Add("FingerID", 0, System.Windows.Forms.HorizontalAlignment.Left);
				lvList.Columns.Add("Address", -2, System.Windows.Forms.HorizontalAlignment.Left);
			}
  
			// The form starts in the disconnected state; the first Timer1 tick opens the device.
			EnableButtons(false);

			Picture1.BackColor = Color.Black;
		}

		private void Main_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Closing is refused while an operation runs or enrollment is in progress, because
			// those loops are still pumping messages inside DoEvents and still using the scanner.
			if (this.btStop.Enabled == true || bProgramExitDisabled == true)
			{
				// The close is cancelled without any message, so the user must press Stop or
				// finish the enrollment first.
				e.Cancel = true;
			}
            else    
              SYTETORStandard1.Close();
		}
		/// <summary>
		/// Static, so the auto-start happens once per process, not once per form.
		/// </summary>
		static int iStarted = 0;

		private void Timer1_Tick(object sender, EventArgs e)
		{
			// iStarted makes the first tick the only one that opens the device and starts
			// identifying. Identify is posted to run after this tick returns (in its own DoEvents
			// loop), because Mono fires no tick of a timer whose previous tick hasn't returned.
			if(iStarted == 0)
            {
                iStarted = 1;
                // If the open fails, iStarted stays 1 and no later tick retries, so Connect is
                // then the only way to open the device.
                if(OpenDevice() == true)
				  BeginInvoke(new MethodInvoker(Identify));
 
            }

			// The date and time labels refresh on every tick, about 2.5 times a second.
			lbDate.Text = String.Format("{0:0000}", System.DateTime.Now.Year) + "-" + String.Format("{0:00}", System.DateTime.Now.Month) + "-" + String.Format("{0:00}", System.DateTime.Now.Day);
			lbTime.Text = String.Format("{0:00}", System.DateTime.Now.Hour) + ":" + String.Format("{0:00}", System.DateTime.Now.Minute) + ":" + String.Format("{0:00}", System.DateTime.Now.Second);
  
			// iEventDisplayedTime counts up by the 400 ms timer interval and stops growing at
			// 100000, so it cannot overflow however long the form stays idle. Any event sets it
			// back to 0 to restart the display delay.
			if (gv.iEventDisplayedTime < 100000)
			{
				// Starting from 0, the counter reaches exactly 100000 after 250 ticks (100
				// seconds). Every reset sets it to 0, so its value is always a multiple of 400.
				gv.iEventDisplayedTime = gv.iEventDisplayedTime + 400;
			}

			// After 5000 counted ms (13 ticks of 400) the last scan image and name are cleared.
			if (gv.iEventDisplayedTime >= 5000)
			{
				if (Picture1.Image != null)
					Picture1.Image.Dispose();
				Picture1.Image = null;
				lbIdentifyMsg2.Text = "-----";
			}

			// After 8000 counted ms (20 ticks), identification restarts by itself, but only while
			// the scanner is connected, no operation is running (Stop disabled) and no management
			// dialog is open.
			if (gv.iEventDisplayedTime >= 8000)
			{
				// Identify is posted with BeginInvoke, as on the first start, so this tick returns
				// before Identify's loop begins. Once Identify enables Stop, later ticks skip this
				// branch.
				if ((this.btIdentify.Enabled == true && this.btStop.Enabled == false) && bMenuIn == false)
				{
					BeginInvoke(new MethodInvoker(Identify));
				}
			}
		 
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout code. Besides building the controls, it wires the click handlers, sets
		/// Timer1 to a 400 ms interval and enables it, and adds the scanner control to the form
		/// only when the Mono runtime type is not found.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Main));
			this.cmdClose = new System.Windows.Forms.Button();
			this.lbDate = new System.Windows.Forms.Label();
			this.lbIdentifyMsg1 = new System.Windows.Forms.Label();
			this.Timer1 = new System.Windows.Forms.Timer(this.components);
			this.lbTime = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.lbTitle = new System.Windows.Forms.Label();
			this.panel3 = new System.Windows.Forms.Panel();
			this.panel5 = new System.Windows.Forms.Panel();
			this.lbIdentifyMsg2 = new System.Windows.Forms.Label();
			this.Picture1 = new System.Windows.Forms.PictureBox();
			this.pnRegist = new System.Windows.Forms.Panel();
			this.button6 = new System.Windows.Forms.Button();
			this.cbGender = new System.Windows.Forms.ComboBox();
			this.tbRegistMembershipID = new System.Windows.Forms.TextBox();
			this.btRegistExit = new System.Windows.Forms.Button();
			this.lbRegistMessage4 = new System.Windows.Forms.Label();
			this.lbRegistMessage3 = new System.Windows.Forms.Label();
			this.lbRegistMessage2 = new System.Windows.Forms.Label();
			this.lbRegistMessage1 = new System.Windows.Forms.Label();
			this.btRegistConfirm = new System.Windows.Forms.Button();
			this.lbReg6 = new System.Windows.Forms.Label();
			this.tbRegistAddress = new System.Windows.Forms.TextBox();
			this.lbReg5 = new System.Windows.Forms.Label();
			this.tbRegistMobilePhone = new System.Windows.Forms.TextBox();
			this.lbReg4 = new System.Windows.Forms.Label();
			this.tbRegistResidentNumber = new System.Windows.Forms.TextBox();
			this.lbReg3 = new System.Windows.Forms.Label();
			this.tbRegistName = new System.Windows.Forms.TextBox();
			this.lbReg2 = new System.Windows.Forms.Label();
			this.lbReg1 = new System.Windows.Forms.Label();
			this.lbRegTitle = new System.Windows.Forms.Label();
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.menuViewMember = new System.Windows.Forms.ToolStripMenuItem();
			this.menuViewEvent = new System.Windows.Forms.ToolStripMenuItem();
			this.menuSetup = new System.Windows.Forms.ToolStripMenuItem();
			this.btIdentify = new System.Windows.Forms.Button();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.btStop = new System.Windows.Forms.Button();
			this.cmdEnroll = new System.Windows.Forms.Button();
			this.cmdOpen = new System.Windows.Forms.Button();
			this.btManagement = new System.Windows.Forms.Button();
			this.lvList = new System.Windows.Forms.ListView();
			this.lbDemo = new System.Windows.Forms.Label();
			this.SYTETORStandard1 = new AxJaldeZo.AxSYTETORStandard();
			this.button1 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.button3 = new System.Windows.Forms.Button();
			this.button4 = new System.Windows.Forms.Button();
			this.button5 = new System.Windows.Forms.Button();
			this.panel1.SuspendLayout();
			this.panel3.SuspendLayout();
			this.panel5.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.Picture1)).BeginInit();
			this.pnRegist.SuspendLayout();
			this.contextMenuStrip1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.SYTETORStandard1)).BeginInit();
			this.SuspendLayout();
			// 
			// cmdClose
			// 
			this.cmdClose.BackColor = System.Drawing.SystemColors.Control;
			this.cmdClose.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdClose.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdClose.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdClose.Location = new System.Drawing.Point(176, 271);
			this.cmdClose.Name = "cmdClose";
			this.cmdClose.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdClose.Size = new System.Drawing.Size(63, 30);
			this.cmdClose.TabIndex = 28;
			this.cmdClose.Text = "Discon";
			this.cmdClose.UseVisualStyleBackColor = false;
			this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
			// 
			// lbDate
			// 
			this.lbDate.Cursor = System.Windows.Forms.Cursors.Default;
			this.lbDate.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbDate.ForeColor = System.Drawing.Color.White;
			this.lbDate.Location = new System.Drawing.Point(0, 4);
			this.lbDate.Name = "lbDate";
			this.lbDate.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lbDate.Size = new System.Drawing.Size(121, 31);
			this.lbDate.TabIndex = 38;
			this.lbDate.Text = "2000-00-00";
			this.lbDate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lbIdentifyMsg1
			// 
			this.lbIdentifyMsg1.BackColor = System.Drawing.SystemColors.Control;
			this.lbIdentifyMsg1.Cursor = System.Windows.Forms.Cursors.Default;
			this.lbIdentifyMsg1.Font = new System.Drawing.Font("Arial", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbIdentifyMsg1.ForeColor = System.Drawing.Color.Blue;
			this.lbIdentifyMsg1.Location = new System.Drawing.Point(475, 83);
			this.lbIdentifyMsg1.Name = "lbIdentifyMsg1";
			this.lbIdentifyMsg1.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lbIdentifyMsg1.Size = new System.Drawing.Size(373, 148);
			this.lbIdentifyMsg1.TabIndex = 30;
			this.lbIdentifyMsg1.Text = "-----";
			// 
			// Timer1
			// 
			this.Timer1.Enabled = true;
			this.Timer1.Interval = 400;
			this.Timer1.Tick += new System.EventHandler(this.Timer1_Tick);
			// 
			// lbTime
			// 
			this.lbTime.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
			this.lbTime.Cursor = System.Windows.Forms.Cursors.Default;
			this.lbTime.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbTime.ForeColor = System.Drawing.Color.Yellow;
			this.lbTime.Location = new System.Drawing.Point(118, 4);
			this.lbTime.Name = "lbTime";
			this.lbTime.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lbTime.Size = new System.Drawing.Size(102, 31);
			this.lbTime.TabIndex = 46;
			this.lbTime.Text = "00:00:00";
			this.lbTime.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel1.Controls.Add(this.lbDate);
			this.panel1.Controls.Add(this.lbTime);
			this.panel1.Location = new System.Drawing.Point(12, 170);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(227, 47);
			this.panel1.TabIndex = 47;
			// 
			// lbTitle
			// 
			this.lbTitle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
			this.lbTitle.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lbTitle.Cursor = System.Windows.Forms.Cursors.Default;
			this.lbTitle.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbTitle.ForeColor = System.Drawing.Color.Black;
			this.lbTitle.Location = new System.Drawing.Point(12, 213);
			this.lbTitle.Name = "lbTitle";
			this.lbTitle.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lbTitle.Size = new System.Drawing.Size(227, 54);
			this.lbTitle.TabIndex = 47;
			this.lbTitle.Text = "Figerprint Membership";
			this.lbTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// panel3
			// 
			this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel3.Controls.Add(this.panel5);
			this.panel3.Controls.Add(this.Picture1);
			this.panel3.Location = new System.Drawing.Point(246, 12);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(223, 289);
			this.panel3.TabIndex = 50;
			// 
			// panel5
			// 
			this.panel5.BackColor = System.Drawing.Color.Black;
			this.panel5.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel5.Controls.Add(this.lbIdentifyMsg2);
			this.panel5.Location = new System.Drawing.Point(0, 218);
			this.panel5.Name = "panel5";
			this.panel5.Size = new System.Drawing.Size(220, 68);
			this.panel5.TabIndex = 38;
			// 
			// lbIdentifyMsg2
			// 
			this.lbIdentifyMsg2.BackColor = System.Drawing.Color.Black;
			this.lbIdentifyMsg2.Cursor = System.Windows.Forms.Cursors.Default;
			this.lbIdentifyMsg2.Font = new System.Drawing.Font("Arial", 27.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbIdentifyMsg2.ForeColor = System.Drawing.Color.Yellow;
			this.lbIdentifyMsg2.Location = new System.Drawing.Point(-2, 1);
			this.lbIdentifyMsg2.Name = "lbIdentifyMsg2";
			this.lbIdentifyMsg2.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lbIdentifyMsg2.Size = new System.Drawing.Size(218, 54);
			this.lbIdentifyMsg2.TabIndex = 30;
			this.lbIdentifyMsg2.Text = "-----";
			this.lbIdentifyMsg2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// Picture1
			// 
			this.Picture1.BackColor = System.Drawing.Color.Black;
			this.Picture1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.Picture1.Cursor = System.Windows.Forms.Cursors.Default;
			this.Picture1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Picture1.Location = new System.Drawing.Point(0, 0);
			this.Picture1.Name = "Picture1";
			this.Picture1.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.Picture1.Size = new System.Drawing.Size(220, 220);
			this.Picture1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.Picture1.TabIndex = 29;
			this.Picture1.TabStop = false;
			// 
			// pnRegist
			// 
			this.pnRegist.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnRegist.Controls.Add(this.button6);
			this.pnRegist.Controls.Add(this.cbGender);
			this.pnRegist.Controls.Add(this.tbRegistMembershipID);
			this.pnRegist.Controls.Add(this.btRegistExit);
			this.pnRegist.Controls.Add(this.lbRegistMessage4);
			this.pnRegist.Controls.Add(this.lbRegistMessage3);
			this.pnRegist.Controls.Add(this.lbRegistMessage2);
			this.pnRegist.Controls.Add(this.lbRegistMessage1);
			this.pnRegist.Controls.Add(this.btRegistConfirm);
			this.pnRegist.Controls.Add(this.lbReg6);
			this.pnRegist.Controls.Add(this.tbRegistAddress);
			this.pnRegist.Controls.Add(this.lbReg5);
			this.pnRegist.Controls.Add(this.tbRegistMobilePhone);
			this.pnRegist.Controls.Add(this.lbReg4);
			this.pnRegist.Controls.Add(this.tbRegistResidentNumber);
			this.pnRegist.Controls.Add(this.lbReg3);
			this.pnRegist.Controls.Add(this.tbRegistName);
			this.pnRegist.Controls.Add(this.lbReg2);
			this.pnRegist.Controls.Add(this.lbReg1);
			this.pnRegist.Controls.Add(this.lbRegTitle);
			this.pnRegist.Location = new System.Drawing.Point(493, 83);
			this.pnRegist.Name = "pnRegist";
			this.pnRegist.Size = new System.Drawing.Size(355, 408);
			this.pnRegist.TabIndex = 50;
			this.pnRegist.Visible = false;
			// 
			// button6
			// 
			this.button6.BackColor = System.Drawing.SystemColors.Control;
			this.button6.BackgroundImage = global::SB1001U_CSharp.Properties.Resources.Button_I_Cancel;
			this.button6.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.button6.Cursor = System.Windows.Forms.Cursors.Default;
			this.button6.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.button6.ForeColor = System.Drawing.SystemColors.ControlText;
			this.button6.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.button6.Location = new System.Drawing.Point(230, 11);
			this.button6.Name = "button6";
			this.button6.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.button6.Size = new System.Drawing.Size(36, 30);
			this.button6.TabIndex = 69;
			this.button6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.button6.UseVisualStyleBackColor = false;
			// 
			// cbGender
			// 
			this.cbGender.AutoCompleteCustomSource.AddRange(new string[] {
            "남자"});
			this.cbGender.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
			this.cbGender.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.cbGender.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbGender.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cbGender.FormattingEnabled = true;
			this.cbGender.Items.AddRange(new object[] {
            "남자",
            "여자"});
			this.cbGender.Location = new System.Drawing.Point(119, 192);
			this.cbGender.Name = "cbGender";
			this.cbGender.Size = new System.Drawing.Size(223, 23);
			this.cbGender.TabIndex = 68;
			// 
			// tbRegistMembershipID
			// 
			this.tbRegistMembershipID.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.tbRegistMembershipID.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tbRegistMembershipID.Location = new System.Drawing.Point(119, 51);
			this.tbRegistMembershipID.Name = "tbRegistMembershipID";
			this.tbRegistMembershipID.Size = new System.Drawing.Size(223, 22);
			this.tbRegistMembershipID.TabIndex = 1;
			// 
			// btRegistExit
			// 
			this.btRegistExit.BackColor = System.Drawing.SystemColors.Control;
			this.btRegistExit.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.btRegistExit.Cursor = System.Windows.Forms.Cursors.Default;
			this.btRegistExit.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btRegistExit.ForeColor = System.Drawing.SystemColors.ControlText;
			this.btRegistExit.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btRegistExit.Location = new System.Drawing.Point(265, 11);
			this.btRegistExit.Name = "btRegistExit";
			this.btRegistExit.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.btRegistExit.Size = new System.Drawing.Size(77, 30);
			this.btRegistExit.TabIndex = 67;
			this.btRegistExit.Text = "Exit";
			this.btRegistExit.UseVisualStyleBackColor = false;
			this.btRegistExit.Click += new System.EventHandler(this.btRegistExit_Click);
			// 
			// lbRegistMessage4
			// 
			this.lbRegistMessage4.BackColor = System.Drawing.SystemColors.Control;
			this.lbRegistMessage4.Cursor = System.Windows.Forms.Cursors.Default;
			this.lbRegistMessage4.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbRegistMessage4.ForeColor = System.Drawing.Color.Red;
			this.lbRegistMessage4.Location = new System.Drawing.Point(24, 360);
			this.lbRegistMessage4.Name = "lbRegistMessage4";
			this.lbRegistMessage4.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lbRegistMessage4.Size = new System.Drawing.Size(311, 25);
			this.lbRegistMessage4.TabIndex = 66;
			this.lbRegistMessage4.Text = "-----";
			this.lbRegistMessage4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lbRegistMessage3
			// 
			this.lbRegistMessage3.BackColor = System.Drawing.SystemColors.Control;
			this.lbRegistMessage3.Cursor = System.Windows.Forms.Cursors.Default;
			this.lbRegistMessage3.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbRegistMessage3.ForeColor = System.Drawing.Color.Black;
			this.lbRegistMessage3.Location = new System.Drawing.Point(15, 329);
			this.lbRegistMessage3.Name = "lbRegistMessage3";
			this.lbRegistMessage3.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lbRegistMessage3.Size = new System.Drawing.Size(327, 25);
			this.lbRegistMessage3.TabIndex = 65;
			this.lbRegistMessage3.Text = "3. [Third] Please touch same finger again !";
			this.lbRegistMessage3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lbRegistMessage2
			// 
			this.lbRegistMessage2.BackColor = System.Drawing.SystemColors.Control;
			this.lbRegistMessage2.Cursor = System.Windows.Forms.Cursors.Default;
			this.lbRegistMessage2.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbRegistMessage2.ForeColor = System.Drawing.Color.Black;
			this.lbRegistMessage2.Location = new System.Drawing.Point(15, 302);
			this.lbRegistMessage2.Name = "lbRegistMessage2";
			this.lbRegistMessage2.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lbRegistMessage2.Size = new System.Drawing.Size(340, 25);
			this.lbRegistMessage2.TabIndex = 64;
			this.lbRegistMessage2.Text = "2. [Second] Please touch same finger again !";
			this.lbRegistMessage2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lbRegistMessage1
			// 
			this.lbRegistMessage1.BackColor = System.Drawing.SystemColors.Control;
			this.lbRegistMessage1.Cursor = System.Windows.Forms.Cursors.Default;
			this.lbRegistMessage1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbRegistMessage1.ForeColor = System.Drawing.Color.Black;
			this.lbRegistMessage1.Location = new System.Drawing.Point(15, 277);
			this.lbRegistMessage1.Name = "lbRegistMessage1";
			this.lbRegistMessage1.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lbRegistMessage1.Size = new System.Drawing.Size(327, 25);
			this.lbRegistMessage1.TabIndex = 63;
			this.lbRegistMessage1.Text = "1. [First] Please touch your finger to Scanner !";
			this.lbRegistMessage1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btRegistConfirm
			// 
			this.btRegistConfirm.BackColor = System.Drawing.SystemColors.Control;
			this.btRegistConfirm.Cursor = System.Windows.Forms.Cursors.Default;
			this.btRegistConfirm.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btRegistConfirm.ForeColor = System.Drawing.SystemColors.ControlText;
			this.btRegistConfirm.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btRegistConfirm.Location = new System.Drawing.Point(18, 244);
			this.btRegistConfirm.Name = "btRegistConfirm";
			this.btRegistConfirm.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.btRegistConfirm.Size = new System.Drawing.Size(191, 30);
			this.btRegistConfirm.TabIndex = 62;
			this.btRegistConfirm.Text = "Finger Input Start";
			this.btRegistConfirm.UseVisualStyleBackColor = false;
			this.btRegistConfirm.Click += new System.EventHandler(this.btRegistConfirm_Click);
			// 
			// lbReg6
			// 
			this.lbReg6.BackColor = System.Drawing.SystemColors.Control;
			this.lbReg6.Cursor = System.Windows.Forms.Cursors.Default;
			this.lbReg6.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbReg6.ForeColor = System.Drawing.Color.Black;
			this.lbReg6.Location = new System.Drawing.Point(15, 191);
			this.lbReg6.Name = "lbReg6";
			this.lbReg6.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lbReg6.Size = new System.Drawing.Size(90, 25);
			this.lbReg6.TabIndex = 59;
			this.lbReg6.Text = "Gender";
			this.lbReg6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// tbRegistAddress
			// 
			this.tbRegistAddress.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.tbRegistAddress.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.tbRegistAddress.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tbRegistAddress.Location = new System.Drawing.Point(119, 163);
			this.tbRegistAddress.Name = "tbRegistAddress";
			this.tbRegistAddress.Size = new System.Drawing.Size(223, 22);
			this.tbRegistAddress.TabIndex = 58;
			// 
			// lbReg5
			// 
			this.lbReg5.BackColor = System.Drawing.SystemColors.Control;
			this.lbReg5.Cursor = System.Windows.Forms.Cursors.Default;
			this.lbReg5.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbReg5.ForeColor = System.Drawing.Color.Black;
			this.lbReg5.Location = new System.Drawing.Point(15, 163);
			this.lbReg5.Name = "lbReg5";
			this.lbReg5.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lbReg5.Size = new System.Drawing.Size(90, 25);
			this.lbReg5.TabIndex = 57;
			this.lbReg5.Text = "Address";
			this.lbReg5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// tbRegistMobilePhone
			// 
			this.tbRegistMobilePhone.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.tbRegistMobilePhone.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.tbRegistMobilePhone.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tbRegistMobilePhone.Location = new System.Drawing.Point(119, 135);
			this.tbRegistMobilePhone.Name = "tbRegistMobilePhone";
			this.tbRegistMobilePhone.Size = new System.Drawing.Size(223, 22);
			this.tbRegistMobilePhone.TabIndex = 56;
			// 
			// lbReg4
			// 
			this.lbReg4.BackColor = System.Drawing.SystemColors.Control;
			this.lbReg4.Cursor = System.Windows.Forms.Cursors.Default;
			this.lbReg4.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbReg4.ForeColor = System.Drawing.Color.Black;
			this.lbReg4.Location = new System.Drawing.Point(15, 135);
			this.lbReg4.Name = "lbReg4";
			this.lbReg4.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lbReg4.Size = new System.Drawing.Size(82, 25);
			this.lbReg4.TabIndex = 55;
			this.lbReg4.Text = "Mobile";
			this.lbReg4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// tbRegistResidentNumber
			// 
			this.tbRegistResidentNumber.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
			this.tbRegistResidentNumber.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.tbRegistResidentNumber.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tbRegistResidentNumber.Location = new System.Drawing.Point(119, 107);
			this.tbRegistResidentNumber.Name = "tbRegistResidentNumber";
			this.tbRegistResidentNumber.Size = new System.Drawing.Size(223, 22);
			this.tbRegistResidentNumber.TabIndex = 54;
			// 
			// lbReg3
			// 
			this.lbReg3.BackColor = System.Drawing.SystemColors.Control;
			this.lbReg3.Cursor = System.Windows.Forms.Cursors.Default;
			this.lbReg3.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbReg3.ForeColor = System.Drawing.Color.Black;
			this.lbReg3.Location = new System.Drawing.Point(15, 107);
			this.lbReg3.Name = "lbReg3";
			this.lbReg3.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lbReg3.Size = new System.Drawing.Size(105, 25);
			this.lbReg3.TabIndex = 53;
			this.lbReg3.Text = "Social Number";
			this.lbReg3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// tbRegistName
			// 
			this.tbRegistName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.tbRegistName.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tbRegistName.Location = new System.Drawing.Point(119, 79);
			this.tbRegistName.Name = "tbRegistName";
			this.tbRegistName.Size = new System.Drawing.Size(223, 22);
			this.tbRegistName.TabIndex = 52;
			// 
			// lbReg2
			// 
			this.lbReg2.BackColor = System.Drawing.SystemColors.Control;
			this.lbReg2.Cursor = System.Windows.Forms.Cursors.Default;
			this.lbReg2.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbReg2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
			this.lbReg2.Location = new System.Drawing.Point(15, 79);
			this.lbReg2.Name = "lbReg2";
			this.lbReg2.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lbReg2.Size = new System.Drawing.Size(90, 25);
			this.lbReg2.TabIndex = 51;
			this.lbReg2.Text = "Name";
			this.lbReg2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lbReg1
			// 
			this.lbReg1.BackColor = System.Drawing.SystemColors.Control;
			this.lbReg1.Cursor = System.Windows.Forms.Cursors.Default;
			this.lbReg1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbReg1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
			this.lbReg1.Location = new System.Drawing.Point(15, 51);
			this.lbReg1.Name = "lbReg1";
			this.lbReg1.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lbReg1.Size = new System.Drawing.Size(90, 25);
			this.lbReg1.TabIndex = 49;
			this.lbReg1.Text = "Member ID";
			this.lbReg1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lbRegTitle
			// 
			this.lbRegTitle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
			this.lbRegTitle.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lbRegTitle.Cursor = System.Windows.Forms.Cursors.Default;
			this.lbRegTitle.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbRegTitle.ForeColor = System.Drawing.Color.Black;
			this.lbRegTitle.Location = new System.Drawing.Point(6, 11);
			this.lbRegTitle.Name = "lbRegTitle";
			this.lbRegTitle.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lbRegTitle.Size = new System.Drawing.Size(218, 30);
			this.lbRegTitle.TabIndex = 48;
			this.lbRegTitle.Text = "New Member";
			this.lbRegTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuViewMember,
            this.menuViewEvent,
            this.menuSetup});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.contextMenuStrip1.Size = new System.Drawing.Size(216, 70);
			this.contextMenuStrip1.Text = "초기설정";
			// 
			// menuViewMember
			// 
			this.menuViewMember.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.menuViewMember.Name = "menuViewMember";
			this.menuViewMember.Size = new System.Drawing.Size(215, 22);
			this.menuViewMember.Text = "Member management";
			this.menuViewMember.Click += new System.EventHandler(this.menuViewMember_Click);
			// 
			// menuViewEvent
			// 
			this.menuViewEvent.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.menuViewEvent.Name = "menuViewEvent";
			this.menuViewEvent.Size = new System.Drawing.Size(215, 22);
			this.menuViewEvent.Text = "View Event";
			this.menuViewEvent.Click += new System.EventHandler(this.menuViewEvent_Click);
			// 
			// menuSetup
			// 
			this.menuSetup.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.menuSetup.Name = "menuSetup";
			this.menuSetup.Size = new System.Drawing.Size(215, 22);
			this.menuSetup.Text = "Setup";
			this.menuSetup.Click += new System.EventHandler(this.menuSetup_Click);
			// 
			// btIdentify
			// 
			this.btIdentify.BackColor = System.Drawing.SystemColors.Control;
			this.btIdentify.Cursor = System.Windows.Forms.Cursors.Default;
			this.btIdentify.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btIdentify.ForeColor = System.Drawing.SystemColors.ControlText;
			this.btIdentify.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btIdentify.Location = new System.Drawing.Point(514, 12);
			this.btIdentify.Name = "btIdentify";
			this.btIdentify.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.btIdentify.Size = new System.Drawing.Size(140, 30);
			this.btIdentify.TabIndex = 33;
			this.btIdentify.Text = "Identify Start";
			this.btIdentify.UseVisualStyleBackColor = false;
			this.btIdentify.Click += new System.EventHandler(this.cmdIdentify_Click);
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox1.BackgroundImage")));
			this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pictureBox1.Location = new System.Drawing.Point(12, 12);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(227, 159);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBox1.TabIndex = 45;
			this.pictureBox1.TabStop = false;
			// 
			// btStop
			// 
			this.btStop.BackColor = System.Drawing.SystemColors.Control;
			this.btStop.Cursor = System.Windows.Forms.Cursors.Default;
			this.btStop.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btStop.ForeColor = System.Drawing.SystemColors.ControlText;
			this.btStop.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btStop.Location = new System.Drawing.Point(697, 12);
			this.btStop.Name = "btStop";
			this.btStop.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.btStop.Size = new System.Drawing.Size(140, 30);
			this.btStop.TabIndex = 36;
			this.btStop.Text = "Stop";
			this.btStop.UseVisualStyleBackColor = false;
			this.btStop.Click += new System.EventHandler(this.btStop_Click);
			// 
			// cmdEnroll
			// 
			this.cmdEnroll.BackColor = System.Drawing.SystemColors.Control;
			this.cmdEnroll.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdEnroll.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdEnroll.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdEnroll.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.cmdEnroll.Location = new System.Drawing.Point(514, 47);
			this.cmdEnroll.Name = "cmdEnroll";
			this.cmdEnroll.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdEnroll.Size = new System.Drawing.Size(140, 30);
			this.cmdEnroll.TabIndex = 32;
			this.cmdEnroll.Text = "Member Regist";
			this.cmdEnroll.UseVisualStyleBackColor = false;
			this.cmdEnroll.Click += new System.EventHandler(this.cmdEnroll_Click);
			// 
			// cmdOpen
			// 
			this.cmdOpen.BackColor = System.Drawing.SystemColors.Control;
			this.cmdOpen.Cursor = System.Windows.Forms.Cursors.Default;
			this.cmdOpen.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.cmdOpen.ForeColor = System.Drawing.SystemColors.ControlText;
			this.cmdOpen.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.cmdOpen.Location = new System.Drawing.Point(51, 271);
			this.cmdOpen.Name = "cmdOpen";
			this.cmdOpen.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.cmdOpen.Size = new System.Drawing.Size(124, 30);
			this.cmdOpen.TabIndex = 27;
			this.cmdOpen.Text = "Connection";
			this.cmdOpen.UseVisualStyleBackColor = false;
			this.cmdOpen.Click += new System.EventHandler(this.cmdOpen_Click);
			// 
			// btManagement
			// 
			this.btManagement.BackColor = System.Drawing.SystemColors.Control;
			this.btManagement.ContextMenuStrip = this.contextMenuStrip1;
			this.btManagement.Cursor = System.Windows.Forms.Cursors.Default;
			this.btManagement.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.btManagement.ForeColor = System.Drawing.SystemColors.ControlText;
			this.btManagement.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btManagement.Location = new System.Drawing.Point(697, 47);
			this.btManagement.Name = "btManagement";
			this.btManagement.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.btManagement.Size = new System.Drawing.Size(140, 30);
			this.btManagement.TabIndex = 49;
			this.btManagement.Text = "Management";
			this.btManagement.UseVisualStyleBackColor = false;
			this.btManagement.Click += new System.EventHandler(this.btManagement_Click);
			// 
			// lvList
			// 
			this.lvList.Activation = System.Windows.Forms.ItemActivation.OneClick;
			this.lvList.AllowColumnReorder = true;
			this.lvList.BackColor = System.Drawing.Color.White;
			this.lvList.BackgroundImageTiled = true;
			this.lvList.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lvList.ForeColor = System.Drawing.Color.Black;
			this.lvList.GridLines = true;
			this.lvList.LabelEdit = true;
			this.lvList.Location = new System.Drawing.Point(12, 307);
			this.lvList.MultiSelect = false;
			this.lvList.Name = "lvList";
			this.lvList.Size = new System.Drawing.Size(837, 343);
			this.lvList.TabIndex = 53;
			this.lvList.UseCompatibleStateImageBehavior = false;
			this.lvList.View = System.Windows.Forms.View.Details;
			// 
			// lbDemo
			// 
			this.lbDemo.BackColor = System.Drawing.SystemColors.Control;
			this.lbDemo.Cursor = System.Windows.Forms.Cursors.Default;
			this.lbDemo.Font = new System.Drawing.Font("Arial", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbDemo.ForeColor = System.Drawing.Color.Blue;
			this.lbDemo.Location = new System.Drawing.Point(18, 366);
			this.lbDemo.Name = "lbDemo";
			this.lbDemo.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.lbDemo.Size = new System.Drawing.Size(826, 47);
			this.lbDemo.TabIndex = 55;
			this.lbDemo.Text = "This is Demo Program !! This is Demo Program !! This is Demo Program !! ";
			// 
			// SYTETORStandard1
			// 
			this.SYTETORStandard1.Enabled = true;
			this.SYTETORStandard1.Location = new System.Drawing.Point(32, 23);
			this.SYTETORStandard1.Name = "SYTETORStandard1";
			this.SYTETORStandard1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("SYTETORStandard1.OcxState")));
			this.SYTETORStandard1.Size = new System.Drawing.Size(188, 39);
			this.SYTETORStandard1.TabIndex = 54;
			if (Type.GetType("Mono.Runtime") == null) this.SYTETORStandard1.Visible = false;
			// 
			// button1
			// 
			this.button1.BackColor = System.Drawing.SystemColors.Control;
			this.button1.Cursor = System.Windows.Forms.Cursors.Default;
			this.button1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.button1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.button1.Image = global::SB1001U_CSharp.Properties.Resources.MENU_PLAU;
			this.button1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.button1.Location = new System.Drawing.Point(475, 12);
			this.button1.Name = "button1";
			this.button1.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.button1.Size = new System.Drawing.Size(40, 30);
			this.button1.TabIndex = 56;
			this.button1.UseVisualStyleBackColor = false;
			// 
			// button2
			// 
			this.button2.BackColor = System.Drawing.SystemColors.Control;
			this.button2.Cursor = System.Windows.Forms.Cursors.Default;
			this.button2.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.button2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.button2.Image = global::SB1001U_CSharp.Properties.Resources.MENU_Lock1;
			this.button2.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.button2.Location = new System.Drawing.Point(659, 12);
			this.button2.Name = "button2";
			this.button2.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.button2.Size = new System.Drawing.Size(39, 30);
			this.button2.TabIndex = 57;
			this.button2.UseVisualStyleBackColor = false;
			// 
			// button3
			// 
			this.button3.BackColor = System.Drawing.SystemColors.Control;
			this.button3.Cursor = System.Windows.Forms.Cursors.Default;
			this.button3.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.button3.ForeColor = System.Drawing.SystemColors.ControlText;
			this.button3.Image = global::SB1001U_CSharp.Properties.Resources.MENU_UserDB1;
			this.button3.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.button3.Location = new System.Drawing.Point(475, 47);
			this.button3.Name = "button3";
			this.button3.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.button3.Size = new System.Drawing.Size(40, 30);
			this.button3.TabIndex = 59;
			this.button3.Text = "      ";
			this.button3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.button3.UseVisualStyleBackColor = false;
			// 
			// button4
			// 
			this.button4.BackColor = System.Drawing.SystemColors.Control;
			this.button4.ContextMenuStrip = this.contextMenuStrip1;
			this.button4.Cursor = System.Windows.Forms.Cursors.Default;
			this.button4.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.button4.ForeColor = System.Drawing.SystemColors.ControlText;
			this.button4.Image = global::SB1001U_CSharp.Properties.Resources.MENU_ViewUser;
			this.button4.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.button4.Location = new System.Drawing.Point(659, 47);
			this.button4.Name = "button4";
			this.button4.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.button4.Size = new System.Drawing.Size(40, 30);
			this.button4.TabIndex = 60;
			this.button4.UseVisualStyleBackColor = false;
			// 
			// button5
			// 
			this.button5.BackColor = System.Drawing.SystemColors.Control;
			this.button5.Cursor = System.Windows.Forms.Cursors.Default;
			this.button5.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
			this.button5.ForeColor = System.Drawing.SystemColors.ControlText;
			this.button5.Image = global::SB1001U_CSharp.Properties.Resources.MENU_Network;
			this.button5.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.button5.Location = new System.Drawing.Point(12, 271);
			this.button5.Name = "button5";
			this.button5.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.button5.Size = new System.Drawing.Size(40, 30);
			this.button5.TabIndex = 61;
			this.button5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.button5.UseVisualStyleBackColor = false;
			// 
			// Main
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(859, 662);
			this.Controls.Add(this.button5);
			this.Controls.Add(this.button4);
			this.Controls.Add(this.button3);
			this.Controls.Add(this.button2);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.pnRegist);
			this.Controls.Add(this.lbDemo);
			this.Controls.Add(this.lbIdentifyMsg1);
			this.Controls.Add(this.btIdentify);
			if (Type.GetType("Mono.Runtime") == null) this.Controls.Add(this.SYTETORStandard1);
			this.Controls.Add(this.panel3);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.btStop);
			this.Controls.Add(this.cmdEnroll);
			this.Controls.Add(this.cmdOpen);
			this.Controls.Add(this.btManagement);
			this.Controls.Add(this.cmdClose);
			this.Controls.Add(this.lvList);
			this.Controls.Add(this.lbTitle);
			this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "Main";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "MemberShip Management V111";
			this.Load += new System.EventHandler(this.Main_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Main_FormClosing);
			this.panel1.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.panel5.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.Picture1)).EndInit();
			this.pnRegist.ResumeLayout(false);
			this.pnRegist.PerformLayout();
			this.contextMenuStrip1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.SYTETORStandard1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
