using System;
using System.Reflection;
using System.Windows.Forms;

namespace MemberShipServer
{
	public static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(Start());
		}

		/// <summary>
		/// Builds the program's window and hands the sensor to its AxHost. There is no COM here, so the
		/// sensor's stand-in goes where the control's instance would, AxJaldeZo's wrapper attaches it, and the
		/// field is cleared again so that Dispose does not release it as a COM object.
		/// </summary>
		public static Main Start()
		{
			Main main = new Main();
			BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
			AxHost ax = (AxHost)typeof(Main).GetField("SYTETORStandard1", flags).GetValue(main);
			FieldInfo instance = typeof(AxHost).GetField("instance", flags);
			instance.SetValue(ax, new Sensor.FingerSensor(gv.Image256, gv.Template));
			typeof(AxHost).GetMethod("AttachInterfaces", flags).Invoke(ax, null);
			instance.SetValue(ax, null);
			return main;
		}
	}
}
