/*
 * Wizard page that offers two options as image-and-label pairs and stores the choice in
 * csCommon.STSettingValue: true for the first option, false for the second. Loading the page
 * selects the first option and fills both description texts from resources. Clicking either image
 * gives it the enabled image and highlight colour and greys out the other pair.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Resources;


using System.Management;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using DMCStack.Utils;
using System.Collections.Concurrent;
using System.ServiceProcess;
using Microsoft.Win32;
using Microsoft.WindowsAPICodePack.Shell;
using Evravel.Subtitle;
using System.Net.Sockets;
using System.Security.Principal;

namespace Evravel.Wizard.Pages
{
    public partial class ucWizMainPage_3 : UserControl
    {


        public ucWizMainPage_3()
        {
            InitializeComponent();
           
        }

        HomeGroup hg = new HomeGroup();
      
        /// <summary>
        /// Selects the second option: STSettingValue becomes false, and the two pairs swap their
        /// enabled and disabled looks.
        /// </summary>
        private void menu_img2_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            csCommon.STSettingValue = false;

            menu_img2.Source = new BitmapImage(new Uri(@"..\..\images\wizard_Images\w_i_option_enable.png", UriKind.Relative));
            strmenu2.Foreground = new SolidColorBrush(csCommon.FontColor_Set);

            menu_img1.Source = new BitmapImage(new Uri(@"..\..\images\wizard_Images\w_i_option_disable.png", UriKind.Relative));
            strmenu1.Foreground = new SolidColorBrush(csCommon.FontColor_NotSet);

        
        }
      

        /// <summary>
        /// Selects the first option, like the handler above with the roles reversed.
        /// </summary>
        private void menu_img1_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            csCommon.STSettingValue = true;
 
            menu_img1.Source = new BitmapImage(new Uri(@"..\..\images\wizard_Images\w_i_option_enable.png", UriKind.Relative));
            strmenu1.Foreground = new SolidColorBrush(csCommon.FontColor_Set);

            menu_img2.Source = new BitmapImage(new Uri(@"..\..\images\wizard_Images\w_i_option_disable.png", UriKind.Relative));
            strmenu2.Foreground = new SolidColorBrush(csCommon.FontColor_NotSet);

       
        }

        /// <summary>
        /// Resets the choice to true each time the page loads, overwriting any value set earlier.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            csCommon.STSettingValue = true;
            menu_img1.Source = new BitmapImage(new Uri(@"..\..\images\wizard_Images\w_i_option_enable.png", UriKind.Relative));
            menu_img2.Source = new BitmapImage(new Uri(@"..\..\images\wizard_Images\w_i_option_disable.png", UriKind.Relative));

            strmenu1.Foreground = new SolidColorBrush(csCommon.FontColor_Set);
            strmenu2.Foreground = new SolidColorBrush(csCommon.FontColor_NotSet);

            // The resource strings mark line breaks with @@@, which is replaced here by the system
            // newline.
            Desc1.Text = Properties.Resources.resource_str_Wi_STMsg.Replace("@@@", System.Environment.NewLine);

            Desc2.Text = Properties.Resources.resource_str_Wi_Note_Subtitle.Replace("@@@", System.Environment.NewLine);

        }


     
    }
}
