using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
using Microsoft.VisualBasic;
using System.Threading;
using Microsoft.Win32;

using System.IO.IsolatedStorage;
using DMCStack.Utils;

namespace Evravel.ViewUtils
{
    /// <summary>
    /// Very simple slideshow helper.  This provides a stop-watch to track the position
    /// in a slideshow, and automatically stops firing the Tick event after reaching the
    /// number of seconds defined in the Duration property.
    /// </summary>
    public class SlideshowHelper
    {
        #region Properties

        public Double SlideShowTimeout
        {
            get { return _slideShowTimeout; }
            set { _slideShowTimeout = value; }
        }

        /// <summary>
        /// 動畫時間長度
        /// </summary>
        public TimeSpan Duration { get; set; }

        /// <summary>
        /// The number of seconds lapsed since the start of the slideshow.
        /// </summary>
        public int _position;

        /// <summary>
        /// Gets the position of the slideshow, according to the number of Ticks.
        /// </summary>
        public TimeSpan Position
        {
            get { return TimeSpan.FromSeconds(_position); }
        }

        /// <summary>
        /// 播放起始時間
        /// </summary>
        public DateTime StartTime = DateTime.Now;

        /// <summary>
        /// 播放結束時間
        /// </summary>
        public DateTime EndTime = DateTime.Now;
        #endregion

        #region Fields
        public Double _slideShowTimeout = UserSettings.Instance.SlideShowTimeout;

        /// <summary>
        /// Timer that ticks every second.
        /// </summary>
        public DispatcherTimer timer = new DispatcherTimer(DispatcherPriority.Normal);

        /// <summary>
        /// Flag to mark expired slideshow
        /// </summary>
        public bool fExpired;
        #endregion

        /// <summary>
        /// Create a new slideshow that expires SlideShowTimeout seconds after starting.
        /// </summary>
        public SlideshowHelper()
        {
            Duration = TimeSpan.FromSeconds(SlideShowTimeout);

            timer.Interval = TimeSpan.FromSeconds(1.0);
            timer.Tick += (s, e) =>
                {
                    // Increment the number of seconds
                    if (++_position >= (int)Duration.TotalSeconds)
                    {
                        // When the slideshow has expired, stop ticking and
                        // set the expired flag.
                        timer.Stop();
                        fExpired = true;
                    }
                };
        }

        /// <summary>
        /// Used as a "soft stop" to stop the slideshow after the current slide
        /// has completed.
        /// </summary>
        /// <returns>If the slideshow should be stopped.</returns>
        public bool HasExpired()
        {
            return fExpired;
        }

        /// <summary>
        /// Start the slideshow
        /// </summary>
        public void Start()
        {
            //If slideshow already started, no need to create new slideshow
            if (timer.IsEnabled)
                return;

            Duration = TimeSpan.FromSeconds(SlideShowTimeout);
            _position = 0;
            fExpired = false;

            timer.Start();


        }

        public void Pause()
        {
            if (this.fExpired == true)
            {
                return;
            }
            else
            {
                timer.Stop();
            }

        }

        public void Resume()
        {
            if (this.fExpired == true)
            {
                return;
            }
            else
            {
                timer.Start();
            }
        }
    }


}
