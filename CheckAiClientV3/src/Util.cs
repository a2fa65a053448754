using System;
using System.Configuration;
using System.Diagnostics;

namespace CheckAiClientV3
{
    /// <summary>
    /// The program's own settings: the appSettings of its .exe.config. Each call opens the file anew, so a value
    /// saved by setValue is read back at once (Mono's ConfigurationManager.AppSettings keeps its first read).
    /// </summary>
    public static class Util
    {
        private static readonly object configLock = new object();

        /// <summary>Null when the key is missing.</summary>
        public static string getValue(string key)
        {
            lock (configLock)
            {
                KeyValueConfigurationElement element = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.Settings[key];
                return element == null ? null : element.Value;
            }
        }

        public static void setValue(string key, string value)
        {
            lock (configLock)
            {
                Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                config.AppSettings.Settings.Remove(key);
                config.AppSettings.Settings.Add(key, value);
                config.Save(ConfigurationSaveMode.Modified);
            }
        }

        /// <summary>"true" while camera window 1 is attached to the main window.</summary>
        public static string Fixed1
        {
            get { return getValue("Fixed1"); }
            set { setValue("Fixed1", value); }
        }

        public static string Fixed2
        {
            get { return getValue("Fixed2"); }
            set { setValue("Fixed2", value); }
        }

        /// <summary>Name of the camera fixed to window 1, "-1" for none.</summary>
        public static string USB1
        {
            get { return getValue("USB1"); }
            set { setValue("USB1", value); }
        }

        public static string USB2
        {
            get { return getValue("USB2"); }
            set { setValue("USB2", value); }
        }

        /// <summary>Reader port fixed to window 1 (0 all ports), -1 for none.</summary>
        public static int Port1
        {
            get { return int.Parse(getValue("Port1")); }
            set { setValue("Port1", value.ToString()); }
        }

        public static int Port2
        {
            get { return int.Parse(getValue("Port2")); }
            set { setValue("Port2", value.ToString()); }
        }

        public static int Brightness
        {
            get { return int.Parse(getValue("Brightness")); }
            set { setValue("Brightness", value.ToString()); }
        }

        /// <summary>Camera rotation, 0..3 for 0, 90, 180 and 270 degrees.</summary>
        public static int RotateFlipType
        {
            get { return int.Parse(getValue("RotateFlipType")); }
            set { setValue("RotateFlipType", value.ToString()); }
        }

        /// <summary>Opens the address in the desktop's web browser (xdg-open's, or the command named by $BROWSER).</summary>
        public static void OpenURL(string url)
        {
            Process.Start("xdg-open", url);
        }
    }
}
