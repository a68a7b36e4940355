/*
 * Wizard page with network setup instructions, an optional screenshot and a button that opens the
 * Windows Network and Sharing Center. Loaded fills the text blocks from resource strings and loads
 * the image from csCommon.ImagePath. The click handler launches control.exe, logs before and
 * after, and then calls csCommon.ToTopWindow with the NETWORKCENTER kind.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Diagnostics;
using System.IO;
using DMCStack.Utils;

namespace Evravel.Wizard.Pages
{
    public partial class ucWizSubPage_ST_5 : UserControl
    {
        ILog Logger = FileLogger.Instance;

        public ucWizSubPage_ST_5()
        {
            InitializeComponent();
        }

        void btnNetworkAndSherePop_Click(object sender, RoutedEventArgs e)
        {
            Logger.Log(LogLevel.Info, "Wizard: NetworkAndSharingCenter Button Click(ucWizSubPage_ST_5)");
            using (Process proc = new Process())
            {
                // control.exe from the system folder, run with /name
                // Microsoft.NetworkAndSharingCenter, opens that Control Panel item; Start does not
                // wait for it to finish.
                proc.StartInfo.FileName = System.Environment.GetFolderPath(System.Environment.SpecialFolder.System) + @"\control.exe";
                proc.StartInfo.Arguments = "/name Microsoft.NetworkAndSharingCenter";
                proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                proc.Start();
            }
            Logger.Log(LogLevel.Info, "Wizard: NetworkAndSharingCenter Shown(ucWizSubPage_ST_5)");
            csCommon.ToTopWindow(csCommon.WINDOWKIND.NETWORKCENTER);
        }


        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The image is set only when w3_6.jpg exists, so a missing file leaves the Image empty
            // instead of throwing.
            if (File.Exists(csCommon.ImagePath + @"w3_6.jpg") == true)
            {
                ViewImage.Source = new BitmapImage(new System.Uri(csCommon.ImagePath + @"w3_6.jpg"));
            }

            this.btnNetworkAndSherePop.FocusVisualStyle = null;

            // Resource texts mark line breaks with @@@, which is replaced here by
            // Environment.NewLine.
            Desc1.Text = Properties.Resources.resource_str_Wi_ST_H_Msg1.Replace("@@@", System.Environment.NewLine);
            Desc2.Text = Properties.Resources.resource_str_Wi_ST_H_Msg2.Replace("@@@", System.Environment.NewLine);
            Desc3.Text = Properties.Resources.resource_str_Wi_Continue.Replace("@@@", System.Environment.NewLine);
        }
    }
}
