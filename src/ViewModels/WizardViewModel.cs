/*
 * Holds the bindable state of a wizard view: flags, visibility values, a brush and strings. Each
 * setter stores its value and raises OnPropertyChanged from the base class so bound controls
 * refresh. Setting SetHomeGroup_Select also sets NotSetHomeGroup_Select to the opposite
 * visibility. TitleName stores nothing; it is computed from OptionProperties.Instance on each
 * read.
 */
using Evravel.ViewUtils;
using System.Windows.Media;
using System.Windows;

namespace Evravel.ViewModels
{
    class WizardViewModel : ViewModelBase
    {
        private bool _bDMSSet = false;
        private bool _bDMRSet = false;
        private bool _bSubTitleSet = false;
        private Visibility _prevButtonVisible = Visibility.Visible;
        /// <summary>
        /// Both this and _setHomeGroup_Select start Visible, so they are opposites only after the
        /// SetHomeGroup_Select setter runs at least once.
        /// </summary>
        private Visibility _notSetHomeGroup_Select = Visibility.Visible;
        private Visibility _setHomeGroup_Select = Visibility.Visible;
        private Visibility _setHomeGroup = Visibility.Visible;
        /// <summary>
        /// These stay null until assigned, so bound targets get no brush or text at first.
        /// </summary>
        private Brush _colorDMS = null;
        private string _strDMS = null;
        private string _buttonNextAndComplete = null;

        public bool DMSSet
        {
            get { return _bDMSSet; }
            set
            {
                // There is no equality check, so every assignment raises a notification even when
                // the value is unchanged; the other setters behave the same way.
                _bDMSSet = value;
                OnPropertyChanged("DMSSet");
            }
        }

        public bool DMRSet
        {
            get { return _bDMRSet; }
            set
            {
                _bDMRSet = value;
                OnPropertyChanged("DMRSet");
            }
        }
        public bool SubTitleSet
        {
            get { return _bSubTitleSet; }
            set
            {
                _bSubTitleSet = value;
                OnPropertyChanged("SubTitleSet");
            }
        }
        public Visibility PrevButtonVisible
        {
            get { return _prevButtonVisible; }
            set
            {
                _prevButtonVisible = value;
                OnPropertyChanged("PrevButtonVisible");
            }
        }
        public Visibility NotSetHomeGroup_Select
        {
            get { return _notSetHomeGroup_Select; }
            set
            {
                _notSetHomeGroup_Select = value;
                OnPropertyChanged("NotSetHomeGroup_Select");
            }
        }
        public Visibility SetHomeGroup_Select
        {
            get { return _setHomeGroup_Select; }
            set
            {
                // Visible maps the partner to Hidden, which keeps its layout space. Any other
                // value, Hidden or Collapsed, maps it to Visible, so setting Collapsed here shows
                // the partner element.
                if (value == Visibility.Visible)
                {
                    // The partner's notification is raised before this property's own
                    // notification.
                    NotSetHomeGroup_Select = Visibility.Hidden;
                }
                else
                {
                    NotSetHomeGroup_Select = Visibility.Visible;
                }
                _setHomeGroup_Select = value;
                OnPropertyChanged("SetHomeGroup_Select");
            }
        }
        public Visibility SetHomeGroup
        {
            get { return _setHomeGroup; }
            set
            {
                _setHomeGroup = value;
                OnPropertyChanged("SetHomeGroup");
            }
        }
        public Brush ColorDMS
        {
            get { return _colorDMS; }
            set
            {
                _colorDMS = value;
                OnPropertyChanged("ColorDMS");
            }
        }
        public string StrDMS
        {
            get { return _strDMS; }
            set
            {
                _strDMS = value;
                OnPropertyChanged("StrDMS");
            }
        }

        public string TitleName
        {
            get
            {
                // Reads the options singleton on every get. When UserTitleStatus is false, it
                // falls back to the fixed text "Media".
                if (OptionProperties.Instance.UserTitleStatus)
                {
                    return OptionProperties.Instance.Title;
                }
                else
                {
                    return "Media";
                }
            }
            set
            {
                // The assigned value is discarded. Assigning anything only raises a notification,
                // so bindings re-read the title from OptionProperties.
                OnPropertyChanged("TitleName");
            }
        }

        public string ButtonNextAndComplete
        {
            get { return _buttonNextAndComplete; }
            set
            {
                _buttonNextAndComplete = value;
                OnPropertyChanged("ButtonNextAndComplete");
            }
        }
    }
}
