/*
 * Fills one wizard page when it loads. It shows an image from the app image folder only if that
 * file exists, and sets two text blocks from resource strings, turning each "@@@" marker into a
 * line break.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Evravel.Properties;

namespace Evravel.Wizard.Pages
{
    /// <summary>
    /// ucWizSubPage_ST_9.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ucWizSubPage_ST_9 : UserControl
    {        
        public ucWizSubPage_ST_9()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The folder path and file name are joined by plain concatenation, so
            // csCommon.ImagePath must end with a separator. When the file is absent, the image
            // simply stays empty.
            if (File.Exists( csCommon.ImagePath + "w3_10.jpg"))
                ViewImage.Source = new BitmapImage(new Uri(csCommon.ImagePath + "w3_10.jpg"));

            Desc1.Text = Properties.Resources.resource_str_Wi_ST_H_Msg8.Replace("@@@", Environment.NewLine);
            Desc2.Text = Properties.Resources.resource_str_Wi_Continue.Replace("@@@", Environment.NewLine);
        }      
    }
}
