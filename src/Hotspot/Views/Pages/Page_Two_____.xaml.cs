using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Controls;
using PrinterHelpers;
using AppCore;
using Configuration;
using Hotspot.Model;
using System.Windows;
using System.Threading;
using Resources;

namespace Hotspot.Views.Pages
{
    /// <summary>
    /// Page_系统设置.xaml 的交互逻辑
    /// </summary>
    public partial class Page_Two_系统设置 : Page
    {
        public static event EventHandler<MyEventArgs> TabChange;
        public Page_Two_系统设置()
        {
            InitializeComponent();

            textImage.Text = AppConfig.GetImageSaveFolder();//装载数据表
            // The thread only posts back to the UI dispatcher. Printer listing and ComboBox
            // updates still run on the UI thread, which owns the control.
            Thread printThread = new Thread(ThreadStart_setPrinter);//加入打印机
            printThread.SetApartmentState(ApartmentState.STA);
            printThread.Start();
        }

        private void ThreadStart_setPrinter()
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                List<string> printers = PrinterInfo.GetPrinterNames();
                foreach (string printer in printers)
                {
                    printerComboBox.Items.Add(printer);
                }

                // The saved printer is selected only if it is still installed; otherwise nothing
                // is selected and a later save leaves PrintSet unchanged.
                if (printerComboBox.Items.Contains(AppConfig.PrintSet))
                {
                    printerComboBox.SelectedValue = AppConfig.PrintSet;
                }
            }));
        }

        //抛事件
        private void HandlerEvent2(int nextIndex, int prevIndex)
        {
            HandlerEvent(nextIndex, prevIndex, StringResources.GetString(2410));
        }
        /// <summary>
        /// /传递数据选项卡页码
        /// </summary>
        /// <param name="nextIndex"></param>
        /// <param name="prevIndex"></param>
        private void HandlerEvent(int nextIndex, int prevIndex, string name)
        {
            // With no subscribers the event is null and nothing is raised.
            if (TabChange != null)
            {
                MyEventArgs tabArgs = new MyEventArgs();
                tabArgs.NextIndex = nextIndex;
                tabArgs.PrevIndex = prevIndex;
                TabChange.Invoke(this, tabArgs);
            }
        }
        #region Button
        private void SelectFile_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
            dialog.SelectedPath = AppConfig.GetImageSaveFolder();
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                textImage.Text = dialog.SelectedPath;
            }
        }
        INIFileUtil ini = null;
        private void button2_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // This is recreated on every save so it follows the current INI path setting.
            ini = new INIFileUtil(AppConfig.GetConfigIniPath());
            if (textImage.Text.Trim() == "")
            {
                System.Windows.MessageBox.Show(StringResources.GetString(2422));
                return;
            }
            // The printer is written only when one is selected; the folder is saved either way.
            if (printerComboBox.SelectedValue != null)
            {
                ini.IniWriteValue(StringResources.GetString(226), StringResources.GetString(316), printerComboBox.SelectedValue.ToString());
                AppConfig.PrintSet = printerComboBox.SelectedValue.ToString();
            }
            AppConfig.SetImageSaveFolder(textImage.Text.Trim());
            ini.IniWriteValue(StringResources.GetString(226), StringResources.GetString(286), textImage.Text.Trim());

            System.Windows.Forms.MessageBox.Show(StringResources.GetString(2444));
        }
        #endregion
    }
}
