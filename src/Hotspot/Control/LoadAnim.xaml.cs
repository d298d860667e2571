using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Hotspot.Control
{
    /// <summary>
    /// LoadAnim.xaml 的交互逻辑
    /// </summary>
    public partial class LoadAnim : UserControl
    {
        public LoadAnim()
        {
            InitializeComponent();

            System.Timers.Timer t = new System.Timers.Timer(100);
            t.AutoReset = true;
            t.Elapsed += new System.Timers.ElapsedEventHandler(TimedEvent);
            t.Start();
            // The timer turns only while the control is in a window, so a removed control is freed.
            Loaded += delegate { t.Start(); };
            Unloaded += delegate { t.Stop(); };
        }
        /// <summary>
        /// Elapsed fires on a thread-pool thread, so the angle is changed through the Dispatcher on
        /// the UI thread.
        /// </summary>
        private void TimedEvent(object source, System.Timers.ElapsedEventArgs e)
        {
            this.Dispatcher.Invoke(new Action(
           delegate()
           {
               spinnerTransform.Angle += 45;
               // Steps of 45 reach exactly 360 after eight ticks, one turn per 0.8 s, so the
               // equality test can reset to 0.
               if (spinnerTransform.Angle == 360)
               {
                   spinnerTransform.Angle = 0;
               } 
           }));  
        }
        
    }
}
