/*
 * Wizard page that, on load, shows an image from the common image folder when it exists, sized to
 * the image's own dimensions. It also fills two localized texts, where each @@@ marker becomes a
 * line break.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.IO;

namespace Evravel.Wizard.Pages
{
    public partial class ucWizSubPage_DMR_4 : UserControl
    {
        public ucWizSubPage_DMR_4()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Checked first, so a missing file leaves the image empty instead of failing the load.
            if (File.Exists(csCommon.ImagePath + "w2_3.jpg"))
            {
                ImageSource img = new System.Windows.Media.Imaging.BitmapImage(new Uri(csCommon.ImagePath + "w2_3.jpg"));
                ViewImage.Width = img.Width;
                ViewImage.Height = img.Height;
                ViewImage.Source = img;
            }
            Desc1.Text = Properties.Resources.resource_str_Wi_DMR_Msg4.Replace("@@@",Environment.NewLine);

            Desc2.Text = Properties.Resources.resource_str_Wi_Continue.Replace("@@@", Environment.NewLine);
        }
    }
}
