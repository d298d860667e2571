/*
 * A window that runs a supplied action on a background thread and closes itself when the action
 * ends. The constructor stores the action, and Start hands it to a BackgroundWorker. When the
 * worker completes, ExeFinish logs and shows any exception, then closes the window. Stop only
 * hides the window, going through the dispatcher so it can be called from any thread.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Hotspot.Helper;

namespace Hotspot.Control
{
    /// <summary>
    /// Loading.xaml 的交互逻辑
    /// </summary>
    public partial class Loading : System.Windows.Window
    {
        public string Msg
        {
            get;
            set;
        }
        public Action WorkMethod;
        public void Stop()
        {
            this.Dispatcher.BeginInvoke(new Action(
                delegate
                {
                    this.Visibility = Visibility.Collapsed;
                }
                ));
        }
        public Loading(Action workMethod)
        {
            Msg = "";
            InitializeComponent();
            // Msg was set to empty just above, so the label starts blank. Setting Msg later does
            // not update the label.
            lblMsg.Content = Msg;
            WorkMethod = workMethod;            
        }

        public void Start()
        {
            using (BackgroundWorker WorkerLoader = new BackgroundWorker())
            {
                WorkerLoader.DoWork += new DoWorkEventHandler(
                                       delegate(object o, DoWorkEventArgs args)
                                       {
                                           WorkMethod.Invoke();
                                       });

                WorkerLoader.RunWorkerCompleted +=
                new RunWorkerCompletedEventHandler(ExeFinish);
                // RunWorkerAsync returns at once, so Start doesn't wait for the action to finish.
                WorkerLoader.RunWorkerAsync();
            }
        }

        private void ExeFinish(object sender, RunWorkerCompletedEventArgs e)
        {
            // An exception thrown by the action arrives here in e.Error instead of reaching the
            // caller. It is logged and shown, and the window closes either way.
            if (e.Error != null)
            {
                Log.Write(e.Error.ToString());
                MessageBox.Show(e.Error.Message);
            }
            this.Close();
        }


    }
}
