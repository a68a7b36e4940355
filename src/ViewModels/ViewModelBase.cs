/*
 * Base for view models that raises PropertyChanged for a named property. The handler is copied to
 * a local first, so a handler removed between the null check and the call can't cause a null
 * reference.
 */
using System.ComponentModel;
using Evravel.ViewUtils;

namespace Evravel.ViewModels
{
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            var local_PropertyChanged = PropertyChanged;
            if (local_PropertyChanged != null)
            {
                // Any exception thrown by a subscriber is swallowed and only logged under a fixed
                // label, so it never reaches the property setter that raised the event.
                try
                {
                    local_PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
                catch
                {
                    LoggingMessageControl.Instance.LogMessage("StackOverflowException", "ViewModelBase - OnPropertyChanged");
                }
            }
        }
    }
}
