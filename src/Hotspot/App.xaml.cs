/*
 * Prepares configuration, runs a loading dialog, then hands over to the main window named by the
 * resource URI set in the constructor. InitStart fills the static AppConfig store that later views
 * read, such as the machine code Window_Reg shows, and it must run before the dialog. Unhandled
 * UI-thread exceptions are logged and marked handled.
 */
using System;
using System.Data;
using System.Windows;
using Hotspot.Helper;
using Configuration;
using AppCore;
using System.Diagnostics;
using System.IO;
using System.Windows.Threading;
using System.Text;
using Hotspot.Views;
using Resources;

namespace Hotspot
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {

        public App()
        {
            // The URI is relative and comes from a resource string; WPF opens this window only
            // after OnStartup returns.
            StartupUri = new Uri(StringResources.GetString(3500), UriKind.Relative);
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
           

            //初始化
            InitStart(); 

            // The initialisation dialog is the only window yet: closing it must not end the
            // application before the main window from StartupUri exists.
            ShutdownMode = ShutdownMode.OnExplicitShutdown;
            if (new Window_Initail().ShowDialog() != true)
            {
                // Any result but true, including cancel or close, ends the process with exit code
                // 0 before the main window opens.
                Environment.Exit(0);
            }
            ShutdownMode = ShutdownMode.OnLastWindowClose;
       
   
        }

        void InitStart()
        {
            //设置配置文件全局参数
            AppConfig.SetAppFolder(System.IO.Path.GetDirectoryName(System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName)); 
            AppConfig.SetHotspotFolder(StringResources.GetString(3342));
            AppConfig.SetConfigIniPath(AppConfig.GetHotspotFolder() + StringResources.GetString(3360));

            INIFileUtil IniHelper = null;
           
            // Creates an empty file when it is missing so INIFileUtil has one to read; Close
            // releases the stream that File.Create returns.
            if (!File.Exists(AppConfig.GetConfigIniPath()))
            {
                File.Create(AppConfig.GetConfigIniPath()).Close();
            }

            if (!System.IO.Directory.Exists(AppConfig.GetAppFolder() + StringResources.GetString(3422)))
            {
                System.IO.Directory.CreateDirectory(AppConfig.GetAppFolder() + StringResources.GetString(3422));
            }

            IniHelper = new INIFileUtil(AppConfig.GetConfigIniPath());


            IniHelper.getConfigIni();

            AppConfig.SetImageSaveFolder(IniHelper.ImageSave);
            AppConfig.PrintSet = IniHelper.PrintSet;
            AppConfig.SetFourthSetting(StringResources.GetString(3434));
            AppConfig.SetSeventhSetting(AppPaths.GetInstance().GetMachineCode());
           
            // Registration state starts unset on every launch; Window_Reg sets this flag to true
            // after a valid code.
            AppConfig.SetEighthFlag(false);
            AppConfig.SetNinthSetting("");
            AppConfig.SetCodeImage(null);

           


        }

       

        private void Application_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            StringBuilder strMessage = new StringBuilder();
            strMessage.AppendFormat(StringResources.GetString(3442), e.Exception.Message);
            if (e.Exception.InnerException != null)
            {
                strMessage.AppendFormat(StringResources.GetString(3484), e.Exception.InnerException.Message);
            }
            strMessage.AppendFormat(StringResources.GetString(3484), e.Exception.StackTrace);
            Log.Write(strMessage.ToString());
            // Marking the exception handled keeps the application running after the log write
            // rather than letting WPF end it.
            e.Handled = true;
        }


    }
}
