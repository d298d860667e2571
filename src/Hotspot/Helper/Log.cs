/*
 * Appends one line, prefixed with the current time, to a text file named for the current day. The
 * file is opened and closed on every call.
 */
using System;
using System.Linq;
using System.IO;
using System.Windows;

namespace Hotspot.Helper
{
    public class Log
    {
        /// <summary>
        /// 写入日志
        /// </summary>
        /// <param name="log"></param>
        public static void Write(string log)
        {
            FileStream fs;
            // The path is relative to the working directory, and the Log folder is not created
            // here.
            string logname = "Log\\" + DateTime.Now.ToString("yyyyMMdd") + ".txt";
            if (!System.IO.File.Exists(logname))
            {
                fs = new FileStream(logname, FileMode.CreateNew);
            }
            else
            {
                fs = new FileStream(logname, FileMode.Append);
            }

            StreamWriter sw = new StreamWriter(fs);

            log = DateTime.Now + " - " + log;

            sw.WriteLine(log);

            sw.Flush();

            sw.Close();

            fs.Close();
        }
    }
}
