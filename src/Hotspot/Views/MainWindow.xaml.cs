/*
 * Main window of a hosted Wi-Fi hotspot tool that also browses, prints and deletes photo batches
 * saved into dated folders. At construction it records or reads a trial start date in the
 * registry; on Loaded it checks the license, reads the hosted network state through netsh, draws a
 * Wi-Fi QR code and starts a helper program. A one-shot background check and a 5-second timer then
 * colour status lamps by whether helper processes are running, and marshal UI changes to the
 * dispatcher. Packages (batch folders) are listed from the selected date folder and opened into
 * scenes (images). An optional FileSystemWatcher refreshes the list when new files appear.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using Hotspot.Helper;
using Hotspot.Updating;
using FileHelpers;
using AppCore;
using RegistryHelpers;
using System.Timers;
using System.Globalization;
using System.Drawing;
using System.Drawing.Printing;
using System.Diagnostics;
using Color = System.Windows.Media.Color;

namespace Hotspot.Views
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Runs netsh for GetNetType; it is reused on each call rather than created per call.
        /// </summary>
        private Process process1;
        private Process process2;
        /// <summary>
        /// While false, Loaded reads the license file and validates it before the trial logic runs.
        /// </summary>
        private Boolean isStartServer;
        /// <summary>
        /// Folder of the batch shown in scene view, or null while the batch list is shown.
        /// Printing, the scope of deletion and watcher refreshes all depend on it.
        /// </summary>
        private String openPackagePath;
        public string ip_stringC;
        /// <summary>
        /// Current date folder: the image-save folder plus a yyyy-MM-dd name. It is set at load and
        /// on each date-picker change.
        /// </summary>
        public string dateFolderPath;

        /// <summary>
        /// Reads and writes the license INI file named by AppPaths.LICENSE_FILE.
        /// </summary>
        private INIFileUtil iniFileUtil;
        /// <summary>
        /// Timer ticks run CheckServer only while this is true. It is cleared just before the app
        /// exits when hosted networking is refused or no adapter is found.
        /// </summary>
        private bool isFirstServer;
        /// <summary>
        /// Static 5-second timer created by StartCheckServerTask; its Elapsed handler runs on a
        /// thread-pool thread, not the UI thread.
        /// </summary>
        private static System.Timers.Timer aTimer;
        /// <summary>
        /// Tail of the netsh hosted-network status that follows the key label. GetWifiMessage reads
        /// the SSID from it, so GetWifiClienMessage must run first.
        /// </summary>
        public string statusoutstring;
        /// <summary>
        /// Cleared when netsh reports no resources for the hosted network; when false, Loaded skips
        /// reading the Wi-Fi settings and drawing the QR code.
        /// </summary>
        public bool isCreateWiFi;
        /// <summary>
        /// Both callers of UpdateIp set this before calling it, so the static address is assigned
        /// at most once per run.
        /// </summary>
        public bool isfirstIp;//是否是第一次获取IP
        /// <summary>
        /// Interface name of the hosted-network virtual adapter, found by UpdateIp and passed to
        /// netsh.
        /// </summary>
        public string connetname;

        #region 私有字段

        /// <summary>
        /// Batch list built from the subfolders of dateFolderPath; rebuilt on every AddPackages
        /// call.
        /// </summary>
        private ObservableCollection<Package> Packages;
        /// <summary>
        /// Images of the opened batch; rebuilt each time a batch is opened.
        /// </summary>
        private ObservableCollection<Scence> Scences;
        /// <summary>
        /// One templated control per Package, in the same order; OutputPackages copies them into
        /// ShowPanel.
        /// </summary>
        private ObservableCollection<UserControl> usercontrols;
        private ObservableCollection<UserControl> usercontrols_scence;

        /// <summary>
        /// Package shown as selected; click handlers clear its flag before selecting another.
        /// </summary>
        private Package currentPackage;
        private Scence currentScence;

        private Thread imagemonitor_Thread;
        /// <summary>
        /// Trial start date as dash-separated hex byte pairs. Loaded turns it back into a date when
        /// the license is not valid.
        /// </summary>
        private string check;

        public int tryCount;
        #endregion

        #region 构造函数
        /// <summary>
        /// Frees the GDI bitmap handle that CreateQrImgSorce gets from GetHbitmap.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("gdi32")]
        private static extern int DeleteObject(IntPtr o);
        /// <summary>
        /// Order matters here: the trial date and registry value are settled first, the customer
        /// dialog may end the process before any UI is built, and only then are the XAML controls
        /// created.
        /// </summary>
        public MainWindow()
        {
            process1 = new Process();
            process2 = new Process();
            ip_stringC = "";
            iniFileUtil = new INIFileUtil(AppPaths.LICENSE_FILE);
            isFirstServer = true;   //第一次进入
            statusoutstring = "";
            isCreateWiFi = true;
            connetname = "";
            RegistryHelper registryHelper = new RegistryHelper();
            // An existing registry value means the trial already started. Its hex string becomes
            // the ninth setting, and the start date is left as configured.
            if (registryHelper.isRegedit(Registry.CurrentUser, @"Software\Microsoft\mMycViper", @"mytool"))
            {
                check = registryHelper.GetRegeditValue(Registry.CurrentUser, @"Software\Microsoft\mMycViper", @"mytool");
                Configuration.AppConfig.SetNinthSetting(check);
            }
            else
            {
                // First run: today's date is stored as the trial start. It is kept as plain
                // yyyy-MM-dd text in the sixth setting, and as BitConverter hex pairs (e.g.
                // "31-32") in the registry and the ninth setting.
                string check1 = System.DateTime.Now.ToString("yyyy-MM-dd");
                byte[] isbuff = System.Text.Encoding.Default.GetBytes(check1);
                string butstring = BitConverter.ToString(isbuff);
                check = butstring;
                registryHelper.SetRegeditValue(Registry.CurrentUser, @"Software\Microsoft\mMycViper", @"mytool", butstring);
                Configuration.AppConfig.SetSixthSetting(check1);
                Configuration.AppConfig.SetNinthSetting(butstring);
                Openport();

            }

            // If the server folder or license file is missing, the customer dialog is shown.
            // Invoke on the window's own thread runs it synchronously, so a false result exits
            // before InitializeComponent.
            if (!System.IO.Directory.Exists(AppPaths.SERVERFOLDER) ||  //config命名前置条件判断
                 !System.IO.File.Exists(AppPaths.LICENSE_FILE))
            {
                this.Dispatcher.Invoke(new Action(ShowCustomerRead));
            }

            InitializeComponent();

            // The date picker starts on today, matching the date folder that ImageOpreation sets
            // at load.
            dateTimePicker.SelectedDate = DateTime.Now;
            Loaded += MainWindow_Loaded_1;
        }
        #endregion

        /// <summary>
        /// Runs "netsh"-style listing "netstat -ano" through UpdateManager on first run only; its
        /// output is not kept.
        /// </summary>
        public void Openport()
        {
            UpdateManager.GetInstance().ExecuteCmdScript("netstat -ano");
        }
        /// <summary>
        /// 生成二位码方法
        /// </summary>
        /// <param name="stringContent">要生成二维码的字符串</param>
        /// <param name="width">二维码图片宽度</param>
        /// <param name="height">二维码图片高度</param>
        /// <returns>二维码图片</returns>
        private ImageSource CreateQrImgSorce(string stringContent, int width, int height)
        {

            // Encodes the text as a QR code with ZXing, using UTF-8 without an ECI marker and no
            // quiet-zone margin, at the requested pixel size.
            var barcodeWriter = new ZXing.BarcodeWriter();
            barcodeWriter.Format = ZXing.BarcodeFormat.QR_CODE;
            var options = new ZXing.QrCode.QrCodeEncodingOptions();
            options.DisableECI = true;
            options.CharacterSet = "UTF-8";
            options.Width = width;
            options.Height = height;
            options.Margin = 0;
            barcodeWriter.Options = options;
            Bitmap map = barcodeWriter.Write(stringContent);
            // GetHbitmap creates a GDI handle that WPF copies into a BitmapSource. DeleteObject
            // must follow, or each call leaks a GDI object.
            IntPtr ip = map.GetHbitmap();
            BitmapSource bitmapSource = Imaging.CreateBitmapSourceFromHBitmap(ip, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            DeleteObject(ip);
            return bitmapSource;
        }


        /// <summary>
        /// Runs once the window is shown. It settles registration state, then sets up Wi-Fi state,
        /// the QR code, the helper program, server checks and the batch list, in that order.
        /// </summary>
        private void MainWindow_Loaded_1(object sender, RoutedEventArgs e)
        {
            if (!isStartServer)
            {
                // A valid license sets the registered flag. Otherwise the hex trial string is
                // turned back into bytes and then a yyyy-MM-dd date, e.g. "31-32" becomes bytes
                // 0x31 0x32, for the trial check below.
                iniFileUtil.getLicenseIni();
                if (iniFileUtil.licenses != null)
                {
                    //检测是否存在两种加密的license,若存在，替换
                    if (AppPaths.GetInstance().IsValidLicense(iniFileUtil.licenses))
                    {
                        Configuration.AppConfig.SetEighthFlag(true);
                    }
                    else
                    {
                        //第二种加密方式进行检测
                        String de = null;
                        String[] sArray = check.Split('-');
                        byte[] buff = new byte[sArray.Length];
                        for (int i = 0; i < sArray.Length; i++)
                        {
                            buff[i] = byte.Parse(sArray[i], System.Globalization.NumberStyles.AllowHexSpecifier);
                        }
                        String out1 = System.Text.Encoding.Default.GetString(buff);
                        de = out1;
                        Configuration.AppConfig.SetSixthSetting(de);
                    }
                }
            }

            // Unregistered users are shown the trial count; the hex trial string is also written
            // to the License section of the INI file under "use".
            bool isCanUse = Configuration.AppConfig.GetEighthFlag();
            if (!isCanUse)
            {
                iniFileUtil.IniWriteValue("License", "use", Configuration.AppConfig.GetNinthSetting());
                DateTimeFormatInfo dtFormat = new DateTimeFormatInfo();
                dtFormat.ShortDatePattern = @"yyyy-MM-dd";
                // dayout counts the start day as day 1. Starting and checking on the same date
                // gives span 0 and dayout 1; eight days later gives dayout 9, still inside the
                // trial.
                DateTime regDate = Convert.ToDateTime(Configuration.AppConfig.GetSixthSetting(),dtFormat);
                DateTime regCurrentDate = System.DateTime.Now.Date;
                TimeSpan regSpan = regCurrentDate.Subtract(regDate);
                int dayout = (regSpan.Days+1);

                if (dayout <= 9)
                {
                    string captionn = "发现提示！";
                    string messageBoxText = "您好： 您该产品已体验 "+dayout + " 天，还可体验9天 可联系客服同事获取激活Key（激活城市单位和姓名）！";
                    MessageBoxButton buttonss = MessageBoxButton.YesNo;
                    MessageBoxImage iconss = MessageBoxImage.Information;
                    // Within the trial, Yes opens the registration window. This window is closed
                    // first, and the dialog then runs modally.
                    if (MessageBox.Show(messageBoxText, captionn, buttonss, iconss) == MessageBoxResult.Yes)
                    {
                        Window_Reg reg = new Window_Reg(true);
                        reg.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                        this.Close();
                        reg.ShowDialog();
                    }
                }
                else
                {
                    // From day 10 on, the registration window is forced. A false result ends the
                    // process, and any other result lets loading continue.
                    MessageBox.Show("试用期已结束，请联系客服工程师获取激活KEY:400-000-0000。","提示");

                    Window_Reg reg = new Window_Reg();
                    reg.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                    this.Close();
                    bool? result = reg.ShowDialog();
                    if (result == false)
                    {
                        this.Close();
                        Environment.Exit(0);
                    }
                }
                // Remaining days shown in the title: dayout 1 gives 8, dayout 9 gives 0, and
                // dayout 10 or more gives a negative value, which shows as expired.
                int startdate = 9 - dayout;
                if (startdate < 0)
                {
                    labTitle.Content = "试用期已到!";
                }
                else
                {
                    labTitle.Content = "试用版" + startdate.ToString() + "天后结束！";
                }
            }
            else
            {
                labTitle.Content = "已注册用户";
                btnRegA.Visibility = Visibility.Collapsed;
            }

            // Reads hosted network status first; it fills statusoutstring and isCreateWiFi, which
            // the QR step below depends on.
            GetWifiClienMessage();

            if (isCreateWiFi)
            {
                GetWifiMessage();
                // Builds the standard Wi-Fi QR payload, e.g. SSID "Shop" with key "12345678" gives
                // "WIFI:T:WPA;S:Shop;P:12345678;;".
                QrImage.Source = CreateQrImgSorce("WIFI:T:WPA;S:" + txtwifiname.Text + ";P:" + txtwifipsd.Text + ";;", 200, 200);
            }
            //发送线程开始发送二维码
            Thread sendqr = new Thread(new ThreadStart(Loadqrcodedatasend));
            // The helper program is started from an STA thread so the UI thread does not wait on
            // process start.
            sendqr.SetApartmentState(ApartmentState.STA);
            sendqr.Start();
            
            // An immediate delayed check on a background thread, then a check every 5 seconds on
            // the timer.
            OnInitial();//服务工作状态判断
            StartCheckServerTask();
            ImageOpreation();
        }

        /// <summary>
        /// Resets the listed date folder to today and rebuilds the batch list.
        /// </summary>
        public void ImageOpreation()
        {

            // A day's batch folder is the image-save folder plus the date as yyyy-MM-dd.
            dateFolderPath = Configuration.AppConfig.GetImageSaveFolder()+ "\\" + DateTime.Now.ToString(@"yyyy-MM-dd");//每次获取当前日期
            AddPackages();
        }

        /// <summary>
        /// One check, 1.5 s after load, off the UI thread; being a background thread, it cannot
        /// keep the process alive after the window closes.
        /// </summary>
        public void OnInitial()
        {
            Thread thread = new Thread(FristCheckServer);
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;//设置为后台线程防止线程在关闭窗体后依然挂着
            thread.Start();

        }

        #region 刷新boss工作状态
        /// <summary>
        /// Each call makes a new timer and replaces the static reference; Loaded calls it once.
        /// </summary>
        public void StartCheckServerTask()
        {
            //创建一个定时器对象实例
            aTimer = new System.Timers.Timer();
            //设置定时器时间间隔
            aTimer.Interval = 5000;
            //设置定时器到期时操作的方法
            aTimer.Elapsed += new System.Timers.ElapsedEventHandler(Timer_Task);
            // 开启计时器
            aTimer.Start();
        }

        /// <summary>
        /// Stops polling once isFirstServer is cleared, which happens only on the paths that exit
        /// the app.
        /// </summary>
        public void Timer_Task(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (isFirstServer)
            {
                CheckServer();
            }
        }

        public void FristCheckServer()
        {
            Thread.Sleep(1500);
            CheckServer();
        }

        /// <summary>
        /// Runs on background or timer threads, so every brush change and the Wi-Fi status read are
        /// queued to the UI dispatcher with BeginInvoke.
        /// </summary>
        public void CheckServer()
        {
            // GetProcessesByName takes the name without ".exe". A lamp turns green when at least
            // one process of each name it shows exists.
            Process[] hotspotProcesses = Process.GetProcessesByName("Hotspot.HotSpot");
            if (hotspotProcesses.Length <= 0)
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    InterServer.Fill = new SolidColorBrush(Colors.Red);
                }), null);
            }
            else
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    InterServer.Fill = new SolidColorBrush(Color.FromRgb(0, 177, 80));
                }), null);
            }

            // InterServer is set twice per check; the later setting is green only when both the
            // hotspot and hotfolder processes exist, so it is what the lamp finally shows.
            Process[] hotFolderProcesses = Process.GetProcessesByName("Hotspot.hotfolder");
            if (hotFolderProcesses.Length <= 0 || hotspotProcesses.Length <= 0)
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    InterServer.Fill = new SolidColorBrush(Colors.Red);
                }));
            }
            else
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    InterServer.Fill = new SolidColorBrush(Color.FromRgb(0, 177, 80));
                }));
            }

            // HotServer reflects only whether a process named Hotspot.Server is running.
            Process[] serverProcesses = Process.GetProcessesByName("Hotspot.Server");
            if (serverProcesses.Length <= 0)
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    HotServer.Fill = new SolidColorBrush(Colors.Red);
                }));
            }
            else
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    HotServer.Fill = new SolidColorBrush(Color.FromRgb(0, 177, 80));
                }));
            }
            //进行网络状态获取
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                GetWifiClienMessage();
            }));
        }

        #endregion

        #region 工作方法
        /// <summary>
        /// Starts the helper executable from the Hotspot folder hidden, without waiting for it.
        /// </summary>
        private void Loadqrcodedatasend()//发送线程方法
        {
            UpdateManager.GetInstance().StartHidden(Configuration.AppConfig.GetHotspotFolder() + "\\loadqrcodedatasend.exe");
        }

        /// <summary>
        /// Maps the netsh hosted-network output to three codes: "开启" when it contains "已启用"
        /// (enabled), "不允许" when it contains that word (not allowed), else the text "null", not a
        /// null reference.
        /// </summary>
        private string GetWifiType()//判断无线网卡是否关闭
        {
            string out_text = UpdateManager.GetInstance().ExecuteCmdScript(@"netsh wlan show hostednetwork");
            if (out_text.Contains("已启用"))
            {
                return "开启";
            }
            else if (out_text.Contains("不允许"))
            {
                return "不允许";
            }
            else
                return "null";
        }

        /// <summary>
        /// Fills the SSID and key boxes. The SSID is the text between the first two double quotes
        /// of statusoutstring.
        /// </summary>
        private void GetWifiMessage()   //获取无线网卡信息显示在guan窗体中
        {
            txtwifiname.Text = statusoutstring.Split('"')[1];
            string wifipasscode = UpdateManager.GetInstance().ExecuteCmdScript(@"netsh wlan show hostednetwork setting=security");
            if (wifipasscode == null)
            {
                Log.Write("WIFI创建功能不可用！请理解在用户配置文件中手动启用WIFI共享。");
                MessageBox.Show("WIFI创建功能不可用！请理解在用户配置文件中手动启用WIFI共享。");
                ExitApp();
                this.Close();
                Environment.Exit(0);
            }
            int out_indextext = wifipasscode.IndexOf(@":");
            string out_passcode = wifipasscode.Substring(out_indextext + 10);
            txtwifipsd.Text = out_passcode.Split('\n')[6].Split(' ')[13].Trim();
        }


        /// <summary>
        /// Runs netsh through the shared process1 and returns the whole standard output, waiting
        /// until the stream ends.
        /// </summary>
        private string GetNetType() //判断是否启动网络状态
        {
            process1.StartInfo.FileName = @"netsh.exe";
            process1.StartInfo.Arguments = @"wlan show hostednetwork";
            process1.StartInfo.UseShellExecute = false;
            process1.StartInfo.RedirectStandardOutput = true;
            process1.StartInfo.CreateNoWindow = true;
            process1.Start();
            string out_str = process1.StandardOutput.ReadToEnd();
            return out_str;
        }


        /// <summary>
        /// Reads hosted network status and sets the lamp, buttons and client count from it. Any
        /// exception, for example an index past the end of a differently laid out output, is caught
        /// below, logs and ends the process.
        /// </summary>
        private void GetWifiClienMessage()
        {

            try
            {
                // When hosting is not allowed or no adapter output matches, polling is stopped and
                // the app exits after a message.
                string server_state = GetWifiType();
                if (server_state.Equals("开启") == false)
                {
                    if (server_state.Equals("不允许") == true)  //找到
                    {
                        isFirstServer = false;
                        string caption = "提示";
                        string messageBoxText = "无法开启热点，请增加WiFi免费热点服务！";
                        System.Windows.MessageBoxButton buttons = MessageBoxButton.OK;
                        System.Windows.MessageBoxImage icons = MessageBoxImage.Hand;
                        System.Windows.MessageBox.Show(this, messageBoxText, caption, buttons, icons);
                        ExitApp();
                        this.Close();
                        Environment.Exit(0);
                    }
                    else if (server_state.Equals("null") == true)
                    {
                        isFirstServer = false;
                        string caption = "提示";
                        string messageBoxText = "找不到无线网卡设备！请插入USB无线网卡设备";
                        System.Windows.MessageBoxButton buttons = MessageBoxButton.OK;
                        System.Windows.MessageBoxImage icons = MessageBoxImage.Hand;
                        System.Windows.MessageBox.Show(this, messageBoxText, caption, buttons, icons);
                        ExitApp();
                        this.Close();
                        Environment.Exit(0);
                    }
                }

                string StatusOut = UpdateManager.GetInstance().ExecuteCmdScript(@"netsh wlan show hostednetwork");
                if (StatusOut == null)
                {
                    Log.Write("WIFI创建功能不可用！请理解在用户配置文件中手动启用WIFI共享。");
                    MessageBox.Show("WIFI创建功能不可用！请理解在用户配置文件中手动启用WIFI共享。");
                    ExitApp();
                    this.Close();
                }
                // Text after the key label plus 15 characters is kept for GetWifiMessage. The
                // branches below test fixed character positions in it, so they only hold for the
                // expected netsh layout.
                int out_indextext = StatusOut.IndexOf(@"密钥");
                string out_wifiname = StatusOut.Substring(out_indextext + 15);
                statusoutstring = out_wifiname;
                // Contains "no resources are available to complete the requested operation":
                // nothing can be hosted, so the QR code is not built at load.
                if (out_wifiname.Contains("没有资源可用于完成请求的操作。"))  //找到
                {
                    isCreateWiFi = false;//关闭状态
                    WiFiServer.Fill = new SolidColorBrush(Colors.Red);//关闭状态灯灭
                    btn_CreatHots.Content = "创建网络";

                    btn_OpenHots.IsEnabled = false;
                    labelclient.Content = "0";
                }
                else if (out_wifiname[83] == 'D')
                {
                    isCreateWiFi = true;
                    WiFiServer.Fill = new SolidColorBrush(Colors.Red);
                    btn_CreatHots.Content = "创建网络";

                    btn_OpenHots.IsEnabled = false;
                    labelclient.Content = "0";
                }
                else if (out_wifiname.Split('\n')[11][29] == 'N')
                {
                    WiFiServer.Fill = new SolidColorBrush(Colors.Red);
                    btn_CreatHots.Content = "修改网络";
                    btn_OpenHots.Content = "启动网络";
                    labelclient.Content = "0";
                }
                else
                {
                    WiFiServer.Fill = new SolidColorBrush(Color.FromRgb(0, 177, 80));
                    btn_CreatHots.Content = "修改网络";
                    btn_OpenHots.Content = "暂停网络";
                    labelclient.Content = out_wifiname.Split('\n')[15][29].ToString();
                    if (isfirstIp == false)
                    {
                        isfirstIp = true;
                        UpdateIp();
                    }
                }
            }
            catch
            {
                Log.Write("WIFI创建功能不可用！请理解在用户配置文件中手动启用WIFI共享。");
                MessageBox.Show("WIFI创建功能不可用！请理解在用户配置文件中手动启用WIFI共享。");
                ExitApp();
                this.Close();
                Environment.Exit(0);
            }

        }

        #endregion

        #region 窗体相关按钮操作

        /// <summary>
        /// Lets the borderless window be dragged by the mouse.
        /// </summary>
        private void canMove(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        /// <summary>
        /// Close ends the whole process after ExitApp, not just this window.
        /// </summary>
        private void btn_close_Click(object sender, RoutedEventArgs e)
        {
            ExitApp();
            this.Close();
            Environment.Exit(0);
        }
        /// <summary>
        /// Starts the same helper executable again, hidden, but only if it exists in the Hotspot
        /// folder.
        /// </summary>
        public void ExitApp()
        {
            if (File.Exists(Configuration.AppConfig.GetHotspotFolder() + "\\loadqrcodedatasend.exe"))
            {
                UpdateManager.GetInstance().StartHidden(Configuration.AppConfig.GetHotspotFolder() + "\\loadqrcodedatasend.exe");
            }
        }

        private void btn_min_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        private void btn_set_Click(object sender, RoutedEventArgs e)
        {
            menu.IsOpen = true;
        }

        #endregion
        /// <summary>
        /// A cleared date keeps the listed date folder; otherwise the list moves to the chosen
        /// day's folder.
        /// </summary>
        private void dateTimePicker_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            // A cleared date keeps the listed date folder.
            if (dateTimePicker.SelectedDate == null)
                return;
            dateFolderPath = Configuration.AppConfig.GetImageSaveFolder() + "\\" + dateTimePicker.SelectedDate.Value.ToString(@"yyyy-MM-dd");
            AddPackages();

        }

        #region wifi操作相关按钮
        /// <summary>
        /// Starts the hosted network through netsh without waiting; output is redirected but not
        /// read.
        /// </summary>
        private void StartWifiOut()
        {
            Process process_wifi = new Process();
            process_wifi.StartInfo.FileName = @"netsh.exe";
            process_wifi.StartInfo.Arguments = @"wlan start hostednetwork";
            process_wifi.StartInfo.UseShellExecute = false;
            process_wifi.StartInfo.RedirectStandardOutput = true;
            process_wifi.StartInfo.CreateNoWindow = true;
            process_wifi.Start();
        }

        /// <summary>
        /// Stops the hosted network the same way, also without waiting for netsh to finish.
        /// </summary>
        private void EndWifiOut()
        {
            Process process_wifi = new Process();
            process_wifi.StartInfo.FileName = @"netsh.exe";
            process_wifi.StartInfo.Arguments = @"wlan stop hostednetwork";
            process_wifi.StartInfo.UseShellExecute = false;
            process_wifi.StartInfo.RedirectStandardOutput = true;
            process_wifi.StartInfo.CreateNoWindow = true;
            process_wifi.Start();

        }



        /// <summary>
        /// Needs both fields, and a key of at least 8 characters. A running network is stopped
        /// first, then the SSID and key are set. Double quotes are stripped so neither value can
        /// close the quoted netsh argument.
        /// </summary>
        private void btn_CreatHots_Click(object sender, RoutedEventArgs e)
        {
            if (txtwifiname.Text != "" && txtwifipsd.Text != "")
            {
                if (txtwifipsd.Text.Length < 8)
                {
                    MessageBox.Show("密钥必须为8位及8位以上的字符！");
                    return;
                }
                if (btn_OpenHots.Content.ToString() == "暂停网络")
                {
                    EndWifiOut();
                }

                //创建网络命令
                Process process_wifi = new Process();
                process_wifi.StartInfo.FileName = @"netsh.exe";
                process_wifi.StartInfo.Arguments = @"wlan set hostednetwork mode=allow ssid=""" + txtwifiname.Text.Replace("\"", "") + @""" key=""" + txtwifipsd.Text.Replace("\"", "") + @"""";
                process_wifi.StartInfo.UseShellExecute = false;
                process_wifi.StartInfo.RedirectStandardOutput = true;
                process_wifi.StartInfo.CreateNoWindow = true;
                process_wifi.Start();
                // The start button is enabled as soon as netsh is launched, without checking its
                // result.
                btn_OpenHots.IsEnabled = true;
                btn_CreatHots.Content = "修改网络";
            }

        }

        /// <summary>
        /// The button caption is the state: "暂停网络" (pause) stops the network, and any other caption
        /// starts it and turns the lamp green.
        /// </summary>
        private void btn_OpenHots_Click(object sender, RoutedEventArgs e)
        {
            if (btn_OpenHots.Content.ToString() == "暂停网络")
            {
                EndWifiOut();
                WiFiServer.Fill = new SolidColorBrush(Colors.Red);
                labelclient.Content = "0";
                btn_OpenHots.Content = "启动网络";
            }
            else
            {
                StartWifiOut();
                WiFiServer.Fill = new SolidColorBrush(Color.FromRgb(0, 177, 80));
                btn_OpenHots.Content = "暂停网络";
                if (isfirstIp == false)
                {
                    isfirstIp = true;
                    UpdateIp();
                }

            }

        }

        /// <summary>
        /// Finds the first adapter whose description names the hosted network virtual adapter and
        /// gives it the static address 192.168.137.1. With no match, connetname keeps its previous
        /// value.
        /// </summary>
        public void UpdateIp()
        {
            NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces();
            foreach (var ni in adapters)
            {
                if (ni.Description.Contains("Microsoft Hosted Network Virtual Adapter"))
                {
                    connetname = ni.Name;
                    break;
                }
            }
            string out_ip = @"cmd.exe /c netsh interface ip set address name=""" + connetname.Replace("\"", "") + @""" source=static addr=192.168.137.1";
            UpdateManager.GetInstance().ExecuteCommand(out_ip);
        }



        #endregion

        #region 主色面板

        /// <summary>
        /// Rebuilds the batch list for dateFolderPath, shows it and selects the first batch. It
        /// always returns to list view: the open batch is cleared and printing is disabled.
        /// </summary>
        private void AddPackages()
        {
            BindPackages();
            OutputPackages();

            if (Packages.Count > 0)
            {
                Packages[0].IsSelected = true;
                currentPackage = Packages[0];
            }
            // A null openPackagePath means no batch is open. Printing is disabled, deletion applies
            // to the whole date folder, and the folder watcher may refresh the list.
            openPackagePath = null;
            btnAllPrint.IsEnabled = false;
        }

        /// <summary>
        /// Each subfolder of the date folder that holds at least one file matching "*.jpg*", at any
        /// depth, becomes a Package. The first match is its cover, and the match count its size. A
        /// missing folder leaves the list empty.
        /// </summary>
        private void lvCreateList()
        {
            Packages = new ObservableCollection<Package>();

            List<string> dirs = DirectoryHelper.GetSubDirectories(dateFolderPath);
            if (dirs == null)
            {
                return;
            }

            foreach (var item in dirs)
            {
                string[] filesList = Directory.GetFiles(item, @"*.jpg*", SearchOption.AllDirectories);
                if (filesList.Length > 0)
                {
                    Package package = new Package(item,
                        filesList[0],
                        filesList.Length);

                    Packages.Add(package);
                }

            }

        }

        /// <summary>
        /// Wraps each Package in a control using the PackagePanel template, with click,
        /// double-click and a context menu to open or delete its folder.
        /// </summary>
        private void BindPackages()//展示相关数据控制
        {
            lvCreateList();

            usercontrols = new ObservableCollection<UserControl>();

            foreach (var package in Packages)
            {
                UserControl userctrl = new UserControl();
                userctrl.Margin = new Thickness(10, 10, 10, 10);
                userctrl.Content = package;
                userctrl.ContentTemplate = (DataTemplate)this.FindResource("PackagePanel");
                userctrl.MouseLeftButtonUp += usercontrol_MouseLeftButtonUp;
                userctrl.MouseDoubleClick += usercontrol_MouseDoubleClick;

                ContextMenu menu = new ContextMenu();
                MenuItem open_file = new MenuItem() { Header = "打开照片文件夹" };
                MenuItem open_dele = new MenuItem() { Header = "删除" };
                open_file.Click += Open_file_Click;
                open_dele.Click += Open_dele_Click;
                menu.Items.Add(open_file);
                menu.Items.Add(new Separator());
                menu.Items.Add(open_dele);

                ContextMenuService.SetContextMenu(userctrl, menu);

                usercontrols.Add(userctrl);
            }
        }



        /// <summary>
        /// Recovers the batch folder from the cover image path. The search for the next backslash
        /// starts two past the date folder length, e.g. date folder "D:\img\day" (length 10) and
        /// image "D:\img\day\A1\x.jpg" give "D:\img\day\A1".
        /// </summary>
        private void Open_file_Click(object sender, RoutedEventArgs e)
        {
            var mi = sender as MenuItem;
            ContextMenu cm = mi.Parent as ContextMenu;
            UserControl uc = cm.PlacementTarget as UserControl;
            Package package = (Package)uc.Content;
            string filepath = package.ImagePath;//存储文件路径
            int tkey = filepath.IndexOf("\\", dateFolderPath.Length + 2);
            filepath = filepath.Substring(0, tkey);

            Process.Start("explorer.exe", filepath);
        }

        /// <summary>
        /// Deletes the batch folder found as in Open_file_Click, waits 200 ms, then rebuilds the
        /// list from disk.
        /// </summary>
        private void Open_dele_Click(object sender, RoutedEventArgs e)
        {
            var mi = sender as MenuItem;
            ContextMenu cm = mi.Parent as ContextMenu;
            UserControl uc = cm.PlacementTarget as UserControl;
            Package package = (Package)uc.Content;
            usercontrols.Remove(uc);

            string filepath = package.ImagePath;
            int tkey = filepath.IndexOf("\\", dateFolderPath.Length + 2);
            filepath = filepath.Substring(0, tkey);
            DirectoryHelper.DeleteDirectory(filepath);
            Thread.Sleep(200);
            AddPackages();
        }

        /// <summary>
        /// Every file matching "*.jpg*" under the batch, at any depth, becomes one Scence.
        /// </summary>
        private void AddScence(string imgPath)
        {
            Scences = new ObservableCollection<Scence>();

            string[] filesList = Directory.GetFiles(imgPath, @"*.jpg*", SearchOption.AllDirectories);
            if (filesList.Length > 0)
            {
                foreach (var item in filesList)
                {
                    Scences.Add(new Scence(item));
                }
            }
        }

        /// <summary>
        /// Wraps each Scence in a control using the ScencePanel template; double-click is wired to
        /// an empty handler.
        /// </summary>
        private void BindScences(string imgPath)
        {
            AddScence(imgPath);

            usercontrols_scence = new ObservableCollection<UserControl>();

            foreach (var scence in Scences)
            {
                UserControl userctrl = new UserControl();
                userctrl.Margin = new Thickness(15, 15, 15, 15);
                userctrl.Content = scence;
                userctrl.ContentTemplate = (DataTemplate)this.FindResource("ScencePanel");
                userctrl.MouseLeftButtonUp += userctrl_MouseLeftButtonUp;
                userctrl.MouseDoubleClick += usercontrol_MouseDoubleClick_1;
                usercontrols_scence.Add(userctrl);
            }
        }

        /// <summary>
        /// Replaces whatever ShowPanel holds, batches or scenes, with the batch controls.
        /// </summary>
        private void OutputPackages()
        {
            ShowPanel.Children.Clear();
            foreach (UserControl usercontrol in usercontrols)
            {
                ShowPanel.Children.Add(usercontrol);
            }
        }

        /// <summary>
        /// Switches ShowPanel to the images of one batch and selects the first image if there is
        /// one.
        /// </summary>
        private void OutputScences(string imgPath)
        {
            ShowPanel.Children.Clear();
            BindScences(imgPath);
            foreach (UserControl usercontrol in usercontrols_scence)
            {
                ShowPanel.Children.Add(usercontrol);
            }

            if (Scences.Count > 0)
            {
                Scences[0].IsSelected = true;
                currentScence = Scences[0];
            }
        }

        /// <summary>
        /// A batch can only be clicked when the list is non-empty, and AddPackages then sets
        /// currentPackage, so it is not null here.
        /// </summary>
        private void usercontrol_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Package package = (Package)((UserControl)sender).Content;
            currentPackage.IsSelected = false;
            package.IsSelected = true;
            currentPackage = package;
        }
        //监听鼠标事件改变图片点击状态
        private void userctrl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Scence scence = (Scence)((UserControl)sender).Content;
            currentScence.IsSelected = false;
            scence.IsSelected = true;
            currentScence = scence;
        }

        /// <summary>
        /// Opens a batch: scenes are shown and openPackagePath is set, which enables printing,
        /// narrows deletion to this batch and pauses watcher refreshes.
        /// </summary>
        private void usercontrol_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Package package = (Package)((UserControl)sender).Content;
            OutputScences(package.PackagePath);
            openPackagePath = package.PackagePath;
            btnAllPrint.IsEnabled = true;
        }

        private void usercontrol_MouseDoubleClick_1(object sender, MouseButtonEventArgs e)
        {

        }


        /// <summary>
        /// Reloads the batch list and returns from any open batch to list view.
        /// </summary>
        private void btnAllFresh_Click(object sender, RoutedEventArgs e)//刷新按钮
        {
            AddPackages();
        }

        /// <summary>
        /// Registered users only. With a batch open, only that folder is deleted; otherwise the
        /// whole date folder is. Deletion runs under UpdateManager's loading wrapper, and the list
        /// is rebuilt afterwards.
        /// </summary>
        private void btnAllDel_Click(object sender, RoutedEventArgs e) //“删除选中”按钮
        {
            if (Configuration.AppConfig.GetEighthFlag())
            {
                string messageboxTxt = "";
                String folderpath = null;
                if (openPackagePath != null)
                {
                    int index = openPackagePath.LastIndexOf("\\");
                    folderpath = openPackagePath.Substring(index + 1);
                    messageboxTxt = "确认删除" + folderpath + "这个文件夹吗？";
                }
                else
                {
                    messageboxTxt = "确认删除" + Path.GetFileName(dateFolderPath) + "这个文件夹集合吗？";
                }
                string caption = "提示";
                MessageBoxButton buttons = MessageBoxButton.YesNo;
                MessageBoxImage icons = MessageBoxImage.Question;
                if (MessageBox.Show(messageboxTxt, caption, buttons, icons) == MessageBoxResult.Yes)
                {
                    if (openPackagePath != null)
                    {
                        if (Directory.Exists(openPackagePath))
                        {
                            UpdateManager.GetInstance().RunWithLoading(() =>
                            {
                                DirectoryHelper.DeleteDirectory(openPackagePath);
                                Thread.Sleep(200);
                            }
                            , "正在删除...");
                            AddPackages();
                        }
                    }
                    else
                    {
                        if (Directory.Exists(dateFolderPath))
                        {
                            UpdateManager.GetInstance().RunWithLoading(() =>
                            {
                                DirectoryHelper.DeleteDirectory(dateFolderPath);
                                Thread.Sleep(200);
                            }
                             , "正在删除...");
                            AddPackages();
                        }
                    }

                }
            }
            else
            {
                MessageBox.Show("您不是有效注册用户,此功能不可用！");
            }
        }
        //打印整个事件
        private void btnAllPrint_Click(object sender, RoutedEventArgs e)
        {
            // Registered users only, with a batch open, confirmed and still on disk. A printer
            // must be configured, then each image under the batch is printed as its own document.
            if (Configuration.AppConfig.GetEighthFlag())
            {
                if (openPackagePath != null)//判断是否选中文件
                {
                    string messageboxTxt = "";
                    string folderpath = null;
                    var index = openPackagePath.LastIndexOf("\\");
                    folderpath = openPackagePath.Substring(index + 1);
                    messageboxTxt = "确认打印" + folderpath + "这个文件夹吗？";

                    string caption = "提示";
                    MessageBoxButton buttons = MessageBoxButton.YesNo;
                    MessageBoxImage icons = MessageBoxImage.Question;
                    if (MessageBox.Show(messageboxTxt, caption, buttons, icons) == MessageBoxResult.Yes && Directory.Exists(openPackagePath))
                    {
                        if (Configuration.AppConfig.PrintSet == null)
                        {
                            MessageBox.Show("没有发现指定打印机");
                            return;
                        }

                        //获取该路径下全部图片文件
                        string[] filesList = Directory.GetFiles(openPackagePath, @"*.jpg*", SearchOption.AllDirectories);
                        foreach (string str in filesList)
                        {
                            PrintImageFile(str);
                        }
                    }
                }
            }
            else
            {
                MessageBox.Show("您不是有效注册用户,此功能不可用！");
            }

        }

        /// <summary>
        /// One print job per image on the configured printer, with zero margins; the page handler
        /// is an ImagePrinter holding the file name.
        /// </summary>
        private void PrintImageFile(string imagePath)
        {
            ImagePrinter fileToPrint = new ImagePrinter();
            fileToPrint.fileName = imagePath;
            PrintDocument printDoc = new PrintDocument();
            printDoc.PrinterSettings.PrinterName = Configuration.AppConfig.PrintSet;

            printDoc.DocumentName = Path.GetFileName(fileToPrint.fileName);
            printDoc.DefaultPageSettings.Margins = new Margins(0, 0, 0, 0); //设置页面边距 通过页面设置允许退出页边距限制 

            printDoc.PrintController = new StandardPrintController();//设置打印机PrintController

            printDoc.PrintPage += new PrintPageEventHandler(fileToPrint.OnPrintPage);
            printDoc.Print();
        }

        /// <summary>
        /// Prints one image per page; the file is loaded in the page handler and disposed after
        /// drawing.
        /// </summary>
        private sealed class ImagePrinter
        {
            public string fileName;

            public void OnPrintPage(object sender, PrintPageEventArgs e)
            {
                System.Drawing.Image image = System.Drawing.Image.FromFile(fileName);
                // The image is fitted into the full page bounds with the Scale cropping mode.
                // ComputeCopyCoords supplies the source and destination rectangles in pixels.
                RectangleF pageRect = new Rectangle(0, 0, e.PageBounds.Width, e.PageBounds.Height);
                Hotspot.HotFolderMonitor.Calculations.CopyCoordinates coords = Hotspot.HotFolderMonitor.Calculations.ComputeCopyCoords(pageRect, image.Size, Hotspot.HotFolderMonitor.CroppingModes.Scale);
                e.Graphics.DrawImage(image, coords.Destination, coords.Source, GraphicsUnit.Pixel);
                image.Dispose();
            }
        }



        #endregion

        /// <summary>
        /// Search reloads the batch list for the current date folder.
        /// </summary>
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            AddPackages();
        }

        /// <summary>
        /// A successful registration updates the title; the register button stays visible.
        /// </summary>
        private void btnRegA_Click(object sender, RoutedEventArgs e)
        {
            Window windowReg = new Window_Reg();
            bool? result = windowReg.ShowDialog();
            if (result == true)
            {
                labTitle.Content = "已注册用户";
            }
        }

        #region 二次冲印
        /// <summary>
        /// Shown from the constructor when the server folder or license file is missing; a false
        /// result exits before the window is built.
        /// </summary>
        private void ShowCustomerRead()
        {
            CustomerRead read = new CustomerRead();
            bool? result = read.ShowDialog();
            if (result == false)
            {
                this.Close();
                Environment.Exit(0);
            }
        }
        #endregion

        #region 菜单事件
        /// <summary>
        /// Dispatches on the menu item's CommandParameter text; an empty parameter does nothing,
        /// and unknown values fall through the switch.
        /// </summary>
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            string action = ((MenuItem)sender).CommandParameter.ToString();
            if (action.Length == 0)
                return;

            switch (action)
            {
                case "ShowWindow_Config":
                    Window windowConfig = new WindowConfig();
                    windowConfig.ShowDialog();
                    break;
                case "ShowWindow_AppInfo":
                    if (Configuration.AppConfig.GetEighthFlag())
                    {
                        MessageBox.Show("您当前已经是注册用户，无需再注册！");
                        break;
                    }
                    Window windowReg = new Window_Reg();
                    bool? result = windowReg.ShowDialog();
                    if (result == true)
                    {
                        labTitle.Content = "已注册用户";
                    }
                    break;
                case "AppClose":
                    // The "AppClose" entry runs UpdateManager's update routine; it does not close
                    // the window here.
                    UpdateManager.GetInstance().Update();
                    break;
                case "Setting":
                    // "Setting" saves the current QR code as a JPEG through a copied Bitmap; any
                    // error is logged and reported instead of thrown.
                    if (QrImage != null)
                    {
                        try
                        {
                            Microsoft.Win32.SaveFileDialog sfd = new Microsoft.Win32.SaveFileDialog();
                            sfd.Filter = @"图像文件(*.JPG)|*.JPG";
                            bool? result1 = sfd.ShowDialog();
                            if (result1 == true)
                            {
                                var bitmapSource = this.QrImage.Source as BitmapSource;
                                Bitmap qrCodeBitmap = UpdateManager.ToBitmap(bitmapSource);
                                Bitmap mBitmap = new Bitmap(qrCodeBitmap);
                                mBitmap.Save(sfd.FileName, System.Drawing.Imaging.ImageFormat.Jpeg);
                                mBitmap.Dispose();
                                qrCodeBitmap.Dispose();
                                MessageBox.Show("二维码保存完成!");
                            }
                            else
                            {
                                MessageBox.Show("没有路径");
                            }
                        }
                        catch
                        {
                            Log.Write("生成二维码图片失败!");
                            MessageBox.Show("生成二维码图片失败!");
                        }
                    }
                    else
                    {
                        MessageBox.Show("没有图像文件可以另存");
                    }
                    break;
            }
        }
        #endregion

        #region 添加文件监视
        /// <summary>
        /// 1 while monitoring is on; OnFileChanged ignores events while it is 0.
        /// </summary>
        private int flag_stop = 0;//开启结束
        private FileSystemWatcher watcher;
        /// <summary>
        /// Builds the watcher on a background thread and switches the buttons. Cancel only clears
        /// the flag, so the watcher keeps running and its events are ignored.
        /// </summary>
        private void startImageMonitor(object sender, RoutedEventArgs e)
        {
            imagemonitor_Thread = new Thread(new ThreadStart(ImageMonitor));

            imagemonitor_Thread.IsBackground = true;
            imagemonitor_Thread.Start();

            if (flag_stop == 0)
            {
                //线程开始
                flag_stop = 1;
            }
            btnMonitor.Visibility = Visibility.Collapsed;
            btnMonitorCancel.Visibility = Visibility.Visible;
        }


        private void btnMonitorCancel_Click(object sender, RoutedEventArgs e)
        {
            flag_stop = 0;
            btnMonitor.Visibility = Visibility.Visible;
            btnMonitorCancel.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Creates the image-save folder if needed, then watches it and all its subfolders for new
        /// files.
        /// </summary>
        public void ImageMonitor()
        {
            if (!System.IO.Directory.Exists(Configuration.AppConfig.GetImageSaveFolder()))//获取hotfolder.ini中路径
            {
                System.IO.Directory.CreateDirectory(Configuration.AppConfig.GetImageSaveFolder());
            }
            // A new start replaces the previous watcher, so each new file refreshes the list once.
            if (watcher != null)
                watcher.Dispose();
            watcher = new FileSystemWatcher(Configuration.AppConfig.GetImageSaveFolder());

            watcher.Created += OnFileChanged;//创建文件夹触发事件

            watcher.EnableRaisingEvents = true;

            watcher.IncludeSubdirectories = true;  //是否包含所有子目录
        }

        /// <summary>
        /// Watcher events arrive on a worker thread, so the refresh is queued to the UI thread.
        /// While a batch is open nothing is refreshed; otherwise each created file rebuilds the
        /// list after a 100 ms pause.
        /// </summary>
        private void OnFileChanged(object sender, FileSystemEventArgs e)  //监控文件夹回调函数
        {
            if (flag_stop == 1)
            {
                try
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (openPackagePath == null)
                        {
                            Thread.Sleep(100);
                            AddPackages();
                        }
                    }), null);
                }
                catch (IOException ex)
                {
                    Log.Write(ex.Message);
                }

            }
        }

        #endregion

    }

}
