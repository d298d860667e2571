/*
 * Window that fills its Frame_Config frame with a new Page_MainTabControl page.
 */
using System.Windows;
using Hotspot.Views.Pages;

namespace Hotspot.Views
{
    /// <summary>
    /// WindowConfig.xaml 的交互逻辑
    /// </summary>
    public partial class WindowConfig : Window
    {
        public WindowConfig()
        {
            InitializeComponent();
            // Frame_Config exists only after InitializeComponent has run.
            Frame_Config.Content = new Page_MainTabControl();
        }
    }
}
