/*
 * Starts a hidden Windows Installer process that removes one fixed product, and shows any start
 * error in a message box.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Uninstall
{
	internal class Program
	{
	    private static void Main(string[] args)
	    {
	        try
	        {
	            var uninstall = new Process();

	            uninstall.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
	            uninstall.StartInfo.CreateNoWindow = true;
	            uninstall.StartInfo.UseShellExecute = false;
	            uninstall.EnableRaisingEvents = false;

	            uninstall.StartInfo.FileName = "msiexec.exe";
	            uninstall.StartInfo.Arguments = "/x {AA70725A-AD05-4007-B7D8-5676DC6BEFE9}";
	            // The program does not wait for msiexec to finish, so only failures to start the
	            // process reach the catch.
	            uninstall.Start();
	        }
	        catch (Exception err)
	        {
	            MessageBox.Show(err.Message, "삭제실패", MessageBoxButtons.OK,
	                MessageBoxIcon.Asterisk);
	        }
	    }
	}
}
