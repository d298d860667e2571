/*
 * Registration dialog that displays the machine code held in AppConfig and checks a user-entered
 * code through AppPaths. isShowD selects how it ends: when true, leaving without success exits the
 * whole process; when false, it returns a DialogResult to a ShowDialog caller. A valid code sets
 * the eighth AppConfig flag and saves the code to the license file; an invalid one always exits
 * the process.
 */
using AppCore;
using Hotspot.Helper;
using Configuration;
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Diagnostics;
using Resources;

namespace Hotspot.Views
{
    /// <summary>
    /// Interaction logic for Window_Reg.xaml
    /// </summary>
    public partial class Window_Reg : Window
    {
           /// <summary>
           /// When true, cancel, close and a successful registration all call Environment.Exit(0)
           /// instead of returning to a caller.
           /// </summary>
           public bool isShowD = false;

           public Window_Reg()
           {
               InitializeComponent();
               // Shows the value that InitStart stored from AppPaths.GetMachineCode.
               string macode = AppConfig.GetSeventhSetting();
               MaCode.Text = macode;
           }

           public Window_Reg(bool isshow)
           {
               isShowD = isshow;
               InitializeComponent();
               string macode = AppConfig.GetSeventhSetting();
               MaCode.Text = macode;
           }


        ///<summary>
        /// 窗体移动
        ///<summary>
        private void Window_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }

        /// <summary>
        /// 关闭窗体
        /// <summary>
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            if (isShowD)
            {
                this.Close();
                Environment.Exit(0);
            }
            else
            {
                DialogResult = false;
            }
        }

        private void Hyperlink_Go_Click(object sender, RoutedEventArgs e)
        {
            Process.Start(StringResources.GetString(3106));
        }

        private void Hyperlink__Click(object sender, RoutedEventArgs e)
        {

        }

        private void Hyperlink_Get_Click(object sender, RoutedEventArgs e)
        {

        }

     

        private void Button_OK_Click(object sender, RoutedEventArgs e)
        {
            // The entered code is trimmed before verification, and the same trimmed text is saved,
            // so surrounding spaces never reach the license file.
            if (AppPaths.GetInstance().VerifyRegCode(this.RegCode.Text.Trim()))
            {
                AppConfig.SetEighthFlag(true);
                INIFileUtil iniHelper = null;
                iniHelper = new INIFileUtil(AppPaths.LICENSE_FILE);
                // The code is written to AppPaths.LICENSE_FILE under a section and key named by
                // resource strings.
                iniHelper.IniWriteValue(StringResources.GetString(226), StringResources.GetString(266), RegCode.Text.Trim());
                if (isShowD)
                {
                    MessageBox.Show(StringResources.GetString(3220));
                    this.Close();
                    Environment.Exit(0);
                }
                else
                {
                    MessageBox.Show(StringResources.GetString(3220));
                    DialogResult = true;
                }
            }
            else
            {
                // An invalid code ends the process in both modes, with no second attempt.
                MessageBox.Show(StringResources.GetString(3246));
                this.Close();
                Environment.Exit(0);
            }
        }

     

        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            if (isShowD)
            {
                this.Close();
                Environment.Exit(0);
            }
            else
            {
                // Setting DialogResult works only when the window was opened with ShowDialog; if
                // it was opened with Show, it throws InvalidOperationException.
                DialogResult = false;
            }
        }

    }
}
