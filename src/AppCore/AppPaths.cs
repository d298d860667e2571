using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace AppCore
{
    /// <summary>
    /// The licence file's place, this machine's code and the check of registration codes.
    /// </summary>
    class AppPaths
    {
        /// <summary>
        /// The folder beside the program that CustomerRead creates on the first run.
        /// </summary>
        public static readonly string SERVERFOLDER = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Server");

        /// <summary>
        /// One INI file holds the licence that Window_Reg writes and MainWindow reads, and the
        /// trial timestamp that CustomerRead writes.
        /// </summary>
        public static readonly string LICENSE_FILE = Path.Combine(SERVERFOLDER, "license.ini");

        private static AppPaths instance = null;
        private static readonly object syncRoot = new object();

        private AppPaths()
        {
        }

        public static AppPaths GetInstance()
        {
            if (instance == null)
            {
                lock (syncRoot)
                {
                    if (instance == null)
                    {
                        instance = new AppPaths();
                    }
                }
            }
            return instance;
        }

        /// <summary>
        /// Made from properties of this machine that stay the same between runs.
        /// </summary>
        public string GetMachineCode()
        {
            string properties = Environment.MachineName + "|" + Environment.ProcessorCount + "|" +
                                Environment.OSVersion.Platform + "|" + Environment.Is64BitOperatingSystem;
            return Hash("machine:" + properties);
        }

        /// <summary>
        /// True only for the registration code that belongs to this machine's code.
        /// </summary>
        public bool VerifyRegCode(string code)
        {
            return string.Equals(code, Hash("register:" + GetMachineCode()), StringComparison.OrdinalIgnoreCase);
        }

        public bool IsValidLicense(string text)
        {
            return VerifyRegCode(text);
        }

        /// <summary>
        /// The first 16 bytes of the SHA-256 hash, as four groups of eight hex digits.
        /// </summary>
        private static string Hash(string text)
        {
            using (SHA256 sha = SHA256.Create())
            {
                string hex = BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "");
                return hex.Substring(0, 8) + "-" + hex.Substring(8, 8) + "-" + hex.Substring(16, 8) + "-" + hex.Substring(24, 8);
            }
        }
    }
}
