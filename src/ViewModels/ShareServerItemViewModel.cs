/*
 * View model for one playback device entry in the sharing list. It copies nickname, sharing state
 * and icon paths from a RendererItem when built, and again whenever that item raises
 * PropertyChanged, so the bound view follows the model in one direction. Icon paths are looked up
 * by the renderer's ActiveIconName through RendererListManager. Its command opens a properties
 * dialog owned by an open OptionView, and acceptance marks the option view model as changed.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using Evravel.Models;
using Evravel.ViewUtils;
using Evravel.Views;

namespace Evravel.ViewModels
{
    public class ShareServerItemViewModel : ViewModelBase
    {
        /// <summary>
        /// The wrapped device, read by the dialog and the log messages; its PropertyChanged stays
        /// subscribed for the life of this object.
        /// </summary>
        public RendererItem Renderer;
        /// <summary>
        /// Owning option view model, flagged only when the properties dialog is accepted.
        /// </summary>
        OptionViewModel optionViewModel;
        string nickName;
        bool sharingStatus;
        string activeIcon;
        string activeIconOver;
        DelegateCommand showDmrPropertiesWindow;

        public ShareServerItemViewModel(RendererItem r, OptionViewModel ovm)
        {
            optionViewModel = ovm;
            Renderer = r;
            NickName = Renderer.NickName;
            SharingStatus = Renderer.SharingStatus;
            // The icon is looked up twice by the same name, once for the normal path and once for
            // the hover path.
            ActiveIcon = RendererListManager.Instance.GetIconToName(Renderer.ActiveIconName).IconFullPath;
            ActiveIconOver = RendererListManager.Instance.GetIconToName(Renderer.ActiveIconName).OverIconFullPath;
            // Subscribed after the initial copy, so a change on the renderer, whatever its
            // property name, reruns all four copies.
            Renderer.PropertyChanged += Renderer_PropertyChanged;
        }

        void Renderer_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RendererItem r = sender as RendererItem;
            NickName = r.NickName;
            SharingStatus = r.SharingStatus;
            ActiveIcon = RendererListManager.Instance.GetIconToName(r.ActiveIconName).IconFullPath;
            ActiveIconOver = RendererListManager.Instance.GetIconToName(r.ActiveIconName).OverIconFullPath;
        }

        public string NickName
        {
            // Every setter here raises PropertyChanged on each set, even when the value is
            // unchanged.
            get { return nickName; }
            set
            {
                nickName = value;
                OnPropertyChanged("NickName");
            }
        }

        public bool SharingStatus
        {
            get { return sharingStatus; }
            set
            {
                LoggingMessageControl.Instance.LogMessage("Option", string.Format("{0} Sharing Change : ", Renderer.DeviceName), value);
                sharingStatus = value;
                OnPropertyChanged("SharingStatus");
            }
        }

        public string ActiveIcon
        {
            get { return activeIcon; }
            set
            {
                activeIcon = value;
                OnPropertyChanged("ActiveIcon");
            }
        }

        public string ActiveIconOver
        {
            get { return activeIconOver; }
            set
            {
                activeIconOver = value;
                OnPropertyChanged("ActiveIconOver");
            }
        }

        /// <summary>
        /// The command is created on first read and reused afterwards; the empty private setter
        /// ignores any value.
        /// </summary>
        public ICommand ShowDmrPropertiesWindow
        {
            get
            {
                if (showDmrPropertiesWindow == null)
                {
                    showDmrPropertiesWindow = new DelegateCommand(OnShowDmrPropertiesWindow);
                }
                return showDmrPropertiesWindow;
            }
            private set { }
        }

        public void OnShowDmrPropertiesWindow()
        {
            DmrPropertiesViewModel dmrPropertiesViewModel = new DmrPropertiesViewModel(Renderer);
            DmrPropertiesView dmrPropertiesView = new DmrPropertiesView();

            dmrPropertiesView.DataContext = dmrPropertiesViewModel;

            // The first open OptionView becomes the owner; with none open, the dialog shows
            // without an owner.
            foreach (Window window in Application.Current.Windows)
            {
                if (window is OptionView)
                {
                    dmrPropertiesView.Owner = window;
                    break;
                }
            }

            // ShowDialog blocks until the dialog closes. Only a true result sets
            // OptionStateChanged and logs the NickName and ActiveIcon held here.
            if (dmrPropertiesView.ShowDialog() == true)
            {
                optionViewModel.OptionStateChanged = true;
                LoggingMessageControl.Instance.LogMessage("Option", string.Format("{0} Properties Change : Nick={1}, Icon={2}", Renderer.DeviceName, NickName, ActiveIcon));
            }
        }
    }
}
