/*
 * Sets up the WPF application: the constructor runs the single-instance check, and startup clears
 * the previous log, reads the command line and lowers the default animation frame rate. Element 0
 * of GetCommandLineArgs is the executable path, so a culture name must follow it, optionally
 * followed by a start mode; with no culture the app shuts down. Dispatcher exceptions that reach
 * Current_DispatcherUnhandledException are marked handled so the application keeps running.
 */
using System;
using System.Windows;
using Evravel.ViewUtils;
using System.Windows.Threading;
using Evravel.Views;
using Evravel.ViewModels;
using Microsoft.Win32;
using DMCStack.Utils;
using System.ComponentModel;
using System.Windows.Media.Animation;
using System.Globalization;

namespace Evravel
{
    /// <summary>
    /// App.xaml 的互動邏輯
    /// </summary>
    public partial class App : System.Windows.Application
    {
        const int WM_DEVICECHANGE = 0x219;

        [System.Runtime.InteropServices.DllImport("kernel32")]      //讀取設定檔
        private static extern uint GetPrivateProfileString(        //輸入key name &section name 可返回字串
         string lpAppName, string lpKeyName, string lpDefault, System.Text.StringBuilder lpReturnedString, uint nSize, string lpFileName);

        [System.Runtime.InteropServices.DllImport("kernel32")]
        private static extern bool WritePrivateProfileString(
              string lpAppName, string lpKeyName, string lpString, string lpFileName);

        /// <summary>
        /// The check runs in the constructor, so it happens before any Startup handler fires.
        /// </summary>
        public App()
        {
            //檢查single instance
            ViewUtils.WpfSingleInstance.Make("Evravel", this);

        }

        private void OnStartup(object sender, StartupEventArgs e)
        {
            //清除前一次記錄
            LoggingMessageControl.Instance.LogDelete();
            //擷取設定檔名稱
            if (System.Environment.GetCommandLineArgs().Length > 2)
            {
                // These two handlers are only attached when a culture argument was given.
                Dispatcher.UnhandledExceptionFilter += Dispatcher_UnhandledExceptionFilter;
                Dispatcher.UnhandledException += Dispatcher_UnhandledException;
                // For example, "Evravel.exe zh-TW aggregation" gives setting "zh-TW" and startMode
                // "aggregation"; an unknown culture name makes the CultureInfo constructor throw.
                string setting = System.Environment.GetCommandLineArgs()[1];
                string startMode = System.Environment.GetCommandLineArgs()[2];
                // Equals here is a case-sensitive ordinal match, so "Aggregation" leaves
                // Daemon.BackAggregation unchanged.
                if (startMode.Equals("aggregation"))
                {
                    Daemon.BackAggregation = true;
                }
                Localization.LocalizationManager.UICulture = new System.Globalization.CultureInfo(setting);
            }
            else if (System.Environment.GetCommandLineArgs().Length > 1)
            {
                Dispatcher.UnhandledExceptionFilter += Dispatcher_UnhandledExceptionFilter;
                Dispatcher.UnhandledException += Dispatcher_UnhandledException;
                string setting = System.Environment.GetCommandLineArgs()[1];
                Localization.LocalizationManager.UICulture = new System.Globalization.CultureInfo(setting);
            }
            else
            {
                // Shutdown only requests exit and does not return from this method, so the
                // frame-rate override below still runs.
                App.Current.Shutdown();
            }

            
            //Reduces the animation FPS to 5.
            Timeline.DesiredFrameRateProperty.OverrideMetadata(
            typeof(Timeline), new FrameworkPropertyMetadata { DefaultValue = 5 }
            );

            

        }

        // This Handler is only for debugging purposes.
        void Dispatcher_UnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {

        }

        // This Handler is only for debugging purposes.
        void Dispatcher_UnhandledExceptionFilter(object sender, DispatcherUnhandledExceptionFilterEventArgs e)
        {
           
        }

       
        // App application quits
        private void OnExit(object sender, ExitEventArgs e)
        {
        }

        #region Folib_Animation_Extract
        /// <summary>
        /// Setting Handled stops the dispatcher from rethrowing, so the application keeps running
        /// after the exception.
        /// </summary>
        private void Current_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            try
            {
                // The looked-up view model is not used afterwards; a missing MainWindow or
                // DataContext throws here and the empty catch swallows it, so Handled is still
                // set.
                MainViewModel vm = App.Current.MainWindow.DataContext as MainViewModel;
            }
            catch (Exception)
            {
            }

            // prevent the application from crashing

            // wpf typically shuts down the render thread when unhandled exceptions are raised

            e.Handled = true;
        }
        #endregion
    }
}
