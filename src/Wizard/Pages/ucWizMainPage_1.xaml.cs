/*
 * Wizard page that offers a two-way choice and stores it in the shared csCommon.DMSSettingValue
 * flag. Two image-and-text rows act as a radio pair: clicking either one writes the flag and swaps
 * the enable and disable images and the text colours, so exactly one row looks selected. Loading
 * the page resets the choice to the first row and fills the two description texts from resources.
 */
namespace Evravel.Wizard.Pages
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// ucWizMainPage_1.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ucWizMainPage_1 : UserControl
    {
        public ucWizMainPage_1()
        {
            this.InitializeComponent();

        }

        private void menu_img2_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The second row means false. The markup routes clicks on its text label here as well,
            // so the label and the image act the same.
            csCommon.DMSSettingValue = false;
            this.menu_img2.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"..\..\images\wizard_Images\w_i_option_enable.png", UriKind.Relative));
            this.strmenu2.Foreground = new System.Windows.Media.SolidColorBrush(csCommon.FontColor_Set);
            this.menu_img1.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"..\..\images\wizard_Images\w_i_option_disable.png", UriKind.Relative));
            this.strmenu1.Foreground = new System.Windows.Media.SolidColorBrush(csCommon.FontColor_NotSet);

            
        }

        private void menu_img1_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The first row means true.
            csCommon.DMSSettingValue = true;
            this.menu_img1.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"..\..\images\wizard_Images\w_i_option_enable.png", UriKind.Relative));
            this.strmenu1.Foreground = new System.Windows.Media.SolidColorBrush(csCommon.FontColor_Set);
            this.menu_img2.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"..\..\images\wizard_Images\w_i_option_disable.png", UriKind.Relative));
            this.strmenu2.Foreground = new System.Windows.Media.SolidColorBrush(csCommon.FontColor_NotSet);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Every load sets the flag back to true, replacing any choice made before the page was
            // shown again.
            csCommon.DMSSettingValue = true;
            this.menu_img1.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"..\..\images\wizard_Images\w_i_option_enable.png", UriKind.Relative));
            this.menu_img2.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"..\..\images\wizard_Images\w_i_option_disable.png", UriKind.Relative));
            this.strmenu1.Foreground = new System.Windows.Media.SolidColorBrush(csCommon.FontColor_Set);
            this.strmenu2.Foreground = new System.Windows.Media.SolidColorBrush(csCommon.FontColor_NotSet);

            // The resource texts mark line breaks with @@@, which becomes CR LF here.
            this.Desc1.Text = Properties.Resources.resource_str_Wi_DMSMsg1.Replace("@@@", "\r\n");
            this.Desc2.Text = Properties.Resources.resource_str_Wi_Note_DMS.Replace("@@@", "\r\n");

            
        }

       
    }
}
