/*
 * Wizard page for media-streaming setup. On load it shows w1_2.jpg when present, fills three text
 * blocks and may hide the continue hint. Its button calls csCommon.ShowMediaControlPanel and then
 * passes the MEDIASTREAMING kind to ToTopWindow.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.IO;
using DMCStack.Utils;
namespace Evravel.Wizard.Pages
{
    public partial class ucWizSubPage_DMS_1 : UserControl
    {
        ILog Logger = FileLogger.Instance;

        public ucWizSubPage_DMS_1()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (File.Exists(csCommon.ImagePath + @"w1_2.jpg") == true)
            {
                ViewImage.Source = new BitmapImage(new System.Uri(csCommon.ImagePath + @"w1_2.jpg"));
            }

            this.btnMediastreamingPop.FocusVisualStyle = null;

            // When csCommon.SELECTTYPE is true the continue text is hidden; Hidden, unlike
            // Collapsed, keeps its space in the layout. Desc3 is still filled below.
            if (csCommon.SELECTTYPE == true)
            {
                NextDesc.Visibility = Visibility.Hidden;
            }

            Desc1.Text = Properties.Resources.resource_str_Wi_DMSMsg2.Replace("@@@", System.Environment.NewLine);
            Desc2.Text = Properties.Resources.resource_str_Wi_DMSMsg3.Replace("@@@", System.Environment.NewLine);
            Desc3.Text = Properties.Resources.resource_str_Wi_Continue.Replace("@@@", System.Environment.NewLine);

        }

        /// <summary>
        /// Logs the click, then calls the two csCommon helpers in that order.
        /// </summary>
        void btnMediastreamingPop_Click(object sender, RoutedEventArgs e)
        {
            Logger.Log(LogLevel.Info, "Wizard: MediaControlPanel Button Click(ucWizSubPage_DMS_1)");

            csCommon.ShowMediaControlPanel();
            csCommon.ToTopWindow(csCommon.WINDOWKIND.MEDIASTREAMING);

        }

    }
}
