/*
 * Wizard page that, once loaded, shows the w1_2.jpg image at its own size if the file exists and
 * fills two description texts from resources.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using DMCStack.Utils;
using System.Windows.Media.Imaging;
using System.IO;

namespace Evravel.Wizard.Pages
{
    public partial class ucWizSubPage_DMR_3 : UserControl
    {
        public ucWizSubPage_DMR_3()
        {
            InitializeComponent();
                                         
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // ImagePath is joined without a separator, so it must end with one; if the file is
            // missing, ViewImage is left unchanged.
            if (File.Exists(csCommon.ImagePath + "w1_2.jpg"))
            {
                BitmapImage bmi = new BitmapImage(new Uri(csCommon.ImagePath + "w1_2.jpg"));
                // Sizes the control to the bitmap's own dimensions, which are in
                // device-independent units.
                this.ViewImage.Width = bmi.Width;
                this.ViewImage.Height = bmi.Height;
                this.ViewImage.Source = bmi;
            }


            // In these resource strings, each @@@ marks a line break.
            this.Desc1.Text = Evravel.Properties.Resources.resource_str_Wi_DMR_Msg3.Replace("@@@", Environment.NewLine);
            this.Desc2.Text = Evravel.Properties.Resources.resource_str_Wi_Continue.Replace("@@@", Environment.NewLine);
        }
    }
}
