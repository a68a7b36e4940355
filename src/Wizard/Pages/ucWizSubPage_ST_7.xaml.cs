/*
 * Wizard page that shows the w3_8.jpg illustration from csCommon.ImagePath when the file exists,
 * and fills its two description texts from resources with @@@ turned into line breaks.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Resources;


namespace Evravel.Wizard.Pages
{
    public partial class ucWizSubPage_ST_7 : UserControl
    {

        public ucWizSubPage_ST_7()
        {
            InitializeComponent();
           
        }


        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

            
            // A missing image file leaves ViewImage unchanged instead of throwing.
            String imagePath = csCommon.ImagePath + "w3_8.jpg";

            if (System.IO.File.Exists(imagePath)==true)
                ViewImage.Source = new BitmapImage(new Uri(csCommon.ImagePath + "w3_8.jpg"));


            Desc1.Text = Properties.Resources.resource_str_Wi_ST_H_Msg4.Replace("@@@", System.Environment.NewLine);

            Desc2.Text = Properties.Resources.resource_str_Wi_Continue.Replace("@@@", System.Environment.NewLine);

        }

       
     
    }

}
