/*
 * Shows a loading dialog with simulated progress while AddNum runs on another thread. The
 * constructor starts a BackgroundWorker. DoWork launches AddNum through BeginInvoke and polls it
 * every 80 ms, posting progress and label text to the UI thread. RunWorkerCompleted turns the
 * outcome into the DialogResult that App.OnStartup tests. The cancel and close buttons only
 * request cancellation, which the loop notices on its next pass.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Threading;
using Hotspot.Helper;
using Resources;

namespace Hotspot.Views
{
    /// <summary>
    /// Window_Initail.xaml 的交互逻辑
    /// </summary>
    public partial class Window_Initail : Window
    {
         private System.ComponentModel.BackgroundWorker backgroundWorker1;


        public Window_Initail()
        {

            backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            InitializeComponent();
            // Both flags are needed: ReportProgress and CancelAsync throw
            // InvalidOperationException if the matching flag is false.
            backgroundWorker1.WorkerReportsProgress = true;
            backgroundWorker1.WorkerSupportsCancellation = true;
            backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(backgroundWorker1_DoWork);
            backgroundWorker1.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(backgroundWorker1_ProgressChanged);
            backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(backgroundWorker1_RunWorkerCompleted);

            //异步
            backgroundWorker1.RunWorkerAsync();
           
        }


        void backgroundWorker1_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            progressBar.Value = e.ProgressPercentage;
        }



        void backgroundWorker1_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {

            //异步方式启动
            AddNumHandler dele = new AddNumHandler(this.AddNum);
            IAsyncResult i = dele.BeginInvoke(null, StringResources.GetString(2892));//回调方法;异步操作完成时要调用的可选 AsyncCallback 委托

            //添加数量
            int count = 0;
            string strtmp = StringResources.GetString(2920);
            // Progress is not tied to real work. AddNum sleeps 10 s, which is about 125 passes of
            // 80 ms, but count stops after 32 passes (about 2.6 s) at a reported 93. The bar waits
            // there until the call finishes.
            while (!i.IsCompleted)
            {

                if (((System.ComponentModel.BackgroundWorker)sender).CancellationPending)
                {
                    // Setting e.Cancel makes RunWorkerCompleted see Cancelled and answer
                    // DialogResult false.
                    e.Cancel = true;
                    return;
                }

                //通知主线程显示加载的进度
                if (count < 95)
                {
                    //show process value
                    backgroundWorker1.ReportProgress(count);
                    count += 3;

                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // The lambda captures the count variable itself, so the label shows its
                        // value when the dispatcher runs, normally already incremented and one
                        // step ahead of the bar.
                        this.labelTitle.Content = count.ToString() + StringResources.GetString(6320);

                    }));

                }

                //显示动态的 。。。。。。
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Counts the dots after the base text and cycles them from 0 to 6: when there
                    // are six dots, the next pass shows none.
                    int unit = this.labelTip.Content.ToString().Replace(strtmp, "").Length;
                    if (unit < 6) unit++;
                    else unit = 0;

                    this.labelTip.Content = strtmp.PadRight(strtmp.Length + unit, '.');
                 
                }));

                Thread.Sleep(80);
            }

            backgroundWorker1.ReportProgress(100);
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.labelTitle.Content = StringResources.GetString(3092);

            }));




            // Keeps the full bar and final title on screen for about 0.4 s before completion
            // closes the dialog.
            Thread.Sleep(399);
            //异步方式
            e.Result = dele.EndInvoke(i);
        }


        //添加数量
        int AddNum()
        {
           
            try
            {

                // The work here is a fixed 10-second sleep; any exception is logged and reported
                // as -1.
                System.Threading.Thread.Sleep(10000);


            }
            catch (Exception ex)
            {
                Log.Write(StringResources.GetString(2954) + ex.ToString());
                return -1;

            }

            return 1;

        }

        //窗体加载结束
        void backgroundWorker1_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {

            progressBar.Value = 0;
            // Setting DialogResult closes the modal dialog and becomes the ShowDialog return value
            // that App.OnStartup tests.
            if (e.Cancelled)
            {
                System.Windows.MessageBox.Show(StringResources.GetString(2976), StringResources.GetString(2992));
                Log.Write(StringResources.GetString(2976));
                this.DialogResult = false;

            }
            else
            {
                this.DialogResult = true;
            }
            
        }

        void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            // Only requests cancellation; DoWork sees CancellationPending on its next 80 ms pass.
            backgroundWorker1.CancelAsync();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }


        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
            // While loading runs, its completion closes the window.
            if (backgroundWorker1.IsBusy)
                backgroundWorker1.CancelAsync();
            else
                this.DialogResult = false;

        }



        public delegate int AddNumHandler();

    }
}
