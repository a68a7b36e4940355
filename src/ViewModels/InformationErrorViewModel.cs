/*
 * Holds an error message for display and keeps two opposite visibility flags in step: ErrorVisible
 * is stored, and TagLineVisible is always computed as its inverse. The constructor shows the error
 * only when a message is given. It then starts a one-shot timer that hides the error again five
 * seconds later. Disposing stops and releases that timer, so a dispose that comes before the five
 * seconds end leaves the error shown.
 */
namespace Evravel.ViewModels
{
    using System;
    using System.Threading;

    public class InformationErrorViewModel: ViewModelBase, IDisposable
    {
        private string _ExceptionMessage;

        public string Message
        {
            get
            {
                // A null message gives an empty string, so a bound view never receives null.
                if (_ExceptionMessage != null)
                {
                    return _ExceptionMessage;
                }

                return string.Empty;
            }
        }

        private System.Windows.Visibility _errorVisible = System.Windows.Visibility.Hidden;

        public System.Windows.Visibility ErrorVisible
        {
            get
            {
                return _errorVisible;
            }
            set
            {
                if (_errorVisible != value)
                {
                    _errorVisible = value;
                    OnPropertyChanged("ErrorVisible");
                    // TagLineVisible has no backing field and is derived from ErrorVisible, so its
                    // change has to be announced here or bound views would keep showing the old
                    // value.
                    OnPropertyChanged("TagLineVisible");
                }
            }
        }

        public System.Windows.Visibility TagLineVisible
        {
            get
            {
                // Only Visible hides the tag line; Hidden or Collapsed both show it.
                if (ErrorVisible == System.Windows.Visibility.Visible)
                {
                    return System.Windows.Visibility.Hidden;
                }
                else
                {
                    return System.Windows.Visibility.Visible;
                }
            }
        }

        System.Threading.Timer _displayTimeout;

        public InformationErrorViewModel(string message)
        {
            if (message != null)
            {
                _ExceptionMessage = message;
                ErrorVisible = System.Windows.Visibility.Visible;

                // The callback runs on a thread-pool thread. The period of one negative tick is
                // less than a millisecond, so the timer does not repeat and fires once.
                _displayTimeout = new System.Threading.Timer((state) =>
                                                                  {
                                                                      ErrorVisible = System.Windows.Visibility.Hidden;
                                                                  }, null, new TimeSpan(0, 0, 0, 5), new TimeSpan(-1));
            }
        }

        private void OnOkCommand()
        {
            ErrorVisible = System.Windows.Visibility.Hidden;
        }

        // Flag: Has Dispose already been called?
        bool disposed = false;

        // Public implementation of Dispose pattern callable by consumers.
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // Protected implementation of Dispose pattern.
        public void Dispose(bool disposing)
        {
            if (disposed)
                return;

            if (disposing)
            {
                // Free any other managed objects here.
                if (_displayTimeout != null)
                {
                    // Disables any further callbacks before the timer is released.
                    _displayTimeout.Change(System.Threading.Timeout.Infinite,
                                      System.Threading.Timeout.Infinite);
                    _displayTimeout.Dispose();
                    _displayTimeout = null;
                }
            }

            // Marking disposed even on the finalizer path makes every later call return at once.
            disposed = true;
        }

        ~InformationErrorViewModel()
        {
            // On the finalizer path disposing is false, so the managed timer is left alone.
            Dispose(false);
        }
    }
}
