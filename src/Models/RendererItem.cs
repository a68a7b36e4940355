/*
 * Holds one renderer device's data for binding: nickname, device name, UID, sharing flag, active
 * and default icon names, MAC address and model name. Each property setter stores the value and
 * raises PropertyChanged with that property's own name, so bound views refresh on any change. The
 * eight-argument constructor writes the fields directly and raises no events, which suits building
 * items before anything is bound to them.
 */
using System;
using System.ComponentModel;

namespace Evravel.Models
{
    public class RendererItem : INotifyPropertyChanged
    {
        string nickName;
        string deviceName;
        string uID;
        bool sharingStatus;

        string activeIconName;
        string defaultIconName;

        string macAddress;
        string modelName;

        /// <summary>
        /// Leaves every string null and SharingStatus false until the setters are used.
        /// </summary>
        public RendererItem()
        {
        }

        public RendererItem(String name, String deName, String uid, bool sharStatus, String aIcon, String dIcon, String mac, String mName)
        {
            nickName = name;
            deviceName = deName;
            uID = uid;
            sharingStatus = sharStatus;

            activeIconName = aIcon;
            defaultIconName = dIcon;

            macAddress = mac;
            modelName = mName;
        }

        /// <summary>
        /// Setters raise the event even when the new value equals the old one, so a repeated
        /// assignment still makes bindings refresh.
        /// </summary>
        public string NickName
        {
            get
            {
                return nickName;
            }
            set
            {
                nickName = value;
                OnPropertyChanged("NickName");
            }
        }

        public string DeviceName
        {
            get
            {
                return deviceName;
            }
            set
            {
                deviceName = value;
                OnPropertyChanged("DeviceName");
            }
        }

        public string UID
        {
            get
            {
                return uID;
            }
            set
            {
                uID = value;
                OnPropertyChanged("UID");
            }
        }

        public bool SharingStatus
        {
            get
            {
                return sharingStatus;
            }
            set
            {
                sharingStatus = value;
                OnPropertyChanged("SharingStatus");
            }
        }

        public string ActiveIconName
        {
            get
            {
                return activeIconName;
            }
            set
            {
                activeIconName = value;
                OnPropertyChanged("ActiveIconName");
            }
        }

        public string DefaultIconName
        {
            get
            {
                return defaultIconName;
            }
            set
            {
                defaultIconName = value;
                OnPropertyChanged("DefaultIconName");
            }
        }

        public string MacAddress
        {
            get
            {
                return macAddress;
            }
            set
            {
                macAddress = value;
                OnPropertyChanged("MacAddress");
            }
        }

        public string ModelName
        {
            get
            {
                return modelName;
            }
            set
            {
                modelName = value;
                OnPropertyChanged("ModelName");
            }
        }

        /// <summary>
        /// Lets lists and combo boxes without a template show the nickname; it returns null when
        /// NickName was never set.
        /// </summary>
        public override string ToString()
        {
            return NickName;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The null check skips raising the event when nothing has subscribed, since invoking a
        /// null event would throw NullReferenceException.
        /// </summary>
        protected void OnPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
