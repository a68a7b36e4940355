/*
 * Shows a network notice that checks once a second whether any network interface is available and
 * closes itself when one is; the user can also close it with its button.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Evravel
{
    public partial class CannotNetwork : Window
    {
        System.Windows.Threading.DispatcherTimer timer = new System.Windows.Threading.DispatcherTimer();
        public CannotNetwork()
        {
            InitializeComponent();
            timer.Interval = new TimeSpan(0, 0, 0, 1);
            timer.Tick += new EventHandler(timer_Tick);
            timer.Start();
        }

        /// <summary>
        /// Stopping before Close ensures no further tick runs while the window is closing.
        /// </summary>
        void timer_Tick(object sender, EventArgs e)
        {
            if (System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
            {
                timer.Stop();
                this.Close();
            }
        }

        /// <summary>
        /// Stopping here also covers the button path, so the window is no longer polled once
        /// closed.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            try
            {
                this.timer.Stop();
            }
            catch
            { 
            }
            base.OnClosed(e);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
