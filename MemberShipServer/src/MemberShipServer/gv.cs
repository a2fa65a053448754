using System.Runtime.InteropServices;

namespace MemberShipServer
{
	/// <summary>
	/// Global values of the membership program.
	/// </summary>
	public static class gv
	{
		const int MaxUser = 10000;

		public static int iEventDisplayedTime, iLanguage, iUserTotal, TotalFinger;
		public static bool bProgramValid;
		public static string sPCMacAddress, sPosName;

		// The event being shown and written to the history files.
		public static string sEventPlace, sEventType, sEventDate, sEventTime, sEventMemberShipID, sEventFingerID,
			sEventName, sEventResidentNumber, sEventMobilePhone, sEventAddress, sEventGender;

		// The members, iUserTotal of them.
		public static string[] sUserMemberShipID = new string[MaxUser], sUserFingerID = new string[MaxUser],
			sUserFingerNum = new string[MaxUser], sUserName = new string[MaxUser], sUserResidentNumber = new string[MaxUser],
			sUserMobilePhone = new string[MaxUser], sUserAddress = new string[MaxUser], sUserGender = new string[MaxUser];

		// The scanner's image buffer, the copy that is drawn, and the scanner's template buffer.
		public static byte[] Image256 = new byte[256 * 256], ImageBytes = new byte[256 * 256], Template = new byte[2048];

		public static cMdbFunction MdbFun = new cMdbFunction();
		public static cAppFunction AppFun = new cAppFunction();
		public static cLibraryFuntion LibFun = new cLibraryFuntion();
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct POINTAPI
	{
		public int x, y;
	}
}
