/*
 * Gives one shared instance that writes formatted debug messages through FileLogger and deletes
 * old log files from the user application directory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DMCStack.Utils;
using System.IO;
using System.Media;
using DMCStack.MediaServer;
using System.Text.RegularExpressions;

namespace Evravel.ViewUtils
{
    class LoggingMessageControl
    {
        /// <summary>
        /// Created eagerly when the class is first used; the private constructor allows no other
        /// instances.
        /// </summary>
        private static LoggingMessageControl instance = new LoggingMessageControl();
        private LoggingMessageControl()
        {
            logger = FileLogger.Instance;
        }

        public static LoggingMessageControl Instance
        {
            get { return instance; }
        }

        private ILog logger;

        /// <summary>
        /// Builds "(now,action+args)", appending args without separators and skipping nulls; for
        /// example, action "Play" with args "A", null, 3 logs the title followed by ":
        /// (&lt;now&gt;,PlayA3)".
        /// </summary>
        public void LogMessage(string title, string action, params object[] args)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("(");
            sb.Append(DateTime.Now + ",");
            sb.Append(action);
            foreach (object arg in args) {
                if (arg != null) {
                    sb.Append(arg.ToString());
                }

            }

            sb.Append(")");

            logger.Log(LogLevel.Debug, title + ": {0}", sb.ToString());
        }

        public void LogDelete()
        {
            DirectoryInfo info = new DirectoryInfo(UserSettings.Instance.UserApplicationDirectory);
            List<FileInfo> logfiles = new List<FileInfo>();
            foreach (var file in info.GetFiles())
            {
                // The pattern is literal, so any name that contains EvravelLog matches; only files
                // whose extension is exactly .txt are collected.
                Match match = Regex.Match(file.Name, "EvravelLog");
                if (match.Success)
                {
                    if (file.Extension == ".txt")
                        logfiles.Add(file);
                }
            }

            for (int i = 0; i < logfiles.Count; i++)
            {
                try
                {
                    // Deletes a file whose last write is at least two days old; if one file fails,
                    // the error is ignored and the loop continues.
                    DateTime endDate = logfiles[i].LastWriteTime + TimeSpan.FromDays(2);
                    if (DateTime.Now >= endDate)
                    {
                        logfiles[i].Delete();
                    }
                }
                catch { }
            }
        }
    }
}
