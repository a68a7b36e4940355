/*
 * Drives the start screen. On construction it may play a sound, checks once whether any network is
 * available, shows or collapses the window's cover rectangle, and adds the network-failure popup
 * when offline. The four view commands each return at once when offline. Otherwise they play the
 * startup sound when sound is on, open a MainView with a MainViewModel for the chosen content
 * type, and close the current main window. OptionProperties.Instance supplies the sound and title
 * settings, and the popup's confirm button closes the intro window.
 */
using System.Windows.Input;
using System;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Windows.Media.Animation;
using Evravel.ViewUtils;
using Evravel.ViewModels;
using System.Media;
using System.Net.NetworkInformation;

namespace Evravel
{
    public class IntroViewModel : ViewModelBase
    {
        /// <summary>
        /// Panel that receives the failure popup; it must be set before OnNetworkMessage runs.
        /// </summary>
        public System.Windows.Controls.StackPanel ShowMessageBox;
        public Evravel.IntroView IntroWindow;
        /// <summary>
        /// Starts fully opaque, at 1.
        /// </summary>
        private double _opacityValue = 1;
        private bool _isOnline = false;

        public bool IsOnline
        {
            get { return _isOnline; }
            set
            {
                _isOnline = value;
                this.OnPropertyChanged("IsOnline");
            }
        }

        public string TitleName
        {
            get
            {
                // The custom Title is used only when UserTitleStatus is true; otherwise the fixed
                // text "Media" is shown.
                if (OptionProperties.Instance.UserTitleStatus == true)
                    return OptionProperties.Instance.Title;

                return "Media";
            }

            set
            {
                this.OnPropertyChanged("TitleName");
            }
        }

        public double OpacityValue
        {
            get
            {
                return _opacityValue;
            }
            set
            {
                _opacityValue = value;
                this.OnPropertyChanged("OpacityValue");
            }
        }

        /// <summary>
        /// win must already have its named elements, since rectangle_InactiveConver is changed
        /// here; sp is the panel that receives the popup when offline.
        /// </summary>
        public IntroViewModel(Evravel.IntroView win, System.Windows.Controls.StackPanel sp)
        {
            if (OptionProperties.Instance.SoundStatus == true)
            {
                PlaySound(Properties.Resources.Windows_Feed_Discovered);
            }

            ShowMessageBox = sp;
            this.IntroWindow = win;


            // GetIsNetworkAvailable is true when any interface other than loopback or tunnel is
            // up, so it does not prove internet access. The result is read only here, at
            // construction.
            if (NetworkInterface.GetIsNetworkAvailable())
            {
                this.IsOnline = true;
                win.rectangle_InactiveConver.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.IsOnline = false;
                win.rectangle_InactiveConver.Visibility = Visibility.Visible;
            }

            // Runs after ShowMessageBox is assigned, because the popup is added to that panel.
            OnNetworkMessage();
        }


        /// <summary>
        /// Each call while offline adds a new popup, so calling it twice stacks two popups; when
        /// online it does nothing.
        /// </summary>
        public void OnNetworkMessage()
        {
            if (this.IsOnline == false)
            {
                CannotNetworkUserControl networkFailPopup = new CannotNetworkUserControl();
                networkFailPopup.networkFailConfirmButton.Click += new RoutedEventHandler(networkFailConfirmButton_Click);
                this.ShowMessageBox.Children.Add(networkFailPopup);
            }
        }

        /// <summary>
        /// Closing the intro window is the only action the popup offers.
        /// </summary>
        private void networkFailConfirmButton_Click(object sender, RoutedEventArgs e)
        {
            this.IntroWindow.Close();
        }

        protected void OnViewMovie()
        {
            // When offline the command does nothing. The photo, music and explorer handlers follow
            // the same steps and differ only in ContentType.
            if (this.IsOnline == false)
                return;

            SharingServiceStart();

            if (OptionProperties.Instance.SoundStatus == true)
            {
                PlaySound(Properties.Resources.Windows_Startup);
            }

            InitializeMainWindow(Application.Current.MainWindow, ContentType.Movie);
        }

        protected void OnViewPhoto()
        {
            if (this.IsOnline == false)
                return;

            SharingServiceStart();

            if (OptionProperties.Instance.SoundStatus == true)
            {
                PlaySound(Properties.Resources.Windows_Startup);
            }
            InitializeMainWindow(System.Windows.Application.Current.MainWindow, ContentType.Photo);
        }

        protected void OnViewMusic()
        {
            if (this.IsOnline == false)
                return;

            SharingServiceStart();

            if (OptionProperties.Instance.SoundStatus == true)
            {
                PlaySound(Properties.Resources.Windows_Startup);
            }

            InitializeMainWindow(System.Windows.Application.Current.MainWindow, ContentType.Music);
        }

        protected void OnViewExplorer()
        {
            if (this.IsOnline == false)
                return;

            SharingServiceStart();

            if (OptionProperties.Instance.SoundStatus == true)
            {
                PlaySound(Properties.Resources.Windows_Startup);
            }

            InitializeMainWindow(System.Windows.Application.Current.MainWindow, ContentType.Explorer);
        }

        private void SharingServiceStart()
        {
        }

        /// <summary>
        /// Builds the next window and its view model together. The window is shown before win is
        /// closed, so one window stays open during the switch; it becomes the application's main
        /// window (the one a second start brings forward).
        /// </summary>
        private void InitializeMainWindow(System.Windows.Window win, ContentType ctype)
        {
            Evravel.Views.MainView mainWindow = new Evravel.Views.MainView();
            Evravel.ViewModels.MainViewModel vm = new Evravel.ViewModels.MainViewModel(mainWindow, ctype);
            mainWindow.DataContext = vm;
            mainWindow.Show();
            Application.Current.MainWindow = mainWindow;
            win.Close();
        }

        /// <summary>
        /// Each command is created on first read, and the same instance is returned afterwards.
        /// </summary>
        private DelegateCommand _viewMovie;
        public ICommand ViewMovie
        {
            get
            {
                if (_viewMovie == null)
                {
                    _viewMovie = new DelegateCommand(OnViewMovie);
                }

                return _viewMovie;
            }
        }

        private DelegateCommand _viewPhoto;
        public ICommand ViewPhoto
        {
            get
            {
                if (_viewPhoto == null)
                {
                    _viewPhoto = new DelegateCommand(OnViewPhoto);
                }

                return _viewPhoto;
            }
        }

        private DelegateCommand _viewMusic;
        public ICommand ViewMusic
        {
            get
            {
                if (_viewMusic == null)
                {
                    _viewMusic = new DelegateCommand(OnViewMusic);
                }

                return _viewMusic;
            }
        }

        private DelegateCommand _viewExplorer;
        public ICommand ViewExplorer
        {
            get
            {
                if (_viewExplorer == null)
                {
                    _viewExplorer = new DelegateCommand(OnViewExplorer);
                }

                return _viewExplorer;
            }
        }

        /// <summary>
        /// Any exception from loading or playing is caught and ignored, so a bad sound stream never
        /// stops startup or navigation. SoundPlayer.Play returns at once and plays on another
        /// thread.
        /// </summary>
        public void PlaySound(Stream stream)
        {
            try
            {
                SoundPlayer player = new SoundPlayer(stream);
                player.Play();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Overload for a file path or URL; failures are ignored in the same way.
        /// </summary>
        public void PlaySound(String path)
        {
            try
            {
                SoundPlayer player = new SoundPlayer(path);
                player.Play();
            }
            catch
            {
            }
        }
    }
}
