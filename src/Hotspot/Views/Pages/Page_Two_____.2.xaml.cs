using System;
using System.Windows;
using System.Windows.Controls;
using Hotspot.Updating;
using Resources;

namespace Hotspot.Views.Pages
{
    /// <summary>
    /// Page_Two_软件帮助.xaml 的交互逻辑
    /// </summary>
    public partial class Page_Two_软件帮助 : Page
    {
        public Page_Two_软件帮助()
        {
            InitializeComponent();
            Label_Version.Content = StringResources.GetString(2624) + Application.ResourceAssembly.GetName().Version.ToString();
        }

        private void Hyperlink_Access_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The shared instance starts an update check on every click.
            UpdateManager.GetInstance().Update();
        }

    }
}
