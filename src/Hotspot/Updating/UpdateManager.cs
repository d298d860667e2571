/*
 * Gathers process, network, imaging and update helpers behind one lazily created shared instance.
 * Update passes DownloadAndInstallUpdate to RunWithLoading, which hands it to a Control.Loading
 * window, starts that window and shows it modally. The action downloads a file into a folder under
 * the application folder, then runs a program there with the current assembly version in its
 * arguments. RunProcess waits for the program it starts. ExecuteCmdScript and ExecuteCommand write
 * lines to a child's standard input and return what it writes to standard output. The same file
 * also declares a plain printer-settings holder and event arguments that carry two indices.
 */
namespace Hotspot.Updating
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Interop;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using Hotspot.Helper;
    using Resources;
    using Configuration;

    internal class UpdateManager
    {
        /// <summary>
        /// Created on the first GetInstance call and kept for the life of the process; the
        /// constructor is private, so GetInstance is the only place an instance is made.
        /// </summary>
        private static UpdateManager instance = null;
        /// <summary>
        /// Lock object guarding creation in GetInstance.
        /// </summary>
        private static readonly object syncRoot = new object();

        private UpdateManager()
        {
        }

        ~UpdateManager()
        {
            this.Dispose();
        }

        /// <summary>
        /// Checks outside the lock so that later calls skip locking, then checks again inside so
        /// that two callers racing past the first check still create only one object.
        /// </summary>
        public static UpdateManager GetInstance()
        {
            if (instance == null)
            {
                lock (syncRoot)
                {
                    if (instance == null)
                    {
                        instance = new UpdateManager();
                    }
                }
            }
            return instance;
        }

        /// <summary>
        /// Only stops the finalizer from running later; nothing else is released.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs the file with no arguments and a hidden window, blocking until it exits, and
        /// returns RunProcess's success flag.
        /// </summary>
        public bool StartHidden(string fileName)
        {
            return this.RunProcess(fileName, null, ProcessWindowStyle.Hidden);
        }

        /// <summary>
        /// Returns true only if the program starts and exits without throwing. The exit code is not
        /// checked, so a program that ends with a nonzero code still counts as success. Any
        /// exception is logged and yields false.
        /// </summary>
        public bool RunProcess(string fileName, string arguments, ProcessWindowStyle windowStyle)
        {
            bool success = false;
            using (Process process = new Process())
            {
                process.StartInfo.FileName = fileName;
                process.StartInfo.WindowStyle = windowStyle;
                // A null value, as StartHidden passes, starts the program with no arguments.
                process.StartInfo.Arguments = arguments;
                try
                {
                    process.Start();
                    // Blocks the calling thread until the child exits, so a call from the UI
                    // thread leaves the window unresponsive meanwhile.
                    process.WaitForExit();
                    process.Close();
                    success = true;
                }
                catch (Exception ex)
                {
                    Log.Write(StringResources.GetString(1322) + ex.ToString());
                }
            }
            return success;
        }

        /// <summary>
        /// Returns an empty string for null or empty input and on any exception, so callers cannot
        /// tell a failure from a run that printed nothing; otherwise it returns the child's whole
        /// standard output.
        /// </summary>
        public string ExecuteCmdScript(string script)
        {
            if (string.IsNullOrEmpty(script))
            {
                return "";
            }
            try
            {
                Process process = new Process();
                process.StartInfo.FileName = StringResources.GetString(1348);
                // UseShellExecute must be false for the standard streams to be redirected.
                process.StartInfo.UseShellExecute = false;
                process.StartInfo.RedirectStandardInput = true;
                process.StartInfo.RedirectStandardOutput = true;
                process.StartInfo.RedirectStandardError = true;
                process.StartInfo.CreateNoWindow = true;
                process.Start();
                // Starts asynchronous reading of standard error so the child's error output is
                // drained while standard output is read synchronously below.
                process.BeginErrorReadLine();
                // One resource line is written ahead of the script and another after it;
                // ExecuteCommand sends only the trailing one.
                process.StandardInput.WriteLine(StringResources.GetString(1366));
                process.StandardInput.WriteLine(script);
                process.StandardInput.WriteLine(StringResources.GetString(1386));
                // ReadToEnd returns only after the child closes standard output, normally when it
                // exits, so the result holds everything it printed in reply to the lines written
                // above.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                process.Close();
                return output;
            }
            catch (Exception ex)
            {
                Log.Write(StringResources.GetString(1398) + ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Same steps as ExecuteCmdScript but without the leading resource line, so the command is
        /// the first line the child reads.
        /// </summary>
        public string ExecuteCommand(string command)
        {
            if (string.IsNullOrEmpty(command))
            {
                return "";
            }
            try
            {
                Process process = new Process();
                process.StartInfo.FileName = StringResources.GetString(1348);
                process.StartInfo.UseShellExecute = false;
                process.StartInfo.RedirectStandardInput = true;
                process.StartInfo.RedirectStandardOutput = true;
                process.StartInfo.RedirectStandardError = true;
                process.StartInfo.CreateNoWindow = true;
                process.Start();
                process.BeginErrorReadLine();
                process.StandardInput.WriteLine(command);
                process.StandardInput.WriteLine(StringResources.GetString(1386));
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                process.Close();
                return output;
            }
            catch (Exception ex)
            {
                Log.Write(StringResources.GetString(1398) + ex.ToString());
                return "";
            }
        }

        [DllImport("wininet", EntryPoint = "InternetGetConnectedState")]
        private static extern bool InternetGetConnectedState(out int flags, int reserved);

        /// <summary>
        /// Reduces the InternetGetConnectedState result to true or false; the flags describing the
        /// kind of connection are read and ignored.
        /// </summary>
        public bool IsConnected()
        {
            int flags = 0;
            if (InternetGetConnectedState(out flags, 0))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Does nothing for a null action. A null or empty message is replaced by a default
        /// resource string before it is put in the dialog's label.
        /// </summary>
        public void RunWithLoading(Action action, string message)
        {
            if (action == null)
            {
                return;
            }
            Control.Loading loading = new Control.Loading(action);
            if (string.IsNullOrEmpty(message))
            {
                message = StringResources.GetString(1428);
            }
            loading.lblMsg.Content = message;
            loading.Start();
            // ShowDialog blocks until the dialog closes, so this method returns only after that.
            loading.ShowDialog();
        }

        public string GetVersion()
        {
            // Four-part version of the assembly containing this code, such as 1.2.0.5.
            return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        /// <summary>
        /// GetInstance returns the same object as this, since only one instance is ever created.
        /// </summary>
        public void Update()
        {
            UpdateManager.GetInstance().RunWithLoading(new Action(UpdateManager.DownloadAndInstallUpdate), StringResources.GetString(1446));
        }

        public static BitmapSource ToBitmapSource(System.Drawing.Bitmap bitmap)
        {
            // The BitmapSource copies the pixels, so the GDI handle is deleted right after.
            IntPtr hBitmap = bitmap.GetHbitmap();
            // Passing Int32Rect.Empty takes the whole image, and IntPtr.Zero passes no palette.
            BitmapSource source = Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, System.Windows.Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            DeleteObject(hBitmap);
            return source;
        }

        [DllImport("gdi32")]
        private static extern int DeleteObject(IntPtr o);

        /// <summary>
        /// Round-trips the WPF image through BMP encoding in memory so that System.Drawing can read
        /// it.
        /// </summary>
        public static System.Drawing.Bitmap ToBitmap(BitmapSource source)
        {
            System.Drawing.Bitmap bitmap;
            using (MemoryStream stream = new MemoryStream())
            {
                BitmapEncoder encoder = new BmpBitmapEncoder();
                // Only this single frame is encoded, so the stream holds a one-frame BMP.
                encoder.Frames.Add(BitmapFrame.Create(source));
                encoder.Save(stream);
                // A Bitmap read from a stream needs it while it lives, so a copy is returned.
                using (System.Drawing.Bitmap streamBitmap = new System.Drawing.Bitmap(stream))
                {
                    bitmap = new System.Drawing.Bitmap(streamBitmap);
                }
            }
            return bitmap;
        }

        /// <summary>
        /// Runs inside the loading dialog started by Update. Exceptions from the download or from
        /// starting the program are not caught here. The program's working directory is the
        /// download folder, and WaitForExit keeps the dialog open until that program ends.
        /// </summary>
        private static void DownloadAndInstallUpdate()
        {
            System.Net.WebClient client = new System.Net.WebClient();
            string folder = AppConfig.GetAppFolder() + StringResources.GetString(1466);
            client.DownloadFile(StringResources.GetString(1484), folder + StringResources.GetString(1566));
            Process process = new Process();
            process.StartInfo.WorkingDirectory = folder;
            process.StartInfo.FileName = StringResources.GetString(1594);
            process.StartInfo.Arguments = StringResources.GetString(1626) + UpdateManager.GetInstance().GetVersion() +
                                    StringResources.GetString(1690);
            process.StartInfo.CreateNoWindow = true;
            process.Start();
            process.WaitForExit();
            process.Close();
        }
    }
}

namespace Hotspot.HotFolderMonitor
{
    /// <summary>
    /// Exposes the printer name and paper size name publicly, while the PaperSize object itself is
    /// reachable only inside this assembly through the get and set methods.
    /// </summary>
    public class Printer
    {
        private string printerName;
        private string paperSizeName;
        private System.Drawing.Printing.PaperSize paperSize;

        public string PrinterName
        {
            get { return printerName; }
            set { printerName = value; }
        }

        public string PaperSizeName
        {
            get { return paperSizeName; }
            set { paperSizeName = value; }
        }

        internal System.Drawing.Printing.PaperSize GetPaperSize()
        {
            return paperSize;
        }

        internal void SetPaperSize(System.Drawing.Printing.PaperSize value)
        {
            paperSize = value;
        }
    }
}

namespace Hotspot.Model
{
    using System;

    /// <summary>
    /// Carries two indices from an event to its handlers; both are 0 unless set.
    /// </summary>
    public class MyEventArgs : EventArgs
    {
        private int nextIndex;
        private int prevIndex;

        public int NextIndex
        {
            get { return nextIndex; }
            set { nextIndex = value; }
        }

        public int PrevIndex
        {
            get { return prevIndex; }
            set { prevIndex = value; }
        }
    }
}
