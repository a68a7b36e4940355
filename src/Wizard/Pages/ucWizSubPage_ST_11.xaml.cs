/*
 * Wizard page that explains a network setup step in three text blocks, shows w3_11.jpg when
 * present, and offers a button that opens the Windows Network and Sharing Center. The click
 * launches control.exe from the system folder, logs before and after the start, and then calls
 * csCommon.ToTopWindow with the NETWORKCENTER kind.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Diagnostics;
using System.IO;
using DMCStack.Utils;

namespace Evravel.Wizard.Pages
{
    public partial class ucWizSubPage_ST_11 : UserControl
    {
        ILog Logger = FileLogger.Instance;

        public ucWizSubPage_ST_11()
        {
            InitializeComponent();
        }

        void btnNetworkAndSherePop_Click(object sender, RoutedEventArgs e)
        {
            Logger.Log(LogLevel.Info, "Wizard: NetworkAndSharingCenter Button Click(ucWizSubPage_ST_11)");
            using (Process proc = new Process())
            {
                // The hidden window style applies only to control.exe's own window; the Control Panel
                // item it opens still appears.
                proc.StartInfo.FileName = System.Environment.GetFolderPath(System.Environment.SpecialFolder.System) + @"\control.exe";
                proc.StartInfo.Arguments = "/name Microsoft.NetworkAndSharingCenter";
                proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                proc.Start();
            }
            Logger.Log(LogLevel.Info, "Wizard: NetworkAndSharingCenter Shown(ucWizSubPage_ST_11)");
            csCommon.ToTopWindow(csCommon.WINDOWKIND.NETWORKCENTER);
        }

        /// <summary>
        /// Loaded runs each time the control enters the visual tree, so this work can repeat; it
        /// only reassigns the same values.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (File.Exists(csCommon.ImagePath + @"w3_11.jpg") == true)
            {
                ViewImage.Source = new BitmapImage(new System.Uri(csCommon.ImagePath + @"w3_11.jpg"));
            }

            // Clearing FocusVisualStyle removes the dashed focus rectangle drawn around the button
            // when it gets keyboard focus.
            this.btnNetworkAndSherePop.FocusVisualStyle = null;

            // Each @@@ in a resource text becomes Environment.NewLine, so one resource string can
            // span several lines.
            Desc1.Text = Properties.Resources.resource_str_Wi_ST_N_Msg1.Replace("@@@", System.Environment.NewLine);
            Desc2.Text = Properties.Resources.resource_str_Wi_ST_N_Msg2.Replace("@@@", System.Environment.NewLine);
            Desc3.Text = Properties.Resources.resource_str_Wi_ST_H_Msg9.Replace("@@@", System.Environment.NewLine);
            Desc4.Text = Properties.Resources.resource_str_Wi_Continue.Replace("@@@", System.Environment.NewLine);


        }



    }
}
