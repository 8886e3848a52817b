/*
 * Builds a per-day log file path beside the executing assembly and appends timestamped messages to
 * it. Any write error is swallowed, so logging never stops the caller.
 */
using System;
using System.IO;
using System.Reflection;

namespace Bibliotheek
{
    public class Logging
    {
        /// <summary>
        /// Returns the default log file name.
        /// </summary>
        public static string GenerateDefaultLogFileName(string BaseFileName)
        {
            // The parts are not zero-padded: base name Log with month 3 and day 5 gives Log_3_5_
            // followed by the year and .log, so each calendar day gets its own file.
            return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + BaseFileName + "_" +
                                                DateTime.Now.Month + "_" + DateTime.Now.Day + "_" + DateTime.Now.Year + ".log";
        }

        /// <summary>
        /// Writes the message to the given log file.
        /// </summary>
        public static void WriteToLog(string LogPath, string Message)
        {
            try
            {
                using (StreamWriter sw = File.AppendText(LogPath))
                {
                    // Each entry is the local timestamp, a tab and the message, followed by two
                    // blank lines that separate entries.
                    sw.WriteLine(DateTime.Now + "\t" + Message);
                    sw.WriteLine();
                    sw.WriteLine();
                }
            }
            catch (Exception)
            {
                // If we can not write to the file we do NOT want to crash
                // the whole application.
            }
        }

    }
}
