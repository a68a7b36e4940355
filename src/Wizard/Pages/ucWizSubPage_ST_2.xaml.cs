/*
 * Wizard page with an optional illustration, four description texts and a tick box that toggles
 * csCommon.bCheckJoinHomeGroup. The box image always follows the shared flag: Loaded shows its
 * current value, and each click flips it and swaps the image.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Resources;
using System.IO;


using System.Management;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using DMCStack.Utils;
using System.Collections.Concurrent;
using System.ServiceProcess;
using Microsoft.Win32;
using Microsoft.WindowsAPICodePack.Shell;
using System.Net.Sockets;


namespace Evravel.Wizard.Pages
{
    public partial class ucWizSubPage_ST_2 : UserControl
    {


        public ucWizSubPage_ST_2()
        {
            InitializeComponent();
           
        }


        /// <summary>
        /// Both images are built once per page instance and reused on every toggle.
        /// </summary>
        BitmapImage bitmapCheck = new BitmapImage(new Uri(@"..\..\images\wizard_Images\w_i_checked.png", UriKind.Relative));
        BitmapImage bitmapUncheck = new BitmapImage(new Uri(@"..\..\images\wizard_Images\w_i_unchecked.png", UriKind.Relative));

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {


            // The illustration is optional: if w3_3.jpg is absent under csCommon.ImagePath,
            // ViewImage keeps whatever it had.
            String imagePath = csCommon.ImagePath + "w3_3.jpg";

            if (System.IO.File.Exists(imagePath) == true)
                ViewImage.Source = new BitmapImage(new Uri(csCommon.ImagePath + "w3_3.jpg"));

            if(csCommon.bCheckJoinHomeGroup == true)
                checkJoinHomeGroup.Source = bitmapCheck;
            else
                checkJoinHomeGroup.Source = bitmapUncheck;
            

            Desc1.Text = Properties.Resources.resource_str_Wi_ST_N_Msg4.Replace("@@@", System.Environment.NewLine);
            Desc2.Text = Properties.Resources.resource_str_Wi_ST_N_Msg5.Replace("@@@", System.Environment.NewLine);
            Desc3.Text = Properties.Resources.resource_str_Wi_ST_N_Msg6.Replace("@@@", System.Environment.NewLine);

            Desc4.Text = Properties.Resources.resource_str_Wi_Continue.Replace("@@@", System.Environment.NewLine);

        }

        /// <summary>
        /// Flips the shared flag first and then picks the image from its new value, so the image
        /// and csCommon stay in step.
        /// </summary>
        private void checkJoinHomeGroup_MouseDown(object sender, MouseButtonEventArgs e)
        {
            csCommon.bCheckJoinHomeGroup = !csCommon.bCheckJoinHomeGroup;

            if(csCommon.bCheckJoinHomeGroup)
                checkJoinHomeGroup.Source = bitmapCheck;
            else
                checkJoinHomeGroup.Source = bitmapUncheck;
        }
     
    }
}
