// Stand-in for the part of Mono's SerialPort that raises DataReceived: Mono opens, reads and writes serial lines, but
// nothing in it calls SerialPort.OnDataReceived, so the event never comes. As Windows does when bytes arrive on an open
// port, this raises DataReceived (SerialData.Chars) on a thread-pool thread whenever a port's unread bytes grow, one
// event at a time per port. The ports watched are the SerialPorts held in the fields of the open windows and of all
// their controls. Creating a DataReceived starts the watcher in its application domain.
// Usage, with libttyshim.so (ttyshim.c) answering the modem-control calls that a pty refuses:
//   LD_PRELOAD=$PWD/libttyshim.so mono ttyshim.exe PROGRAM.exe [ARGUMENTS]
// runs PROGRAM.exe, with its own PROGRAM.exe.config, in an application domain where the watcher runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace ttyshim
{
    public class DataReceived : MarshalByRefObject
    {
        [STAThread]
        public static int Main(string[] args)
        {
            string exe = Path.GetFullPath(args[0]);
            AppDomain domain = AppDomain.CreateDomain(exe, null, new AppDomainSetup { ApplicationBase = Path.GetDirectoryName(exe), ConfigurationFile = exe + ".config" });
            domain.CreateInstanceFrom(typeof(DataReceived).Assembly.Location, typeof(DataReceived).FullName);
            return domain.ExecuteAssembly(exe, args.Skip(1).ToArray());
        }

        public DataReceived()
        {
            new Thread(Watch) { IsBackground = true }.Start();
        }

        private static void Watch()
        {
            MethodInfo raise = typeof(SerialPort).GetMethod("OnDataReceived", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(SerialDataReceivedEventArgs) }, null);
            object chars = Activator.CreateInstance(typeof(SerialDataReceivedEventArgs), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { SerialData.Chars }, null);
            var seen = new Dictionary<SerialPort, int>(); // unread bytes when last looked at, -1 while its event runs
            while (true)
            {
                Thread.Sleep(10);
                foreach (SerialPort port in Ports())
                    lock (seen)
                    {
                        int unread = Unread(port), last;
                        seen.TryGetValue(port, out last);
                        if (last < 0)
                            continue;
                        seen[port] = unread > last ? -1 : unread;
                        if (unread > last)
                            ThreadPool.QueueUserWorkItem(_ =>
                            {
                                try
                                {
                                    raise.Invoke(port, new[] { chars });
                                }
                                finally
                                {
                                    lock (seen)
                                        seen[port] = Unread(port);
                                }
                            });
                    }
            }
        }

        private static int Unread(SerialPort port)
        {
            try
            {
                return port.IsOpen ? port.BytesToRead : 0;
            }
            catch (Exception)
            {
                return 0; // closed meanwhile
            }
        }

        /// <summary>The SerialPorts in the fields of the open windows and their controls.</summary>
        private static List<SerialPort> Ports()
        {
            var ports = new List<SerialPort>();
            try
            {
                var controls = new Stack<Control>(Application.OpenForms.Cast<Control>().ToArray());
                while (controls.Count > 0)
                {
                    Control control = controls.Pop();
                    foreach (Control child in control.Controls.Cast<Control>().ToArray())
                        controls.Push(child);
                    for (Type type = control.GetType(); type.Assembly != typeof(Control).Assembly; type = type.BaseType)
                        foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            if (field.FieldType == typeof(SerialPort) && field.GetValue(control) != null)
                                ports.Add((SerialPort)field.GetValue(control));
                }
            }
            catch (InvalidOperationException)
            {
                // the windows changed while they were looked through: the next pass sees them
            }
            return ports;
        }
    }
}
