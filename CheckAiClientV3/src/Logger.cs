using System;
using System.IO;

namespace CheckAiClientV3
{
    /// <summary>
    /// Writes the program's log, one timestamped line per entry, to CheckAiClient_yyyyMMdd.log beside the program.
    /// </summary>
    public class Logger
    {
        private static readonly Logger instance = new Logger();

        public static Logger Instance
        {
            get { return instance; }
        }

        private Logger()
        {
        }

        public void WriteLog(string message)
        {
            DateTime now = DateTime.Now;
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CheckAiClient_" + now.ToString("yyyyMMdd") + ".log");
            lock (this)
            {
                try
                {
                    File.AppendAllText(path, now.ToString("yyyy-MM-dd HH:mm:ss.fff ") + message + Environment.NewLine);
                }
                catch (IOException)
                {
                    // a log that can't be written must not stop the check-ins
                }
            }
        }

        public void WriteException(string where, Exception ex)
        {
            WriteLog(where + " " + ex);
        }
    }
}
