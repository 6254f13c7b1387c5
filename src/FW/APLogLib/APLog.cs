using System;
using System.IO;
using System.Text;
using Lorvolin.Bus.Asx.FW.Common;

namespace Lorvolin.Bus.Asx.FW.APLogLib
{
    /// <summary>
    /// The application log. Each line goes to the day's log file in the log folder of the
    /// application data: "time level [category] message".
    /// </summary>
    public static class APLog
    {
        /// <summary>The category of trace lines.</summary>
        public const string TRACE = "TRACE";

        /// <summary>Log levels. Names that callers write in different styles share one value.</summary>
        public enum LogLevel
        {
            Trace = 0,
            TRACE = Trace,
            Debug = 1,
            DEBUG = Debug,
            D_LEVEL = Debug,
            Info = 2,
            Notice = 3,
            Warn = 4,
            Error = 5,
            ERROR = Error,
            ERR = Error,
            Fatal = 6,
        }

        private static readonly object _lock = new object();

        /// <summary>The folder of the log files.</summary>
        public static string LogFolder
        {
            get { return Path.Combine(ConstantManager.ApplicationDataPath, "Log"); }
        }

        /// <summary>Writes one line to the application log.</summary>
        public static void Print(string category, LogLevel level, string message)
        {
            Write("APLog", category, level, message);
        }

        /// <summary>Writes one line to the extended log, a file of its own beside the application log.</summary>
        public static void PrintEx(string category, LogLevel level, string message)
        {
            Write("APLogEx", category, level, message);
        }

        private static void Write(string fileBase, string category, LogLevel level, string message)
        {
            DateTime now = DateTime.Now;
            string line = string.Format("{0:yyyy/MM/dd HH:mm:ss.fff} {1,-6} [{2}] {3}", now, level, category, message);
            try
            {
                lock (_lock)
                {
                    Directory.CreateDirectory(LogFolder);
                    File.AppendAllText(Path.Combine(LogFolder, fileBase + "_" + now.ToString("yyyyMMdd") + ".log"),
                        line + Environment.NewLine, Encoding.UTF8);
                }
            }
            catch (IOException)
            {
                // A log line that cannot be written must not stop the work that logs it.
            }
            catch (UnauthorizedAccessException)
            {
            }
        }
    }
}
