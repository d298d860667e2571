using System.Windows.Controls;
using Hotspot.Model;

namespace Hotspot.Views.Pages
{
    /// <summary>
    /// Page_MainTabControl.xaml 的交互逻辑
    /// </summary>
    public partial class Page_MainTabControl : Page
    {
        public Page_MainTabControl()
        {
            InitializeComponent();
            Frame_系统设置.Content = new Page_Two_系统设置();
            Frame_软件帮助.Content = new Page_Two_软件帮助();
            RegisterEvents();
        }

        private void RegisterEvents()
        {
            // TabChange is static, so this handler receives events from any Page_Two_系统设置
            // instance.
            Page_Two_系统设置.TabChange += (sender, args) =>
            {
                TabControl_Main.SelectedIndex = args.NextIndex;
            };
        }
    }
}
