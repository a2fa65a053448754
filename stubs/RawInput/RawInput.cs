// Stand-in for Linearstar.Windows.RawInput (Windows raw input). The keyboards are typed on through the file named by
// the environment variable RAWINPUT_FILE: each line added to it, "device name<TAB>text", types the text on that
// device, each character as a key-down and a key-up event and the line's end as Enter (key 13). Every event is posted
// as a WM_INPUT message to the window given to RegisterDevice, through the message queue of Mono's Windows Forms, as
// Windows would; the window reads it with RawInputData.FromHandle(lParam). Called members only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace Linearstar.Windows.RawInput
{
    public enum HidUsageAndPage
    {
        Keyboard
    }

    [Flags]
    public enum RawInputDeviceFlags
    {
        None = 0,
        InputSink = 0x100
    }

    public struct RawKeyboard
    {
        public int Key;
        public int ScanCode;
        public string Flags;
    }

    public class RawInputDevice
    {
        private const int WM_INPUT = 0x00FF;
        private static readonly List<string> names = new List<string>();

        private RawInputDevice(string name)
        {
            ManufacturerName = name;
        }

        public string ManufacturerName { get; private set; }

        internal int Handle
        {
            get { lock (names) return names.IndexOf(ManufacturerName) + 1; }
        }

        public static void RegisterDevice(HidUsageAndPage usageAndPage, RawInputDeviceFlags flags, IntPtr hwndTarget)
        {
            string file = Environment.GetEnvironmentVariable("RAWINPUT_FILE");
            if (string.IsNullOrEmpty(file))
                return;
            new Thread(() => Watch(file, hwndTarget)) { IsBackground = true }.Start();
        }

        private static void Watch(string file, IntPtr hwnd)
        {
            var xplatui = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI");
            var msgType = xplatui.Assembly.GetType("System.Windows.Forms.Msg");
            var post = xplatui.GetMethod("PostMessage", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic, null,
                new[] { typeof(IntPtr), msgType, typeof(IntPtr), typeof(IntPtr) }, null);
            object msg = Enum.ToObject(msgType, WM_INPUT);
            long read = File.Exists(file) ? new FileInfo(file).Length : 0;
            string pending = "";
            while (true)
            {
                Thread.Sleep(50);
                if (!File.Exists(file) || new FileInfo(file).Length <= read)
                    continue;
                using (var stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    stream.Position = read;
                    var reader = new StreamReader(stream);
                    pending += reader.ReadToEnd();
                    read = stream.Length;
                }
                int end;
                while ((end = pending.IndexOf('\n')) >= 0)
                {
                    string[] line = pending.Substring(0, end).TrimEnd('\r').Split(new[] { '\t' }, 2);
                    pending = pending.Substring(end + 1);
                    if (line.Length < 2)
                        continue;
                    var device = new RawInputDevice(line[0]);
                    lock (names)
                        if (!names.Contains(line[0]))
                            names.Add(line[0]);
                    foreach (char c in line[1].ToUpperInvariant() + "\r")
                        foreach (string flag in new[] { "None", "Up" })
                        {
                            var data = new RawInputData(device, new RawKeyboard { Key = c, ScanCode = 0, Flags = flag });
                            post.Invoke(null, new[] { hwnd, msg, IntPtr.Zero, GCHandle.ToIntPtr(GCHandle.Alloc(data)) });
                        }
                }
            }
        }
    }

    public class RawInputData
    {
        private readonly RawKeyboard keyboard;

        internal RawInputData(RawInputDevice device, RawKeyboard keyboard)
        {
            Device = device;
            this.keyboard = keyboard;
        }

        public RawInputDevice Device { get; private set; }

        /// <summary>Takes the event that a WM_INPUT message's lParam refers to.</summary>
        public static RawInputData FromHandle(IntPtr lParam)
        {
            GCHandle handle = GCHandle.FromIntPtr(lParam);
            var data = (RawInputData)handle.Target;
            handle.Free();
            return data;
        }

        public RawKeyboard ToStructure()
        {
            return keyboard;
        }

        public override string ToString()
        {
            return string.Format("Keyboard: {0}, WParam: 0, Key: {1}, ScanCode: {2}, Flags: {3}", Device.Handle, keyboard.Key, keyboard.ScanCode, keyboard.Flags);
        }
    }
}
