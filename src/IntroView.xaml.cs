/*
 * Startup window whose constructor runs several steps before the intro is shown. In the
 * BackAggregation path it may first hand over to an aggregation window and block until that window
 * signals, then either request shutdown or call ProcessStart on a new Daemon. When online, and
 * when the registry flag allows it, it also runs the setup wizard as a modal dialog. It then
 * builds a fresh IntroViewModel and sizes the window by online state.
 */
namespace Evravel
{
    using Evravel.ViewUtils;
    using Evravel.Views;
    using Evravel.Wizard;
    using Evravel.Wizard.Pages;
    using Microsoft.Win32;
    using System;
    using System.Windows;
    using System.Windows.Input;

    /// <summary>
    /// Introduction View , From this Evravel Start
    /// </summary>
    public partial class IntroView : Window
    {
        public IntroView()
        {
            InitializeComponent();

            //Initialize DataContext
            DataContext = new IntroViewModel(this, stackpanel_ShowMessageBox);
            
            // When online, the intro is hidden, an AggregationWindow is shown, and this thread
            // blocks on Daemon.isBackWindowCloseEvent until that event is signalled.
            if (Evravel.ViewUtils.Daemon.BackAggregation)
            {
                if ((DataContext as IntroViewModel).IsOnline)
                {
                    this.Visibility = Visibility.Collapsed;
                    AggregationWindow view = new AggregationWindow();
                    view.Show();
                    Evravel.ViewUtils.Daemon.isBackWindowCloseEvent.WaitOne();
                }

                Evravel.ViewUtils.Daemon.Instance.ClearMainShowingValue();

                // Shutdown only asks the application to end, so the constructor returns at once
                // rather than start the helper or the wizard.
                if (!Evravel.ViewUtils.Daemon.Req_MainShowing)
                {
                    Application.Current.Shutdown();
                    return;
                }

                Evravel.ViewUtils.Daemon daemon = new Evravel.ViewUtils.Daemon();
                daemon.ProcessStart();
            }

            Evravel.ViewUtils.Daemon.Instance.ClearMainShowingValue();

            // The wizard runs when online and the flag reads "1". SetWizardViewed then writes "0",
            // so the wizard does not show again until the flag is set back to "1".
            if ((DataContext as IntroViewModel).IsOnline && isWizardPending())
            {
                WizardMain wizard = new WizardMain();
                wizard.Taskbar = true;
                wizard.ShowDialog();
                SetWizardViewed();
            }

            // A new IntroViewModel replaces the first one after any aggregation window and wizard
            // have closed, and the sizing below reads IsOnline from this new instance.
            DataContext = new IntroViewModel(this, stackpanel_ShowMessageBox);

            //IntroView 창 사이즈
             if ((DataContext as IntroViewModel).IsOnline)
             {
                 //오프라인이 아니면 아래 회색바가 안보여도된다.
                 this.Height = 422;
                 // The offline height below is 110 pixels more than this online height of 422.
                 this.back_Rectangle.Margin = new Thickness(0, 0, 0, 2);
             }
            else
             {
                 //오프라인이면 아래 회색바가 보여야 한다. 
                 this.Height = 532;
                 this.back_Rectangle.Margin = new Thickness(0, 0, 0, 0);
            }


             this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;

             // Startup places the window with CenterScreen; any later display change re-centres it
             // through SetPosition.
             Microsoft.Win32.SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEvents_DisplaySettingsChanged);
        }

        public bool isWizardPending()
        {
            try
            {
                string onceWizardRun;
                RegistryKey reg = Registry.CurrentUser;
                // OpenSubKey gives null for a missing key and GetValue gives null for a missing
                // value; either makes the next call throw, which the catch turns into false.
                using (reg = reg.OpenSubKey("Software\\GALRALIO\\SELSALIO Media EvraVel\\Parameters"))
                {
                    onceWizardRun = reg.GetValue("OnceWizardRun").ToString();
                }

                // Only the string "1" counts as set.
                if (onceWizardRun != null && onceWizardRun == "1")
                    return true;
                else
                    return false;
            }
            catch
            {
                return false;
            }
        }

        public void SetWizardViewed()
        {
            try
            {
                RegistryKey reg = Registry.CurrentUser;
                // Opens the key for writing. A missing key gives null, the SetValue call then
                // throws, the catch ignores it, and the flag is not written.
                using (reg = reg.OpenSubKey("Software\\GALRALIO\\SELSALIO Media EvraVel\\Parameters", true))
                {
                    reg.SetValue("OnceWizardRun", "0", RegistryValueKind.String);
                }
            }
            catch (Exception)
            {
            }
        }


        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            // Pumps pending messages before the new work area is read.
            System.Windows.Forms.Application.DoEvents();

            SetPosition();
        }

        protected override void OnClosed(EventArgs e)
        {
            Microsoft.Win32.SystemEvents.DisplaySettingsChanged -= new EventHandler(SystemEvents_DisplaySettingsChanged);
            base.OnClosed(e);
        }

        private void SetPosition()
        {
            // Centres within the work area. For example, a 1920 by 1040 work area at 0,0 and a
            // window 600 wide and 422 high give Left 660 and Top 309.
            Rect area = SystemParameters.WorkArea;

            this.Left = area.Left + (area.Width - this.Width) / 2;
            this.Top = area.Top + (area.Height - this.Height) / 2;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Make sure that our process is the server process
                bool isServerProcess = false;

                // Daemon processes are matched by name and by the current process's session id;
                // any exception from the lookup is swallowed, so Close always runs.
                System.Diagnostics.Process[] sameProcess = System.Diagnostics.Process.GetProcessesByName("EvravelDaemon");
                foreach (System.Diagnostics.Process p in sameProcess)
                {
                    if (System.Diagnostics.Process.GetCurrentProcess().SessionId == p.SessionId)
                    {
                        // We are the same process
                        isServerProcess = true;
                        break;
                    }
                }
            }
            catch (Exception)
            {
            }

            Close();
        }

        private void Rectangle_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove must be called while the left button is down, which this handler
            // guarantees.
            DragMove();
            e.Handled = true;
        }



        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Handling Tab stops keyboard focus from moving between the intro's controls.
            if (e.Key == Key.Tab)
                e.Handled = true;
        }

        
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

            // Clearing FocusVisualStyle hides the dashed focus rectangle on these canvases and
            // buttons.
            this.music.FocusVisualStyle = null;
            this.btnMusic.FocusVisualStyle = null;

            this.photo.FocusVisualStyle = null;
            this.btnPhoto.FocusVisualStyle = null;

            this.movie.FocusVisualStyle = null;
            this.btnMovie.FocusVisualStyle = null;

            this.btnClose.FocusVisualStyle = null;

            string[] descParts = null;
            string Evravel_str = Evravel.Properties.Resources.resource_str_IntroEvravelDesc.ToString();
            // The product name is replaced by a # marker and the text is split on it, so
            // Desc_Forward gets the text before the name and Desc_Back the text after it. The
            // resource must contain the name, because index 1 needs two parts, and any text after
            // a second occurrence is not shown.
            Evravel_str = Evravel_str.Replace("SELSALIO Media EvraVel", "#");
            Evravel_str = Evravel_str.Replace("@@@", "\r\n");
                        
            descParts = Evravel_str.Split('#');
            
            Desc_Forward.Text = descParts[0];
            
            Desc_Back.Text = descParts[1];
        }


    }
}
