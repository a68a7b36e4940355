/*
 * Fills the last wizard page on load. Six text elements are set from resource strings, with each
 * "@@@" turned into a line break, and the reboot button logs the click before calling
 * csCommon.RebootStart.
 */
using System.Windows;
using System.Windows.Controls;
using DMCStack.Utils;
using Evravel.Properties;

namespace Evravel.Wizard.Pages
{
    /// <summary>
    /// ucWizSubPage_ST_10.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ucWizSubPage_ST_10 : UserControl
    {
        /// <summary>
        /// Shared file logger instance, used only for the reboot click entry.
        /// </summary>
        ILog Logger = FileLogger.Instance;
        
        public ucWizSubPage_ST_10()
        {
            InitializeComponent();
        }

        private void btnReboot_Click(object sender, RoutedEventArgs e)
        {
            // The entry is written before RebootStart is called, so it is recorded whatever that
            // call then does.
            Logger.Log(LogLevel.Information, "Wizard: Reboot Button Click(ucWizSubPage_ST_10)");
            csCommon.RebootStart();
        }
        
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // A null focus visual style hides the dashed keyboard-focus rectangle around the
            // button.
            btnReboot.FocusVisualStyle = null;
            Desc1.Text = Properties.Resources.resource_str_Wi_End_Msg.Replace("@@@", System.Environment.NewLine);
            Desc2.Text = Properties.Resources.resource_str_Wi_WMP_Msg.Replace("@@@", System.Environment.NewLine);
            // Desc3 to Desc5 are Runs inside one TextBlock in the XAML, so these three strings
            // flow as a single wrapped paragraph beside the reboot button.
            Desc3.Text = Properties.Resources.resource_str_Wi_Restart_Msg1.Replace("@@@", System.Environment.NewLine);
            Desc4.Text = Properties.Resources.resource_str_Wi_Restart_Msg2.Replace("@@@", System.Environment.NewLine);
            Desc5.Text = Properties.Resources.resource_str_Wi_Restart_Msg3.Replace("@@@", System.Environment.NewLine);
            Desc6.Text = Properties.Resources.resource_str_Wi_Note_Setting.Replace("@@@", System.Environment.NewLine);
        }
    }
}
