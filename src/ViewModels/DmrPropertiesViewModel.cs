/*
 * Backs the window that edits a playback device's nickname and icon. Each constructor copies the
 * device's nickname, device name and active icon path into bindable properties and registers the
 * item with the shared RendererListManager. Edits stay in these properties until the save command
 * writes them back to the item. The icon-change command opens a modal picker and keeps the chosen
 * icon's path and name until that save.
 */
namespace Evravel.ViewModels
{
    using DMCStack.MediaRenderer;
    using Evravel.Models;
    using Evravel.ViewUtils;
    using Evravel.Views;
    using System.Windows;
    using System.Windows.Input;

    /// <summary>
    /// This is a ViewModel of Edit DMR Window
    /// Mixed with Edit DMR Window and Icon Change Window
    /// </summary>
    public class DmrPropertiesViewModel : ViewModelBase
    {
        // renderer item to be edited
        public RendererItem DmrData { get; set; }
        /// <summary>
        /// Working copy bound to the nickname field; it reaches DmrData only on save.
        /// </summary>
        public string NickName { get; set; }
        public string DeviceName { get; set; }
        public string Icon { get; set; }
        /// <summary>
        /// Stays unset until an icon is accepted in the picker; while it is null or empty, save
        /// keeps the current icon.
        /// </summary>
        public string IconName { get; set; }

        /// <summary>
        /// constructor for edit DMR
        /// </summary>
        /// <param name="item"></param>
        public DmrPropertiesViewModel(RendererItem item)
        {
            DmrData = item;

            NickName = DmrData.NickName;
            DeviceName = DmrData.DeviceName;
            
            // Icon holds the full file path of the active icon, looked up by the icon's name.
            Icon = RendererListManager.Instance.GetIconToName(DmrData.ActiveIconName).IconFullPath;

            RendererListManager.Instance.AddRendererItem(item);
        }

        public DmrPropertiesViewModel(string mac, Renderer renderer)
        {
            // An item whose DeviceName is null counts as not known yet, and a temporary item built
            // from the given renderer replaces it.
            DmrData = RendererListManager.Instance.GetRendererItem(mac);

            if (DmrData.DeviceName == null)
                DmrData = RendererListManager.Instance.GetTempRendererItem(renderer);
            
            NickName = DmrData.NickName;
            DeviceName = DmrData.DeviceName;
            Icon = RendererListManager.Instance.GetIconToName(DmrData.ActiveIconName).IconFullPath;

            RendererListManager.Instance.AddRendererItem(DmrData);
        }

        private DelegateCommand saveButtonClick;
        /// <summary>
        /// The command is created on first access and then reused, so every binding gets the same
        /// instance; the private setter ignores assignments.
        /// </summary>
        public ICommand SaveButtonClick
        {
            get
            {
                if (saveButtonClick == null)
                    saveButtonClick = new DelegateCommand(OnSaveButtonClick);
                return saveButtonClick;
            }

            private set
            {
                // do nothing
            }
        }

        public void OnSaveButtonClick()
        {            
            // The nickname is written back even when no new icon was chosen.
            DmrData.NickName = NickName;

            // No icon was picked, so the active icon stays as it was.
            if (IconName == null || IconName == "")
                return;

            DmrData.ActiveIconName = IconName;
        }


        DelegateCommand cancelButtonClick;
        public ICommand CancelButtonClick
        {
            get
            {
                if (cancelButtonClick == null)
                    cancelButtonClick = new DelegateCommand(OnCancelButtonClick);
                return cancelButtonClick;
            }

            private set
            {
                // do nothing
            }
        }

        public void OnCancelButtonClick()
        {
        }


        DelegateCommand iconChangeButtonClick;
        public ICommand IconChangeButtonClick
        {
            get
            {
                if (iconChangeButtonClick == null)
                    iconChangeButtonClick = new DelegateCommand(OnIconChangeButtonClick);
                return iconChangeButtonClick;
            }

            private set
            {
                // do nothing
            }
        }

        public void OnIconChangeButtonClick()
        {
            // Icon Change Window
            DmrIconChangeView iconChangeView = new DmrIconChangeView();
            
            // Icon Change ViewModel CTOR

            iconChangeView.DataContext = new DmrIconChangeViewModel();
            
            // The open properties window becomes the picker's owner so the picker stays above it;
            // with no such window the picker has no owner.
            foreach(Window w in Application.Current.Windows)
            {
                if(w is DmrPropertiesView)
                {
                    iconChangeView.Owner = w;
                    break;
                }
            }

            // Only an accepted dialog changes the icon; any other close leaves Icon and IconName
            // untouched.
            if (iconChangeView.ShowDialog().Value) // Icon Change act
            {
                // The picker's SelectedIcon name is looked up twice: once for the full path shown
                // now, and once for the name that save stores.
                Icon = RendererListManager.Instance.GetIconToName(((DmrIconChangeViewModel)iconChangeView.DataContext).SelectedIcon).IconFullPath; // Renderer Icon
                IconName = RendererListManager.Instance.GetIconToName(((DmrIconChangeViewModel)iconChangeView.DataContext).SelectedIcon).IconName;
                
                // Icon and IconName are plain auto-properties, so the view refreshes only through
                // these explicit notifications.
                OnPropertyChanged("Icon");
                OnPropertyChanged("IconName");
            }

        }
    }
}
