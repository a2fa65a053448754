namespace SB1001U_CSharp.Properties
{
	/// <summary>
	/// The button images of the membership program. The art is not in the files: each is a blank
	/// placeholder.
	/// </summary>
	internal static class Resources
	{
		static System.Drawing.Bitmap Blank() { return new System.Drawing.Bitmap(16, 16); }

		internal static System.Drawing.Bitmap Button_I_Cancel { get { return Blank(); } }
		internal static System.Drawing.Bitmap MENU_PLAU { get { return Blank(); } }
		internal static System.Drawing.Bitmap MENU_Lock1 { get { return Blank(); } }
		internal static System.Drawing.Bitmap MENU_UserDB1 { get { return Blank(); } }
		internal static System.Drawing.Bitmap MENU_ViewUser { get { return Blank(); } }
		internal static System.Drawing.Bitmap MENU_Network { get { return Blank(); } }
	}
}
