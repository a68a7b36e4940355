/*
 * Drives one media renderer from a playback control bar. Bound commands for Play/Pause, Stop,
 * Next, Previous and Mute call into the DMRItem's Renderer, queue index and SlideshowHelper. They
 * write back button enablement, title, duration, position, volume and repeat icons. Next and
 * Previous go through MoveNextContent or MovePrevContent, repeat modes through RepeatPlay or
 * PrevRepeatPlay, and each path ends in TryPlayCurrentItem, which checks the server file, picks
 * the subtitle or plain play path and starts the renderer. Photos are timed by a SlideshowHelper
 * rather than renderer position. The seek handler is detached before an item changes and
 * reattached after a successful start. Application.DoEvents calls let the UI repaint, and re-enter
 * these handlers, mid-operation.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Diagnostics;

using Evravel.Models;
using Evravel.ViewUtils;
using Evravel.Properties;

using DMCStack.Utils;
using DMCStack.Common;
using DMCStack.MediaServerAggregation;
using DMCStack.MediaRenderer;
using System.Windows.Threading;

namespace Evravel.ViewModels
{
    /// <summary>
    /// Holds the bindable state for a single DMRItem and raises change notifications through
    /// ViewModelBase.OnPropertyChanged. Most setters notify unconditionally, even when the value
    /// has not changed. The methods rely on CurrentPlayItem following CurrentPlayItemIndex, so
    /// moving the index is how they reach and mark other queue entries.
    /// </summary>
    public class PlayControlViewModel : ViewModelBase
    {
        /// <summary>
        /// Two logging channels: Logger records errors such as exceptions and unsupported formats,
        /// while logger traces the start and end of each playback action together with the current
        /// PlayState.
        /// </summary>
        ILog Logger = FileLogger.Instance;
        LoggingMessageControl logger = LoggingMessageControl.Instance;

        /// <summary>
        /// Update interval in milliseconds returned by GetTimerUpdateTime: 1000 for music and
        /// video, and the shorter 300 when a photo is current.
        /// </summary>
        private const int POSITION_TIMEOUT = 1000;
        private const int PICTURE_POSITION_TIMEOUT = 300;

        private DelegateCommand _prevContent;
        private DelegateCommand _nextContent;
        private DelegateCommand _playPause;
        private DelegateCommand _stop;
        private DelegateCommand _mute;

        /// <summary>
        /// These four visibilities are recomputed together by the CurrentContentType setter. The
        /// initial values match the Movie default, with only the movie panel shown.
        /// </summary>
        private ContentType _currentContentType = ContentType.Movie;
        private Visibility _movieVisible = Visibility.Visible;
        private Visibility _photoVisible;
        private Visibility _musicVisible;
        private Visibility _explorerVisible;

        /// <summary>
        /// Target of SetError. While it is null, every error code reported by this class is dropped
        /// without any message.
        /// </summary>
        public MainViewModel mainViewModel;
        private string _currentContentTitle;
        /// <summary>
        /// Duration text as shown in the UI, plus the TimeSpan parsed from it. The parsed value
        /// keeps its last good result when new text fails to parse.
        /// </summary>
        private string _currentContentDurationTime;
        private TimeSpan _durationTime;
        /// <summary>
        /// True when the toggle button should offer Pause, meaning playback is running.
        /// PlayPauseState reads and writes through this flag.
        /// </summary>
        private bool _playPauseValue = false;

        private bool _stopButtonEnabled = false;
        private bool _prevButtonEnabled = false;
        private bool _playButtonEnabled = false;
        private bool _nextButtonEnabled = false;
        private bool _muteButtonEnabled = false;
        private bool _positionSliderEnabled = false;
        private bool _soundSliderEnabled = false;

        /// <summary>
        /// MuteState mirrors the renderer's mute for binding. MuteEnabled is switched on each time
        /// a play is attempted and is not switched off anywhere in this class.
        /// </summary>
        private bool _muteState = false;
        private bool _muteEnabled = false;

        private DMRItem _dmr;
        /// <summary>
        /// _positionView is a percentage from 0 to 100 of the current item's duration, fed to the
        /// position slider. _maxVolume of 100 makes the fallback volume in GetVolume equal to 50.
        /// </summary>
        private double _volume;
        private TimeSpan _position;
        private double _positionView;
        private double _maxVolume = 100;

        /// <summary>
        /// Set by TryPlayCurrentItem when a photo fails to start. MoveNextContent and
        /// MovePrevContent check it after navigating, clear it and stop playback.
        /// </summary>
        public bool _photerr = false;

        /// <summary>
        /// Capability latches. They drop to false the first time the renderer reports volume -1 or
        /// a null mute, and are not set back to true in this class. After that, GetVolume returns
        /// 50 and GetMute returns false without asking the renderer.
        /// </summary>
        private bool _canDoVolume = true;
        private bool _canDoMute = true;
        /// <summary>
        /// Re-entrance guard shared by Next and Previous. Because DoEvents can dispatch another
        /// click while a move is in progress, a second Next or Previous arriving before the first
        /// finishes is ignored.
        /// </summary>
        private bool OnNextContentStart = true;
        /// <summary>
        /// When "AddTo", TryPlayCurrentItem skips the server check and does not start the renderer;
        /// it only prepares the item and leaves the button on Play. TryPlayCurrentItem resets this
        /// to empty on every exit path.
        /// </summary>
        private string _playModel = string.Empty;

        private bool _isRepeatPlay = false;
        private Visibility _repeatVisible = Visibility.Visible;
                
        /// <summary>
        /// Read once from user settings. It sets each new slideshow's timeout and the duration text
        /// shown for photos. The PlayPhotoTimerSeconds setter can raise it later, but only to 10 or
        /// more.
        /// </summary>
        private double _playPhotoTimerSeconds = UserSettings.Instance.SlideShowTimeout;
        /// <summary>
        /// Starts with the same colour value that TextTimeBrush returns for the disabled or
        /// empty-queue case.
        /// </summary>
        private Brush _textTimeBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF999999"));

        public PlayControlViewModel(DMRItem dmr)
        {
            // The PropertyChanged subscription is made on the DMRItem passed here, so renderer
            // volume and mute changes reach this view model.
            _dmr = dmr;
            _dmr.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(_dmr_PropertyChanged);
        }


        void _dmr_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A Volume change re-reads the level from the renderer rather than from the event,
            // then notifies bindings. A Mute change asks the renderer first. If that call throws,
            // the DMRItem's own Mute flag is used instead. A null result from GetMute also lands
            // in the catch, because reading .Value of an empty bool? throws
            // InvalidOperationException.
            if (e.PropertyName.Equals("Volume"))
            {
                _volume = _dmr.Renderer.GetVolume();
                OnPropertyChanged("Volume");
            }
            if (e.PropertyName.Equals("Mute"))
            {
                try
                {
                    MuteState = _dmr.Renderer.GetMute().Value;
                }
                catch (System.Exception)
                {
                    MuteState = _dmr.Mute; 
                }            
            }
        }

        //停止
        protected void OnStop()
        {
            // The Stop command routes here. StopAction then asks the renderer to stop with error
            // reporting on, resets the position, and rebuilds the slideshow state when a photo is
            // current.
            StopAction();
        }

        //Action : Pause 
        protected void OnPause()
        {
            // For a photo, only the slideshow timer is paused and the renderer is not called.
            // Other items ask the renderer to pause. A failed pause reports the error first, then
            // falls back to a full stop so the state is not left Playing.
            logger.LogMessage("Avery", "Action :OnPause(Start) ", _dmr.CurrentState.ToString());

            if (_dmr.CurrentPlayItem.LibraryContainer.IsPhotoItem)
            {
                _dmr.CurrentState = PlayState.Paused;
                _dmr.SlideshowHelper.Pause();
            }

            else if (_dmr.Renderer.Pause(_dmr.CurrentPlayItem))
            {
                _dmr.CurrentState = PlayState.Paused;
            }
            else
            {
                SetError(StandardError.Pause);
                OnStop();
            }
     
            logger.LogMessage("Avery", "Action :OnPause(End) ", _dmr.CurrentState.ToString());
        }

        //Play / Pause
        protected void OnPlayPause()
        {
            // Single toggle for the Play/Pause button. Playing goes to OnPause. Stopped or Paused
            // starts or resumes through the photo branch or the music/video branch. Other states,
            // such as Transitioning, only clear RemovePlay. Any exception not handled inside is
            // logged by the outer catch and otherwise ignored.
            try
            {
                // A playlist-file entry cannot be played itself. The control stops and the button
                // resets to Play. If the entry was already flagged FormatNotSupported, the format
                // error handling runs again.
                if (_dmr.IsPlayListFile(_dmr.CurrentPlayItem))
                {
                    StopAction();
                    this.PlayPauseState = PlayPauseState.Play;

                    if (_dmr.CurrentPlayItem.ItemErrorType == PlayListItem.ErrorType.FormatNotSupported )
                    {
                        ErrorFormatNotSupported();
                    }

                }
                else
                {
                    // Clearing the mouse-down flag lets SetScrollViewerPosition scroll the list to
                    // the current item, since it does nothing while the flag is set.
                    _dmr.DmrModel.DmrMouseLeftButtonDown = false;
                    SetScrollViewerPosition();

                    if (_dmr.CanPlay)
                    {
                        if (_dmr.CurrentState == PlayState.Playing)
                        {
                            OnPause();
                            return;
                        }
                        else if (_dmr.CurrentState == PlayState.Stopped || _dmr.CurrentState == PlayState.Paused)
                        {         
                            // Must be set before ServerFileError runs, because that method deletes
                            // or disables server entries by this name when the server cannot be
                            // reached.
                            _dmr.DmrPlayItemServerName = _dmr.CurrentPlayItem.LibraryContainer.Server.Name;

                            bool hasFileError = false;

                            // True when the item cannot be played: it is a playlist file, its file
                            // is missing, or its server is invalid. An exception inside the check
                            // yields false, and playback is then attempted anyway.
                            hasFileError = ServerFileError();

                            if (hasFileError) 
                            {
                                if (_dmr.CurrentPlayItem == null)
                                {
                                    return;
                                }
                                else
                                {
                                    // On a bad item, skip forward instead of reporting.
                                    // MoveNextContent advances only when the DMRItem allows it,
                                    // and in repeat modes it wraps to the start.
                                    if( _dmr.CurrentPlayItemIndex < _dmr.QueueList.Count )
                                    {
                                        MoveNextContent();
                                    }
                                }
                                RemovePlay = string.Empty;
                                return;
                            }

                            // Photo branch. A missing slideshow helper is created. An existing one
                            // that has not expired gets the current timeout reapplied. An expired
                            // helper is kept as is. In each case its duration and position are
                            // copied into the DMRItem's CurrentPosition.
                            if (_dmr.CurrentPlayItem.LibraryContainer.IsPhotoItem)
                            {
                                try
                                {
                                    logger.LogMessage("Avery", "Action :(photo>Start) ", _dmr.CurrentState.ToString());

                                    //slideShow - fExpired = true
                                    if (_dmr.SlideshowHelper == null)
                                    {
                                        _dmr.SlideshowHelper = new SlideshowHelper();
                                        _dmr.SlideshowHelper.SlideShowTimeout = _playPhotoTimerSeconds;

                                        CurrentContentDurationTime = TimeSpan.FromSeconds(_playPhotoTimerSeconds).ToString("h\\:mm\\:ss\\.fff");

                                        this.PlayPhotoTimerSeconds = _playPhotoTimerSeconds;
                                    }
                                    else if (!(_dmr.SlideshowHelper.fExpired))
                                    {
                                        _dmr.SlideshowHelper.SlideShowTimeout = _playPhotoTimerSeconds;

                                        CurrentContentDurationTime = TimeSpan.FromSeconds(_playPhotoTimerSeconds).ToString("h\\:mm\\:ss\\.fff");

                                        this.PlayPhotoTimerSeconds = _playPhotoTimerSeconds;
                                    }
                                    _dmr.CurrentPosition.Duration = _dmr.SlideshowHelper.Duration;
                                    _dmr.CurrentPosition.Position = _dmr.SlideshowHelper.Position;

                                    MuteEnabled = true;

                                    // The renderer is still asked to show the photo. Only on
                                    // success does the timer resume (from Paused) or start fresh
                                    // (from Stopped), and the state become Playing. On failure the
                                    // state stays where it was.
                                    if (_dmr.Renderer.Play(_dmr.CurrentPlayItem))
                                    {
                                        if (_dmr.CurrentState == PlayState.Paused)
                                        {
                                            _dmr.SlideshowHelper.Resume();
                                        }
                                        else
                                        {
                                            _dmr.SlideshowHelper.Start();
                                        }

                                        _dmr.CurrentState = PlayState.Playing;
                                    }
                                    logger.LogMessage("Avery", "Action :(photo>End) ", _dmr.CurrentState.ToString());
                                }
                                catch (StandardErrorException ex)
                                {
                                    if (ex.Error.Equals(StandardError.FormatNotSupported))
                                    {
                                        ErrorFormatNotSupported();
                                    }
                                }
                                RemovePlay = string.Empty;
                                return;
                            }


                            try
                            {
                                logger.LogMessage("Avery", "Action :OnPlayPause(music,video>Start) ", _dmr.CurrentState.ToString());

                                // Position polling is suspended while the renderer starts. The
                                // catch below turns it back on when the start fails.
                                DisableTrackPositionUpdates(true);

                                string subtitlesLocation = string.Empty;

                                // Operator precedence makes this RemovePlay == "RemovePlay" ||
                                // (IsVideoItem & !IsMusicItem). An explicit Play() request
                                // therefore looks up subtitles for any item type, while the toggle
                                // alone does so only for video.
                                if ((RemovePlay == "RemovePlay") || (_dmr.CurrentPlayItem.LibraryContainer.IsVideoItem) & (!_dmr.CurrentPlayItem.LibraryContainer.IsMusicItem))
                                {

                                    Stopwatch stopWatch = new Stopwatch();
                                    stopWatch.Start();

                                    bool hasSub = false;

                                    // Subtitle lookup runs only when subtitles are enabled for
                                    // this renderer's IP address. HasSMI then asks the item's
                                    // server, by title, for a subtitle file and returns its
                                    // location through the out parameter.
                                    if (Subtitles.Instance.DmrEvravelEnabled(_dmr.Renderer.IPAddress.ToString()))
                                    {
                                        hasSub = Subtitles.Instance.HasSMI(_dmr.CurrentPlayItem.LibraryContainer.Server.IPAddress.ToString(),
                                                            _dmr.CurrentPlayItem.LibraryContainer.Title, out subtitlesLocation);
                                    }

                                    stopWatch.Stop();

                                    // Cleared before the lookup result is applied, so a subtitle
                                    // left from the previous item cannot send this item down the
                                    // subtitle path.
                                    _dmr.CurrentItemSubtitle = null;

                                    if (hasSub)
                                    {
                                        _dmr.Renderer.CurrentItem = _dmr.CurrentPlayItem;
                                        _dmr.CurrentItemSubtitle = subtitlesLocation;
                                    }
                                }

                                bool rendererPlaySucessed = false;
                                MuteEnabled = true;

                                // The subtitle path is taken only for a video starting from
                                // Stopped. Resuming from Paused always uses the plain renderer
                                // Play. If SMIPlay fails, the code falls back to renderer Play, so
                                // subtitles are optional.
                                if ( (_dmr.CurrentItemSubtitle != null) && (_dmr.CurrentState == PlayState.Stopped) 
                                        && _dmr.CurrentPlayItem.LibraryContainer.IsVideoItem)
                                {
                                    logger.LogMessage("Avery", "Subtitles: UDP play from " + _dmr.CurrentItemSubtitle);
                                    //EvraVel Subtitles
                                    if (Subtitles.Instance.SMIPlay(_dmr.Renderer.IPAddress.ToString(), _dmr.CurrentItemSubtitle))
                                    {
                                        _dmr.CurrentState = PlayState.Playing;
                                        rendererPlaySucessed = true;
                                    }
                                    else
                                    {
                                        rendererPlaySucessed = _dmr.Renderer.Play(_dmr.CurrentPlayItem);
                                    }
                                }
                                else
                                {
                                    rendererPlaySucessed = _dmr.Renderer.Play(_dmr.CurrentPlayItem);
                                }

                                if (rendererPlaySucessed)
                                {
                                    // Title and duration come from the queue entry at the current
                                    // index, which is the same item that was just started.
                                    this.CurrentContentTitle = _dmr.QueueList[_dmr.CurrentPlayItemIndex].LibraryContainer.Title; 
                                    this.CurrentContentDurationTime = _dmr.QueueList[_dmr.CurrentPlayItemIndex].LibraryContainer.Duration; 

                                    // Detaching before attaching keeps exactly one subscription
                                    // however many times this path runs. Otherwise each play would
                                    // add another handler, and one slider move would seek several
                                    // times.
                                    _dmr.CurrentPosition.SeekPosition -= CurrentPosition_SeekPosition;
                                    _dmr.CurrentPosition.SeekPosition += CurrentPosition_SeekPosition;
                                    // After a successful start the state is set to Transitioning
                                    // rather than Playing.
                                    _dmr.CurrentState = PlayState.Transitioning;
                                }
                                else
                                {
                                    // A false result becomes an exception, so the single catch
                                    // below handles the reset.
                                    throw new StandardErrorException(StandardError.PlayNotSupported);
                                }

                                logger.LogMessage("Avery", "Action :OnPlayPause(music,video>End) ", _dmr.CurrentState.ToString());

                                this._dmr.DmrModel.PlayItemFontWeights();
                            }
                            catch (StandardErrorException ex)
                            {
                                if (ex.Error.Equals(StandardError.FormatNotSupported))
                                {
                                    ErrorFormatNotSupported();
                                }                                
                                DisableTrackPositionUpdates(false);
                                this.PlayPauseState = PlayPauseState.Play;
                                _dmr.CurrentState = PlayState.Stopped;
                                SetError(ex.Error);
                            }
                        }//if (_dmr.CurrentState == PlayState.Paused)
                        RemovePlay = string.Empty;
                    }//if (_dmr.CanPlay)
                }
            }
            catch (Exception ex)
            {
                // Last-resort handler for the whole toggle. Unexpected exceptions are logged with
                // their message only, and button state is not recomputed.
                Logger.Log(LogLevel.Error, "OnPlayPause : " + ex.Message);
            }
        }

        //下一個元素
        protected void OnNextContent()
        {
            try
            {
                // The guard is cleared here and set again only after MoveNextContent returns, or
                // in the catch. Clicks dispatched by DoEvents in between therefore find it false
                // and do nothing.
                if (OnNextContentStart)
                {
                    _dmr.DmrModel.DmrMouseLeftButtonDown = false;
                    // The outgoing item is stopped before the index moves, so the stop is sent for
                    // the item that is actually playing.
                    StopAction();
                    System.Windows.Forms.Application.DoEvents();
                    OnNextContentStart = false;

                    // Repeat=One: move the repeat icon with Next/Prev.
                    if ( (_dmr.RepeatState == RepeatPlayState.One) && (_dmr.CurrentPlayItemIndex < _dmr.QueueList.Count-1) )
                    {
                        bool isRepeat = false;
                        int currentIndex = _dmr.CurrentPlayItemIndex;
                        for (int i = _dmr.CurrentPlayItemIndex; i < _dmr.QueueList.Count-1; i++)
                        {
                            _dmr.CurrentPlayItemIndex += 1;
                            if ((_dmr.CurrentPlayItem.ItemStatus != "[ X ]") && (_dmr.CurrentPlayItem.ItemStatus != "[ ! ]"))
                            {
                                int DmrPlayItemIndex = _dmr.CurrentPlayItemIndex;
                                // The index is moved back briefly so CurrentPlayItem points at the
                                // old entry and its marker and bold weight can be cleared, then
                                // moved forward again to mark the new entry.
                                _dmr.CurrentPlayItemIndex = currentIndex;

                                _dmr.CurrentPlayItem.ItemStatus = string.Empty;
                                _dmr.CurrentPlayItem.PlayItemFontWeight = FontWeights.Normal;

                                _dmr.CurrentPlayItemIndex = DmrPlayItemIndex;

                                _dmr.CurrentPlayItem.ItemStatus = "[ R ]";
                                _dmr.CurrentPlayItem.PlayItemFontWeight = FontWeights.Bold;

                                this.CurrentContentTitle = _dmr.QueueList[_dmr.CurrentPlayItemIndex].LibraryContainer.Title;
                                if (_dmr.CurrentPlayItem.LibraryContainer.IsPhotoItem) { CurrentContentDurationTime = TimeSpan.FromSeconds(_playPhotoTimerSeconds).ToString("h\\:mm\\:ss\\.fff"); }
                                else { this.CurrentContentDurationTime = _dmr.QueueList[_dmr.CurrentPlayItemIndex].LibraryContainer.Duration; }

                                SetScrollViewerPosition();
                                isRepeat = true;

                                System.Windows.Forms.Application.DoEvents();
                                break;
                            }
                        }
                        // No clean entry was found after the current one. The index is restored
                        // and the marker stays where it was.
                        if (!isRepeat)
                        {
                            _dmr.CurrentPlayItemIndex = currentIndex;
                        }
                    }


                    MoveNextContent();
                    OnNextContentStart = true;
                }
            }
            catch 
            {
                // Resets the guard after any exception, so Next and Previous are not left
                // permanently ignored.
                OnNextContentStart = true;
            }
        }

        //上一個元素
        protected void OnPrevContent()
        {
            // Mirror of OnNextContent for the Previous button, sharing the same re-entrance guard.
            // Unlike Next, no DoEvents runs between stopping and the repeat handling.
            try
            {
                if (OnNextContentStart)
                {
                    _dmr.DmrModel.DmrMouseLeftButtonDown = false;
                    StopAction();
                    OnNextContentStart = false;

                    // Repeat=One: move the repeat icon with Next/Prev.
                    if (_dmr.RepeatState == RepeatPlayState.One)
                    {
                        int currentIndex = _dmr.CurrentPlayItemIndex;
                        bool isRepeat = false;
                        if (_dmr.CurrentPlayItemIndex > 0)
                        {
                            for (int i = _dmr.CurrentPlayItemIndex; i > 0; i--)
                            {
                                _dmr.CurrentPlayItemIndex -= 1;
                                if ((_dmr.CurrentPlayItem.ItemStatus != "[ X ]") && (_dmr.CurrentPlayItem.ItemStatus != "[ ! ]"))
                                {
                                    int DmrPlayItemIndex = _dmr.CurrentPlayItemIndex;
                                    _dmr.CurrentPlayItemIndex = currentIndex;

                                    _dmr.CurrentPlayItem.ItemStatus = string.Empty;
                                    _dmr.CurrentPlayItem.PlayItemFontWeight = FontWeights.Normal;

                                    _dmr.CurrentPlayItemIndex = DmrPlayItemIndex;

                                    _dmr.CurrentPlayItem.ItemStatus = "[ R ]";
                                    _dmr.CurrentPlayItem.PlayItemFontWeight = FontWeights.Bold;

                                    this.CurrentContentTitle = _dmr.QueueList[_dmr.CurrentPlayItemIndex].LibraryContainer.Title;
                                    if (_dmr.CurrentPlayItem.LibraryContainer.IsPhotoItem) { CurrentContentDurationTime = TimeSpan.FromSeconds(_playPhotoTimerSeconds).ToString("h\\:mm\\:ss\\.fff"); }
                                    else { this.CurrentContentDurationTime = _dmr.QueueList[_dmr.CurrentPlayItemIndex].LibraryContainer.Duration; }
                                    
                                    SetScrollViewerPosition();
                                    System.Windows.Forms.Application.DoEvents();

                                    isRepeat = true;
                                    break;
                                }
                            }
                            if (!isRepeat)
                            {
                                _dmr.CurrentPlayItemIndex = currentIndex;
                            }
                        }
                    }

                    MovePrevContent();
                    OnNextContentStart = true;
                }
            }
            catch
            {

                OnNextContentStart = true;
            }
        }

        //Mute()
        public void OnMute()
        {
            // Toggles mute based on the renderer's reported state. When the renderer returns null,
            // the bound MuteState decides. The bound flag is updated before the renderer call, so
            // the UI flips even when SetMute fails. A null Renderer is caught and logged, not
            // rethrown.
            try
            {
                if (_dmr != null)
                {
                    if (_dmr.Renderer.GetMute() ?? MuteState)
                    {
                        MuteState = false;
                        _dmr.Renderer.SetMute(false);
                    }
                    else
                    {
                        MuteState = true;
                        _dmr.Renderer.SetMute(true);
                    }
                }
            }
            catch (System.NullReferenceException)
            {
                logger.LogMessage("Avery", "Action :OnMute() ", "_dmr.Renderer Null Reference Exception");
            }
            catch (System.Exception ex)
            {
                logger.LogMessage("Avery", "Action :OnMute() ", ex.ToString());
            }
        }

        // play a new track
        public void MoveNextContent()
        {
            // Advances playback when the DMRItem allows moving next. The seek handler is detached
            // first, and TryPlayCurrentItem reattaches it after a successful start.
            if (_dmr.CanMoveNext)
            {
                logger.LogMessage("Avery", "Action :MoveNextContent(Start) ", _dmr.CurrentState.ToString());

                _dmr.CurrentPosition.SeekPosition -= CurrentPosition_SeekPosition;

                //photo slideShowTimer.Stop
                if ( (_dmr.CurrentPlayItem != null) && (_dmr.CurrentPlayItem.LibraryContainer.IsPhotoItem) && (_dmr.SlideshowHelper != null))
                {
                    _dmr.SlideshowHelper.Pause();
                }

                // Repeat modes wrap. From the last index the next index is 0, and RepeatPlay then
                // plays the first entry marked "[ R ]" from there onward. In Normal mode the last
                // item cannot advance, and the Next button is disabled instead.
                if (_dmr.RepeatState != RepeatPlayState.Normal)
                {
                    if (_dmr.CurrentPlayItemIndex < _dmr.QueueList.Count - 1)
                    {
                        _dmr.CurrentPlayItemIndex += 1;
                    }
                    else
                    {
                        _dmr.CurrentPlayItemIndex = 0;
                    }
                    RepeatPlay();
                }
                else
                {
                    if (_dmr.CurrentPlayItemIndex < _dmr.QueueList.Count - 1)
                    {
                        _dmr.CurrentPlayItemIndex += 1;
                        TryPlayCurrentItem();
                    }
                    else
                    {
                        NextButtonEnabled = false;
                    }
                }

                // When the item now current is a photo, a fresh slideshow is built, its duration
                // and position are copied into the item, the state is set to Playing and the timer
                // is started.
                if ( (_dmr.CurrentPlayItem !=null) && (_dmr.CurrentPlayItem.LibraryContainer.IsPhotoItem) )//block slideShow NUllReferenceException
                {
                    // new SlideShow
                    if (_dmr.SlideshowHelper == null)
                    {
                        _dmr.SlideshowHelper = new SlideshowHelper();
                        _dmr.SlideshowHelper.SlideShowTimeout = _playPhotoTimerSeconds;
                    }
                    else
                    {
                        _dmr.SlideshowHelper = new SlideshowHelper();
                        _dmr.SlideshowHelper.SlideShowTimeout = _playPhotoTimerSeconds;
                    }
                    _dmr.CurrentPlayItem.CurrentPosition.Duration = _dmr.SlideshowHelper.Duration;
                    _dmr.CurrentPlayItem.CurrentPosition.Position = _dmr.SlideshowHelper.Position;

                    //PlayStatus
                    _dmr.CurrentState = PlayState.Playing;

                    //slideShowTimer.Start
                    _dmr.SlideshowHelper.Start();                    
                }

                // A photo start failure flagged by TryPlayCurrentItem during this move is turned
                // into a stop, and the flag is cleared for the next move.
                if (_photerr)
                {
                    _photerr = false;
                    OnStop();
                }
                
                // CurrentTrack is announced after every move, whether or not the new item started.
                OnPropertyChanged("CurrentTrack");

                logger.LogMessage("Avery", "Action :MoveNextContent(End) ", _dmr.CurrentState.ToString());
            }
        }

        // play the previous track
        public void MovePrevContent()
        {
            // Steps playback back when the DMRItem allows it. In Normal mode nothing happens at
            // index 0. In repeat modes index 0 wraps to the last entry before PrevRepeatPlay
            // searches backward for the "[ R ]" marker.
            if (_dmr.CanMovePrevious)
            {
                logger.LogMessage("Avery", "Action :MovePrevContent(Start) ", _dmr.CurrentState.ToString());

                _dmr.CurrentPosition.SeekPosition -= CurrentPosition_SeekPosition;

                //photo
                if ((_dmr.CurrentPlayItem != null) && (_dmr.CurrentPlayItem.LibraryContainer.IsPhotoItem) && (_dmr.SlideshowHelper != null))
                {
                    _dmr.SlideshowHelper.Pause();
                }

                if (_dmr.RepeatState != RepeatPlayState.Normal)
                {
                    //repeat all
                    if (_dmr.CurrentPlayItemIndex > 0)
                    {
                        _dmr.CurrentPlayItemIndex -= 1;
                    }
                    else
                    {
                        _dmr.CurrentPlayItemIndex = _dmr.QueueList.Count - 1;
                    }

                    PrevRepeatPlay();
                }
                else
                {
                    if (_dmr.CurrentPlayItemIndex > 0)
                    {
                        _dmr.CurrentPlayItemIndex -= 1;
                        TryPlayCurrentItem();
                    }
                }

                //photo
                if ((_dmr.CurrentPlayItem != null) && (_dmr.CurrentPlayItem.LibraryContainer.IsPhotoItem))
                {
                    // new SlideShow
                    if (_dmr.SlideshowHelper == null)
                    {
                        _dmr.SlideshowHelper = new SlideshowHelper();
                        _dmr.SlideshowHelper.SlideShowTimeout = _playPhotoTimerSeconds;
                    }
                    else
                    {
                        _dmr.SlideshowHelper = new SlideshowHelper();
                        _dmr.SlideshowHelper.SlideShowTimeout = _playPhotoTimerSeconds;
                    }

                    _dmr.CurrentPlayItem.CurrentPosition.Duration = _dmr.SlideshowHelper.Duration;
                    _dmr.CurrentPlayItem.CurrentPosition.Position = _dmr.SlideshowHelper.Position;

                    _dmr.SlideshowHelper.Start();
                }

                if (_photerr)
                {
                    _photerr = false;
                    OnStop();
                }

                OnPropertyChanged("CurrentTrack");

                logger.LogMessage("Avery", "Action :MovePrevContent(End) ", _dmr.CurrentState.ToString());
            }
        }

        /// <summary>
        /// Subscribed to CurrentPosition.SeekPosition, which supplies a percentage of the duration.
        /// Position polling is suspended during the seek, and the finally block turns it back on
        /// even when the seek throws. While paused, the item's stored position is set from
        /// PositionView, converted with the same percentage rule.
        /// </summary>
        public void CurrentPosition_SeekPosition(double position)
        {
            logger.LogMessage("Avery", "Action :CurrentPosition_SeekPosition(Start) ", _dmr.CurrentState.ToString());
            _dmr.PauseTrackPositionUpdate = true;

            try
            {
                SeekToPosition(position);

                if (_dmr.CurrentState == PlayState.Paused)
                {
                    _dmr.CurrentPlayItem.CurrentPosition.Position = GetPositionFromDouble(PositionView);
                }
            }
            finally
            {
                _dmr.PauseTrackPositionUpdate = false;
            }
            logger.LogMessage("Avery", "Action :CurrentPosition_SeekPosition(End) ", _dmr.CurrentState.ToString());
        }

        /// <summary>
        /// Entry point for starting playback with photo support. A photo gets a fresh slideshow
        /// first. Repeat modes then go through RepeatPlay, and Normal mode through PlayAsync.
        /// </summary>
        public void PlayPhoto()
        {
            try
            {
                //photo slideShowTimer
                if ((_dmr.CurrentPlayItem != null) && (_dmr.CurrentPlayItem.LibraryContainer.IsPhotoItem))
                {
                    _dmr.SlideshowHelper = new SlideshowHelper();
                    _dmr.SlideshowHelper.SlideShowTimeout = _playPhotoTimerSeconds;
                    _dmr.CurrentPlayItem.CurrentPosition.Duration = _dmr.SlideshowHelper.Duration;
                    _dmr.CurrentPlayItem.CurrentPosition.Position = _dmr.SlideshowHelper.Position;
                }

                if (_dmr.RepeatState != RepeatPlayState.Normal)
                {
                    _dmr.CurrentPosition.SeekPosition -= CurrentPosition_SeekPosition;
                    RepeatPlay();
                }
                else
                {
                    PlayAsync();
                }

                //photo
                if ((_dmr.CurrentPlayItem != null) && (_dmr.CurrentPlayItem.LibraryContainer.IsPhotoItem))
                {
                    // The Pause state of the button is what TryPlayCurrentItem sets after a real
                    // start. Only then is the photo timer started and the state set to Playing. An
                    // "AddTo" start leaves the timer idle.
                    if (this.PlayPauseState == PlayPauseState.Pause)
                    {
                        //photo slideShowTimer.Start
                        _dmr.SlideshowHelper.Start();
                        _dmr.CurrentState = PlayState.Playing;
                    }
                }
            }
            catch
            {
                // Any failure here leaves the buttons recomputed from the queue size and current
                // index, with no error shown.
                PlayControlButtonEnabled(_dmr.QueueList.Count, _dmr.CurrentPlayItemIndex);
            }
        }

        /// <summary>
        /// Plays the current queue item in Normal mode. The seek handler is detached because
        /// TryPlayCurrentItem attaches it again on success. A StandardErrorException that escapes
        /// is reported, the state set to Stopped and the buttons recomputed.
        /// </summary>
        public void PlayAsync()
        {
            try
            {
                logger.LogMessage("Avery", "Action :PlayAsync(Start) ", _dmr.CurrentState.ToString());

                _dmr.CurrentPosition.SeekPosition -= CurrentPosition_SeekPosition;

                TryPlayCurrentItem();

                logger.LogMessage("Avery", "Action :PlayAsync(End) ", _dmr.CurrentState.ToString());
            }
            catch (StandardErrorException ex)
            {
                SetError(ex.Error);
                _dmr.CurrentState = PlayState.Stopped;
                PlayControlButtonEnabled(_dmr.QueueList.Count, _dmr.CurrentPlayItemIndex);
            }
        }

        /// <summary>
        /// Marker set to "RemovePlay" by Play() before it calls OnPlayPause, where it widens the
        /// subtitle lookup to non-video items. OnPlayPause clears it back to empty on its normal
        /// exit paths.
        /// </summary>
        public string RemovePlay { get; set; }
        /// <summary>
        /// Plays the current entry, skipping playlist-file entries by advancing the index and
        /// calling itself again, wrapping from the last entry to 0. The count check stops the
        /// recursion when every entry is a playlist file. Example: three entries, 0 and 1 are
        /// playlist files, current is 0. The index goes 0 to 1 to 2, and entry 2 is played.
        /// </summary>
        public void Play()
        {
            RemovePlay = "RemovePlay";

            if (_dmr.IsPlayListFile(_dmr.CurrentPlayItem) == false)
            {
                // The font weight for the chosen index is updated and DoEvents lets the list
                // repaint before the toggle starts playback.
                _dmr.DmrModel.PlayItemFontWeights(_dmr.CurrentPlayItemIndex);

                System.Windows.Forms.Application.DoEvents();
                OnPlayPause();
            }
            else
            {
                if ( _dmr.PlayListFileCount() != _dmr.QueueList.Count )
                {
                    if (_dmr.CurrentPlayItemIndex < _dmr.QueueList.Count - 1)
                    {
                        _dmr.CurrentPlayItemIndex += 1;
                        Play();

                        System.Windows.Forms.Application.DoEvents();
                    }
                    else
                    {
                        _dmr.CurrentPlayItemIndex = 0;
                        Play();

                        System.Windows.Forms.Application.DoEvents();
                    }
                }
            }
        }

        /// <summary>
        /// See _playModel: "AddTo" switches TryPlayCurrentItem into queue-only mode for one call.
        /// </summary>
        public string PlayModel
        {
            set { _playModel = value;}
            get { return _playModel; }
        }

        /// <summary>
        /// Two-pass search for the entry marked "[ R ]". The first pass runs from the current index
        /// to the end, and the second from 0. The first marked entry found is played. If neither
        /// pass finds one, playback stops and the repeat mode drops to Normal, which is also what
        /// any exception does. The loop counter only bounds the iterations, and the index itself
        /// stops advancing at the last entry.
        /// </summary>
        public void RepeatPlay()
        {
            try
            {
                bool playToEnd = false;

                System.Windows.Forms.Application.DoEvents();

                if ( _dmr.CurrentPlayItemIndex <= _dmr.QueueList.Count -1)
                {
                    for (int i = _dmr.CurrentPlayItemIndex; i < _dmr.QueueList.Count; i++)
                    {
                        // The status is checked before the index moves, so the entry at the
                        // starting index is a candidate too.
                        if (_dmr.CurrentPlayItem.ItemStatus == "[ R ]")
                        {
                            TryPlayCurrentItem();
                            playToEnd = true;
                            break;
                        }
                        else
                        {
                            playToEnd = false;

                            if (_dmr.CurrentPlayItemIndex < _dmr.QueueList.Count - 1)
                            {
                                _dmr.CurrentPlayItemIndex += 1;
                            }

                            System.Windows.Forms.Application.DoEvents();
                        }
                    }

                    if (!playToEnd)
                    {
                        _dmr.CurrentPlayItemIndex = 0;
                        for (int i = _dmr.CurrentPlayItemIndex; i < _dmr.QueueList.Count; i++)
                        {
                            if (_dmr.CurrentPlayItem.ItemStatus == "[ R ]")
                            {
                                TryPlayCurrentItem();
                                playToEnd = true;
                                break;
                            }
                            else
                            {
                                if (_dmr.CurrentPlayItemIndex < _dmr.QueueList.Count - 1) { _dmr.CurrentPlayItemIndex += 1; }
                                System.Windows.Forms.Application.DoEvents();

                            }
                        }
                        if (!playToEnd)
                        {
                            StopAsync();
                            _dmr.RepeatState = RepeatPlayState.Normal;
                        }
                    }
                }
                System.Windows.Forms.Application.DoEvents();
            }
            catch(Exception e)
            {
                StopAsync();
                _dmr.RepeatState = RepeatPlayState.Normal;
                Logger.Log(LogLevel.Error, "RepeatPlay : " + e.Message);
            }
        }

        /// <summary>
        /// Backward counterpart of RepeatPlay. The first pass walks from the current index down to
        /// 0, and the second from the last entry down. The nearest "[ R ]" entry is played. If no
        /// entry is marked, or if anything throws, playback stops and the repeat mode becomes
        /// Normal.
        /// </summary>
        public void PrevRepeatPlay()
        {
            try
            {
                bool playToEnd = false;
                if (_dmr.CurrentPlayItemIndex >= 0)
                {
                    for (int i = _dmr.CurrentPlayItemIndex; i >= 0; i--)
                    {
                        if (_dmr.CurrentPlayItem.ItemStatus == "[ R ]")
                        {
                            TryPlayCurrentItem();
                            playToEnd = true;
                            break;
                        }
                        else
                        {
                            playToEnd = false;
                            if (_dmr.CurrentPlayItemIndex > 0) { _dmr.CurrentPlayItemIndex -= 1; }

                            System.Windows.Forms.Application.DoEvents();
                        }
                    }

                    if (!(playToEnd))
                    {
                        _dmr.CurrentPlayItemIndex = _dmr.QueueList.Count - 1;
                        for (int i = _dmr.QueueList.Count - 1; i >= 0; i--)
                        {
                            if (_dmr.CurrentPlayItem.ItemStatus == "[ R ]")
                            {
                                TryPlayCurrentItem();
                                playToEnd = true;
                                break;
                            }
                            else
                            {
                                if (_dmr.CurrentPlayItemIndex > 0) { _dmr.CurrentPlayItemIndex -= 1; }

                                System.Windows.Forms.Application.DoEvents();

                            }
                        }
                        if (!playToEnd)
                        {
                            StopAsync();
                            _dmr.RepeatState = RepeatPlayState.Normal;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                StopAsync();
                _dmr.RepeatState = RepeatPlayState.Normal;
                Logger.Log(LogLevel.Error, "PrevRepeatPlay : " + e.Message);
            }
        }

        public void TryPlayCurrentItem()
        {
            try
            {
                // ListIndex is treated as 1-based here, compared with Count and with 1. Example
                // with five entries in Normal mode: ListIndex 5 disables Next and ListIndex 1
                // disables Previous. Repeat All keeps both enabled so the queue can wrap.
                if (_dmr.CurrentPlayItem.ListIndex == _dmr.QueueList.Count)
                {
                    if (_dmr.RepeatState == RepeatPlayState.All) { NextButtonEnabled = true; }
                    else { NextButtonEnabled = false; }
                }
                else { NextButtonEnabled = true; }
                
                if (_dmr.CurrentPlayItem.ListIndex == 1)
                {
                    if (_dmr.RepeatState == RepeatPlayState.All) { PrevButtonEnabled = true; }
                    else { PrevButtonEnabled = false; }
                }
                else { PrevButtonEnabled = true; }

                _dmr.IsNoFile = true;

                // Recorded before the server check because ServerFileError uses this name to
                // delete or disable the server's entries when the server cannot be reached.
                _dmr.DmrPlayItemServerName = _dmr.CurrentPlayItem.LibraryContainer.Server.Name;


                bool hasFileError = false;
                // "AddTo": only add to the play list, no server check
                if (PlayModel != "AddTo")
                { hasFileError = ServerFileError(); }


                // Playable path: refresh list weights and scroll, show the title, and show the
                // duration. A photo's duration is its slideshow timeout formatted with
                // h:mm:ss.fff, so 10 seconds shows as 0:00:10.000.
                if (hasFileError == false)
                {
                    _dmr.DmrModel.PlayItemFontWeights();
                    SetScrollViewerPosition();                    

                    System.Windows.Forms.Application.DoEvents();

                    this.CurrentContentTitle = _dmr.QueueList[_dmr.CurrentPlayItemIndex].LibraryContainer.Title;
                    if (_dmr.CurrentPlayItem.LibraryContainer.IsPhotoItem) { CurrentContentDurationTime = TimeSpan.FromSeconds(_playPhotoTimerSeconds).ToString("h\\:mm\\:ss\\.fff"); }
                    else { this.CurrentContentDurationTime = _dmr.QueueList[_dmr.CurrentPlayItemIndex].LibraryContainer.Duration;}
                    System.Windows.Forms.Application.DoEvents(); 

                    // The slider returns to 0 before the new item starts, so the previous item's
                    // position is not shown.
                    PositionView = 0;


                    if (_dmr.CurrentPlayItem.LibraryContainer.IsVideoItem)// photoVideoformat
                    {
                        string subtitlesLocation = string.Empty;

                        Stopwatch stopWatch = new Stopwatch();
                        stopWatch.Start();

                        bool hasSub = false;

                        // Subtitle handling runs only while VideoSubtitlesStart is already on. If
                        // subtitles are enabled for the renderer, the lookup runs and both flags
                        // stay on. If not, VideoSubtitlesStart is turned off unless
                        // VideoSubtitlesEnabled is set, which disables the lookup for later items.
                        // "AddTo" calls leave both flags unchanged.
                        if (_dmr.VideoSubtitlesStart)
                        {
                            // EvraVel/DLNA subtitle
                            if (Subtitles.Instance.DmrEvravelEnabled(_dmr.Renderer.IPAddress.ToString()))
                            {
                                hasSub = Subtitles.Instance.HasSMI(_dmr.CurrentPlayItem.LibraryContainer.Server.IPAddress.ToString(),
                                                        _dmr.CurrentPlayItem.LibraryContainer.Title, out subtitlesLocation);

                                if (PlayModel != "AddTo")
                                {
                                    _dmr.VideoSubtitlesStart = true;
                                    _dmr.VideoSubtitlesEnabled = true;
                                }
                                
                            }
                            else if (PlayModel != "AddTo")
                            {
                                if (!_dmr.VideoSubtitlesEnabled)
                                {
                                    _dmr.VideoSubtitlesStart = false;
                                }                                
                            }
                        }
                        System.Windows.Forms.Application.DoEvents();

                        stopWatch.Stop();

                        // Logs whether a subtitle was found, where it is, and how long the lookup
                        // took in milliseconds.
                        logger.LogMessage("", "Subtitles: UDP play from SMI " + hasSub + " " + subtitlesLocation + " took " + stopWatch.ElapsedMilliseconds);

                        // With a subtitle, a normal play tries SMIPlay first and falls back to
                        // renderer Play. A failed fallback throws PlayNotSupported. An "AddTo"
                        // call marks the state Playing without contacting the renderer and then
                        // calls OnPause. OnPause asks the renderer to pause, and a failure there
                        // reports the error and stops.
                        if (hasSub)
                        {
                            _dmr.Renderer.CurrentItem = _dmr.CurrentPlayItem;
                            _dmr.CurrentItemSubtitle = subtitlesLocation;
                            if (PlayModel != "AddTo") 
                            {
                                MuteEnabled = true;
                                if (Subtitles.Instance.SMIPlay(_dmr.Renderer.IPAddress.ToString(), subtitlesLocation))
                                {
                                    _dmr.CurrentState = PlayState.Playing;
                                }
                                else
                                {
                                    if (!_dmr.Renderer.Play(_dmr.CurrentPlayItem))
                                    {
                                        throw new StandardErrorException(StandardError.PlayNotSupported);
                                    }
                                    System.Windows.Forms.Application.DoEvents();
                                }
                            }
                            else
                            {
                                _dmr.CurrentState = PlayState.Playing;
                            }

                            if (PlayModel == "AddTo")
                            { OnPause(); }
                        }
                        else
                        {
                            // No subtitle: the stored location is cleared and, outside "AddTo",
                            // the renderer plays the item directly. A false result throws
                            // PlayNotSupported into the catch below.
                            _dmr.CurrentItemSubtitle = null;
                            logger.LogMessage("", "Subtitles: DLNA play for " + _dmr.CurrentPlayItem.LibraryContainer.Title);
                            if (PlayModel != "AddTo")
                            {
                                Stopwatch stopWatchX = new Stopwatch();
                                stopWatchX.Start();

                                MuteEnabled = true;

                                if (!_dmr.Renderer.Play(_dmr.CurrentPlayItem))
                                {
                                    throw new StandardErrorException(StandardError.PlayNotSupported);
                                }

                                stopWatchX.Stop();
                                System.Windows.Forms.Application.DoEvents();
                            }
                        }

                    }
                    //music, photo
                    else
                    {
                        // Music and photos take no subtitle path. The stored location is cleared,
                        // and outside "AddTo" the renderer is asked to play.
                        _dmr.CurrentItemSubtitle = null;

                        if (PlayModel != "AddTo")
                        {
                            Stopwatch stopWatchX = new Stopwatch();
                            stopWatchX.Start();

                            MuteEnabled = true;

                            if (!_dmr.Renderer.Play(_dmr.CurrentPlayItem))
                            {
                                throw new StandardErrorException(StandardError.PlayNotSupported);
                            }

                            System.Windows.Forms.Application.DoEvents();

                            stopWatchX.Stop();
                        }
                    }

                    // After a real start the button offers Pause. After "AddTo" it offers Play,
                    // since nothing was started. PlayModel is cleared so the next call is a normal
                    // play. Callers detach the seek handler before calling, so this attach leaves
                    // exactly one subscription.
                    if (PlayModel != "AddTo")
                    {
                        PlayPauseState = PlayPauseState.Pause;
                    }
                    else
                    {
                        PlayPauseState = PlayPauseState.Play;
                    }
                    PlayModel = string.Empty;
                    _dmr.CurrentPosition.SeekPosition += CurrentPosition_SeekPosition;
                }
                else // error file
                {
                    // Unplayable item: marked Stopped, then skipped. In Normal mode it moves on
                    // only when it is not the last entry (ListIndex below Count). Repeat modes
                    // always move, since MoveNextContent wraps. A run of bad entries is walked
                    // through by this recursion, one call per entry.
                    PlayModel = string.Empty;
                    _dmr.CurrentState = PlayState.Stopped;

                    if (_dmr.RepeatState == RepeatPlayState.Normal)
                    {
                        if (_dmr.CurrentPlayItem.ListIndex < _dmr.QueueList.Count)
                        {
                            System.Windows.Forms.Application.DoEvents();
                            MoveNextContent();
                        }
                    }
                    else
                    {
                        System.Windows.Forms.Application.DoEvents();
                        MoveNextContent();
                    }
                }
                System.Windows.Forms.Application.DoEvents();
            }
            catch (StandardErrorException ex)
            {
                // Start failure: stop, report the code, and recompute the buttons. The specific
                // error is logged. A failed photo sets _photerr so the MoveNextContent or
                // MovePrevContent that led here stops once it returns.
                PlayModel = string.Empty;

                _dmr.CurrentState = PlayState.Stopped;
                StopAction();
                SetError(ex.Error);
                PlayControlButtonEnabled(_dmr.QueueList.Count, _dmr.CurrentPlayItemIndex);

                if (ex.Error.Equals(StandardError.PlayNotSupported))
                {
                    ErrorNoMediaAvailable();
                }
                if (ex.Error.Equals(StandardError.FormatNotSupported))
                {
                    ErrorFormatNotSupported();
                }
                if (_dmr.CurrentPlayItem.LibraryContainer.IsPhotoItem)
                {
                    _photerr = true;
                }
            }
        }

        /// <summary>
        /// Logs the renderer model and the item's media type for a PlayNotSupported failure.
        /// </summary>
        private void ErrorNoMediaAvailable()
        {
            Logger.Log(LogLevel.Error, "StandardError.Play,  " + string.Format("DMR : {0}, PlayListItemType : {1}", _dmr.Renderer.ModelName, _dmr.CurrentPlayItem.LibraryContainer.Type.ToString()));
        }

        /// <summary>
        /// Logs the unsupported format and marks entries as bad. If either the renderer's ModelName
        /// or Name makes GetDevicType return true, only the current entry is marked. The whole
        /// queue is marked, the buttons disabled and a message shown only when both names match one
        /// of the two patterns. The message appears only in the PlayList or Active views.
        /// </summary>
        private void ErrorFormatNotSupported()
        {
            Logger.Log(LogLevel.Error, "StandardError.FormatNotSupported,  " + string.Format("DMR : {0}, PlayListItemType : {1}", _dmr.Renderer.ModelName, _dmr.CurrentPlayItem.LibraryContainer.Type.ToString()));

            // bad file: mark only the current item
            if (GetDevicType(_dmr.Renderer.ModelName) || GetDevicType(_dmr.Renderer.Name))
            {
                _dmr.PlayListFileError(_dmr, _dmr.CurrentPlayItem, _dmr.CurrentPlayItem.ListIndex - 1);
                _dmr.CurrentPlayItem.ItemErrorType = PlayListItem.ErrorType.FormatNotSupported;
            }
            else
            {
                for (int i = 0; i < _dmr.QueueList.Count; i++)
                {
                    _dmr.PlayListFileError(_dmr, _dmr.QueueList[i], _dmr.QueueList[i].ListIndex - 1);
                    _dmr.QueueList[i].ItemErrorType = PlayListItem.ErrorType.FormatNotSupported;
                }
                PlayControlButtonEnabled(0, 0);
                if ((_dmr.DmrViewState == Evravel.ViewUtils.DmrViewState.PlayList) ||
                    (_dmr.DmrViewState == Evravel.ViewUtils.DmrViewState.Active))
                {
                    MessageBox.Show(Resources.resource_str_NotMedia, Resources.resource_str_EvraVelTitle, MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }
        }

        /// <summary>
        /// Lowercases the name and searches it for two fixed substrings. It returns false on either
        /// match and true otherwise, so matching is case-insensitive and the substring can appear
        /// anywhere in the name. A null name throws on ToLower.
        /// </summary>
        public bool GetDevicType(string dName)
        {
            System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(dName.ToLower(), @"sonos");

            if (m.Success)
            {
                return false;
            }

            m = System.Text.RegularExpressions.Regex.Match(dName.ToLower(), @"dsm-210");
            if (m.Success)
            {
                return false;
            }            
            
            return true;
        }

        //ServerFileError
        private bool ServerFileError()
        {
            // Returns true when the current entry must not be played. Playlist-file entries return
            // true at once, with no stop and no message. A valid server is then asked whether the
            // file exists. An invalid server is treated as unreachable. Any exception returns
            // false, so the caller goes on to play.
            try
            {
                if (_dmr.IsPlayListFile(_dmr.CurrentPlayItem))
                {
                    return true;
                }


                if (_dmr.CurrentPlayItem.LibraryContainer.Server.IsValid())
                {
                    bool fileExists = false;

                    System.Windows.Forms.Application.DoEvents();

                    Stopwatch stopWatch = new Stopwatch();
                    stopWatch.Start();

                    LibraryAggregation _libraryAggregation = new LibraryAggregation();
                    fileExists = _libraryAggregation.ThreadProc2(_dmr.CurrentPlayItem);

                    stopWatch.Stop();

                    System.Windows.Forms.Application.DoEvents();

                    // Missing file: stop, show a message in the playlist view, mark the entry
                    // FileMissing, and drop Repeat One to Normal so the repeat search does not
                    // keep returning to a missing entry.
                    if (!fileExists)
                    {
                        OnStop();

                        // DMS share file error.
                        if (!_dmr.IsPlayListFile(_dmr.CurrentPlayItem))
                        {
                            if (_dmr.CurrentDmrViewType == DmrViewType.PlayList)
                            {
                                MessageBox.Show(Resources.resource_str_DMSErrMsg, Resources.resource_str_EvraVelTitle, MessageBoxButton.OK, MessageBoxImage.Information);
                            }

                            _dmr.PlayListFileError(_dmr, _dmr.CurrentPlayItem, _dmr.CurrentPlayItem.ListIndex - 1);
                            _dmr.CurrentPlayItem.ItemErrorType = PlayListItem.ErrorType.FileMissing;


                            if (_dmr.RepeatState == RepeatPlayState.One)
                            {
                                _dmr.RepeatState = RepeatPlayState.Normal;
                                RepeatVisibleState();
                            }
                        }
                        return true;
                    }
                    return false;
                }

                // Unreachable server: stop first. In the playlist view the user is told and asked
                // whether to remove the server's entries. Yes deletes them and No disables them.
                // Other views disable them without asking. Repeat One is also reset.
                OnStop();

                System.Windows.Forms.Application.DoEvents();

                // DMS can't be accessed.
                if (!_dmr.IsPlayListFile(_dmr.CurrentPlayItem))
                {
                    if (_dmr.CurrentDmrViewType == DmrViewType.PlayList)
                    {
                        MessageBox.Show(Resources.resource_str_DMSErrMsg, Resources.resource_str_EvraVelTitle, MessageBoxButton.OK, MessageBoxImage.Information);
                        MessageBoxResult msgResult = MessageBox.Show(Resources.resource_str_DMSErrRemove, Resources.resource_str_EvraVelTitle, MessageBoxButton.YesNo, MessageBoxImage.Question);
                        if (msgResult == MessageBoxResult.Yes)
                        {
                            _dmr.ServerFileDelete(_dmr.DmrPlayItemServerName);
                        }
                        else
                        {
                            _dmr.ServerFileDisable(_dmr.DmrPlayItemServerName);
                        }
                    }
                    else
                    {
                        _dmr.ServerFileDisable(_dmr.DmrPlayItemServerName);
                    }


                    if (_dmr.RepeatState == RepeatPlayState.One)
                    {
                        _dmr.RepeatState = RepeatPlayState.Normal;
                        RepeatVisibleState();
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Stop used by the repeat searches when no marked entry remains. It detaches the seek
        /// handler, stops with error reporting, and makes sure a slideshow helper exists. For a
        /// photo it restores the timeout and the duration text. CurrentPlayItem must not be null
        /// here, because its LibraryContainer is read without a check.
        /// </summary>
        public void StopAsync()
        {
            logger.LogMessage("Avery", "Action :StopAsync(Start) ", _dmr.CurrentState.ToString());

            _dmr.CurrentPosition.SeekPosition -= CurrentPosition_SeekPosition;
            StopAction(true);

            if (_dmr.SlideshowHelper == null)
            {
                _dmr.SlideshowHelper = new SlideshowHelper();                
            }

            if (_dmr.CurrentPlayItem.LibraryContainer.IsPhotoItem)
            {
                _dmr.SlideshowHelper.SlideShowTimeout = _playPhotoTimerSeconds;

                CurrentContentDurationTime = TimeSpan.FromSeconds(_playPhotoTimerSeconds).ToString("h\\:mm\\:ss\\.fff");

                this.PlayPhotoTimerSeconds = _playPhotoTimerSeconds;
            }

            logger.LogMessage("Avery", "Action :StopAsync(End) ", _dmr.CurrentState.ToString());
        }

        /// <summary>
        /// Same stop as StopAsync but tolerant of an empty current item. It returns after the stop
        /// when there is none, and pumps the message loop at the end so the UI shows the stopped
        /// state.
        /// </summary>
        public void StopAction()
        {            
            StopAction(true);

            if (_dmr.SlideshowHelper == null)
            {
                _dmr.SlideshowHelper = new SlideshowHelper();
            }

            if (_dmr.CurrentPlayItem == null)
            {
                return;
            }

            if (_dmr.CurrentPlayItem.LibraryContainer.IsPhotoItem)
            {
                _dmr.SlideshowHelper.SlideShowTimeout = _playPhotoTimerSeconds;
            
                CurrentContentDurationTime = TimeSpan.FromSeconds(_playPhotoTimerSeconds).ToString("h\\:mm\\:ss\\.fff");

                this.PlayPhotoTimerSeconds = _playPhotoTimerSeconds;
            }

            System.Windows.Forms.Application.DoEvents();
        }

        /// <summary>
        /// Acts only in Playing, Paused or Transitioning. Stopped or unknown states are left alone.
        /// The state always ends Stopped, even if the renderer refuses. The error is shown only
        /// when displayMessage is true. A photo's slideshow is rebuilt so its next start counts
        /// from the beginning.
        /// </summary>
        public void StopAction(bool displayMessage)
        {
            logger.LogMessage("Avery", "Action :StopAction(Start) ", _dmr.CurrentState.ToString());

            if (_dmr.CurrentPlayItem == null)
                return;

            if ((_dmr.CurrentState == PlayState.Playing) ||
                (_dmr.CurrentState == PlayState.Paused) ||
                (_dmr.CurrentState == PlayState.Transitioning))
            {
                _dmr.CurrentPosition.SeekPosition -= CurrentPosition_SeekPosition;

                if (_dmr.Renderer.Stop(_dmr.CurrentPlayItem))
                {
                    // Resetting Position goes through its setter, which writes zero into the
                    // DMRItem's CurrentPosition and recomputes PositionView.
                    PositionView = 0;
                    _dmr.CurrentState = PlayState.Stopped;
                    Position = new TimeSpan(0);
                }
                else
                {
                    if (displayMessage)
                    {
                        SetError(StandardError.Stop);
                    }

                    // keep Stop & error icon consistent
                    _dmr.CurrentState = PlayState.Stopped;
                    logger.LogMessage("Avery", "Action :StopActionError!!! ", _dmr.CurrentState.ToString());
                }

                //Photo
                if ((_dmr.CurrentPlayItem != null) && (_dmr.CurrentPlayItem.LibraryContainer.IsPhotoItem))
                {
                    _dmr.SlideshowHelper = new SlideshowHelper();
                    _dmr.CurrentPlayItem.CurrentPosition.Duration = _dmr.SlideshowHelper.Duration;
                    _dmr.CurrentPlayItem.CurrentPosition.Position = _dmr.SlideshowHelper.Position;
                }     
            }

            logger.LogMessage("Avery", "Action :StopAction(End) ", _dmr.CurrentState.ToString());
        }

        /// <summary>
        /// Lets outside code raise a change notification for any property name of this view model.
        /// </summary>
        public void Update(string property)
        {
            OnPropertyChanged(property);
        }

        #region test

        /// <summary>
        /// For a photo, a seek restarts from a fresh slideshow, and the requested position is
        /// ignored. Otherwise the percentage is converted to a TimeSpan and sent to the renderer. A
        /// failed seek is reported only when the target is above 0, so a failed seek to the start
        /// stays silent.
        /// </summary>
        public void SeekToPosition(double position)
        {
            if ((_dmr.CurrentPlayItem != null) && (_dmr.CurrentPlayItem.LibraryContainer.IsPhotoItem))
            {
                _dmr.SlideshowHelper = new SlideshowHelper();

                _dmr.CurrentPlayItem.CurrentPosition.Duration = _dmr.SlideshowHelper.Duration;
                _dmr.CurrentPlayItem.CurrentPosition.Position = _dmr.SlideshowHelper.Position;
            }
            else
            {
                TimeSpan trackPosition = GetPositionFromDouble(position);
                if (!_dmr.Renderer.Seek(_dmr.CurrentPlayItem, trackPosition))
                {
                    if (position > 0)
                    {
                        SetError(StandardError.Seek);
                    }
                }
            }            
        }

        private TimeSpan GetPositionFromDouble(double position)
        {
            // The percentage is scaled by the current item's duration. Example: a 200-second item
            // gives 2 seconds per percent, so a position of 25 becomes 50 seconds. A zero duration
            // always yields zero.
            double onepercentPosition = _dmr.CurrentPlayItem.CurrentPosition.Duration.TotalSeconds / 100;
            TimeSpan positionTimeSpan = TimeSpan.FromSeconds(onepercentPosition * position);
            return positionTimeSpan;
        }

        //ui call this when track has finish(not con-trolled by user)
        private void MoveToNextTrack()
        {
            // Acts only when less than 2 seconds remain. A queue holding a single photo is left
            // alone. Otherwise, when moving next is allowed, the last or only entry stops, and any
            // other entry goes through OnNextContent, including its Repeat One marker handling.
            TimeSpan remainingPosition = _dmr.CurrentPlayItem.CurrentPosition.Duration.Subtract(_dmr.CurrentPlayItem.CurrentPosition.Position);

            // if remaining time is near the end of the track time
            if (remainingPosition < new TimeSpan(0, 0, 2))
            {
                if ((_dmr.QueueList.Count == 1) && (_dmr.QueueList[0] == _dmr.CurrentPlayItem) &&
                        (_dmr.CurrentPlayItem.LibraryContainer.IsPhotoItem))
                {
                    return;
                }
                if (_dmr.CanMoveNext)
                {
                    if ((_dmr.QueueList.Count == 1) || (_dmr.CurrentPlayItemIndex == (_dmr.QueueList.Count - 1)))
                    {
                        StopAction();
                    }
                    else
                    {
                        OnNextContent();
                    }
                }
            }
        }
        #endregion



        #region IPositionViewModel Members
        // set the volume on the dmr, and set mute if volume is 0, unmute if it is not 0
        public bool SetVolume(double volume)
        {
            // Volume changes apply only while Playing or Paused. A photo reports success without
            // contacting the renderer. After the renderer accepts a level, 0 mutes and any other
            // value unmutes. Example: setting 0 sends SetVolume(0) and then SetMute(true).
            if ((_dmr.CurrentState != PlayState.Playing) &&
                (_dmr.CurrentState != PlayState.Paused))
            {
                return false;
            }
            if ((_dmr.CurrentPlayItem != null) && (_dmr.CurrentPlayItem.LibraryContainer.IsPhotoItem))
            {
                return true;
            }


            if (_dmr.Renderer.SetVolume(volume))
            {
                if (volume == 0)
                {
                    SetMute(true);
                }
                else
                {
                    SetMute(false);
                }
                return true;
            }

            SetError(StandardError.SetVolume);
            return false;
        }

        public double GetVolume()
        {
            // Returns half of _maxVolume (50) when not playing or paused, when a photo is current,
            // or once the renderer has answered -1. That -1 answer also stops all later renderer
            // queries.
            if (_canDoVolume)
            {
                if ((_dmr.CurrentState != PlayState.Playing) &&
                    (_dmr.CurrentState != PlayState.Paused))
                {
                    return (_maxVolume / 2);
                }

                if ((_dmr.CurrentPlayItem != null) && (_dmr.CurrentPlayItem.LibraryContainer.IsPhotoItem))
                {
                    return (_maxVolume / 2);
                }

                double volume = _dmr.Renderer.GetVolume();
                if (volume == -1)
                {
                    _canDoVolume = false;
                }
                else
                {
                    return volume;
                }
            }
            return (_maxVolume / 2);
        }

        /// <summary>
        /// Forwards the flag to the renderer and reports StandardError.SetMute when it is refused.
        /// </summary>
        public bool SetMute(bool fMute)
        {
            if(_dmr.Renderer.SetMute(fMute))
            {
                return true;
            }

            SetError(StandardError.SetMute);
            return false;
        }

        public bool GetMute()
        {
            // A null answer means the renderer cannot report mute. The latch is cleared, false is
            // returned from then on, and CanMute hides the mute control.
            if (_canDoMute)
            {
                bool? mute = _dmr.Renderer.GetMute();
                if (mute != null)
                {
                    return (bool)mute;
                }

                _canDoMute = false;
            }
            return false;
        }

        public Visibility CanMute
        {
            // Collapses the mute control once GetMute has found that the renderer cannot report
            // mute.
            get
            {
                if (!_canDoMute)
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
        }
        #endregion

        public void PlayControlButtonEnabled(int itemCount, int selectedIndexItem)//control button enable
        {
            try
            {
                // When every queue entry has an entry in PlayListFileStatus (equal counts),
                // nothing is playable. All controls are disabled, the time text goes grey and
                // repeat drops to Normal. Otherwise, 0 entries disables everything, 1 entry
                // disables only Previous and Next, the first of several disables Previous, the
                // last disables Next, and any middle entry enables all. The last-entry case leaves
                // the time text brush unchanged.
                if (_dmr.PlayListFileStatus.Count != _dmr.QueueList.Count)
                {
                    //PlayListItem Count is (0)
                    if (itemCount == 0)
                    {
                        this.StopButtonEnabled = false;
                        this.PrevButtonEnabled = false;
                        this.PlayButtonEnabled = false;
                        this.NextButtonEnabled = false;
                        this.MuteButtonEnabled = false;
                        this.PositionSliderEnabled = false;
                        this.SoundSliderEnabled = false;
                        TextTimeForeground = TextTimeBrush(false);
                    }
                    //PlayListItem Count is (1)
                    else if (itemCount == 1)
                    {
                        this.StopButtonEnabled = true;
                        this.PrevButtonEnabled = false;
                        this.PlayButtonEnabled = true;
                        this.NextButtonEnabled = false;
                        this.MuteButtonEnabled = true;
                        this.PositionSliderEnabled = true;
                        this.SoundSliderEnabled = true;
                        TextTimeForeground = TextTimeBrush(true);
                    }
                    //PlayListItem is more
                    else
                    {
                        //PlayListItem is (0)
                        if (selectedIndexItem == 0)
                        {
                            this.StopButtonEnabled = true;
                            this.PrevButtonEnabled = false;
                            this.PlayButtonEnabled = true;
                            this.NextButtonEnabled = true;
                            this.MuteButtonEnabled = true;
                            this.PositionSliderEnabled = true;
                            this.SoundSliderEnabled = true;
                            TextTimeForeground = TextTimeBrush(true);
                        }
                        else if (itemCount == selectedIndexItem + 1)
                        {
                            this.StopButtonEnabled = true;
                            this.PrevButtonEnabled = true;
                            this.PlayButtonEnabled = true;
                            this.NextButtonEnabled = false;
                            this.MuteButtonEnabled = true;
                            this.PositionSliderEnabled = true;
                            this.SoundSliderEnabled = true;
                        }
                        else
                        {
                            this.StopButtonEnabled = true;
                            this.PrevButtonEnabled = true;
                            this.PlayButtonEnabled = true;
                            this.NextButtonEnabled = true;
                            this.MuteButtonEnabled = true;
                            this.PositionSliderEnabled = true;
                            this.SoundSliderEnabled = true;
                            TextTimeForeground = TextTimeBrush(true);
                        }
                    }                    
                }
                //All file error
                else
                {               

                    this.StopButtonEnabled = false;
                    this.PrevButtonEnabled = false;
                    this.PlayButtonEnabled = false;
                    this.NextButtonEnabled = false;
                    this.MuteButtonEnabled = false;
                    this.PositionSliderEnabled = false;
                    this.SoundSliderEnabled = false;
                    TextTimeForeground = TextTimeBrush(false);
                    _dmr.RepeatState = RepeatPlayState.Normal;
                    RepeatVisibleState();

                    
                }

                // Repeat All always allows wrapping, so it overrides the first and last entry
                // cases and re-enables both Previous and Next.
                if (_dmr.RepeatState == RepeatPlayState.All)
                {
                    NextButtonEnabled = true;
                    PrevButtonEnabled = true;
                }

                System.Windows.Forms.Application.DoEvents();
            }
            catch
            {
            }
        }

        // TextTimeForeground SolidColorBrush
        public Brush TextTimeForeground
        {
            // The time text brush. Each assignment notifies bindings, even when the same brush is
            // assigned again.
            get { return _textTimeBrush; }
            set
            {
                _textTimeBrush = value;

                OnPropertyChanged("TextTimeForeground");
            }
        }

        // TextTimeForegroundBrush
        private Brush TextTimeBrush(bool itemEnabled)
        {
            // Picks the time text brush. An empty queue, a disabled state, or a content type
            // outside Movie, Music and Photo (such as Explorer) gives the grey value. Otherwise
            // each of those three types has its own fixed colour. A new brush is created on each
            // call.
            Color colorx;
            colorx = new Color();

            if (_dmr.QueueList.Count != 0)      ////has item in playlist
            {
                if ((CurrentContentType == ContentType.Movie) & itemEnabled)
                {
                    colorx = (Color)ColorConverter.ConvertFromString("#FF7AC524");
                    return new SolidColorBrush(colorx);
                }
                else if ((CurrentContentType == ContentType.Music) & itemEnabled)
                {
                    colorx = (Color)ColorConverter.ConvertFromString("#FFEE7F80");
                    return new SolidColorBrush(colorx);
                }
                else if ((CurrentContentType == ContentType.Photo) & itemEnabled)
                {
                    colorx = (Color)ColorConverter.ConvertFromString("#FFFA9E02");
                    return new SolidColorBrush(colorx);
                }
                else
                {
                    colorx = (Color)ColorConverter.ConvertFromString("#FF999999");
                    return new SolidColorBrush(colorx);
                }
            }
            else        //No item in playlist
            {
                colorx = (Color)ColorConverter.ConvertFromString("#FF999999");
                return new SolidColorBrush(colorx);
            }
        }

        private int GetTimerUpdateTime()
        {
            // Photos get the shorter interval so the slideshow position can update more often than
            // a renderer track position.
            if ((_dmr.CurrentPlayItem != null) && (_dmr.CurrentPlayItem.LibraryContainer.IsPhotoItem))
            {
                return PICTURE_POSITION_TIMEOUT;
            }
            else
            {
                return POSITION_TIMEOUT;
            }
        }

        public ICommand PrevContent
        {
            get
            {
                // Each command is created on first read and cached, so every binding receives the
                // same ICommand instance.
                if (_prevContent == null)
                {
                    _prevContent = new DelegateCommand(OnPrevContent);
                }
                return _prevContent;
            }
        }

        public ICommand NextContent
        {
            get
            {
                if (_nextContent == null)
                {
                    _nextContent = new DelegateCommand(OnNextContent);
                }
                return _nextContent;
            }
        }

        public ICommand PlayPause
        {
            get
            {
                if (_playPause == null)
                {
                    _playPause = new DelegateCommand(OnPlayPause);
                }
                return _playPause;
            }
        }

        public ICommand Stop
        {
            get
            {
                if (_stop == null)
                {
                    _stop = new DelegateCommand(OnStop);
                }
                return _stop;
            }
        }

        public ICommand Mute
        {
            get
            {
                if (_mute == null)
                {
                    _mute = new DelegateCommand(OnMute);
                }
                return _mute;
            }
        }       

        public ContentType CurrentContentType 
        {
            get { return _currentContentType; }
            set
            {
                // Exactly one of the four panel visibilities becomes Visible when the type is
                // Movie, Photo, Music or Explorer, and any other value collapses all four. The
                // time brush is then recomputed as enabled, all five properties are notified, and
                // the repeat icons are refreshed for the new type.
                _currentContentType = value;

                // Visibility
                if (_currentContentType == ContentType.Movie)
                {
                    _movieVisible = Visibility.Visible;
                }
                else
                {
                    _movieVisible = Visibility.Collapsed;
                }
                if (_currentContentType == ContentType.Photo)
                {
                    _photoVisible = Visibility.Visible;
                }
                else
                {
                    _photoVisible = Visibility.Collapsed;
                }
                if (_currentContentType == ContentType.Music)
                {
                    _musicVisible = Visibility.Visible;
                }
                else
                {
                    _musicVisible = Visibility.Collapsed;
                }

                if (_currentContentType == ContentType.Explorer)
                {
                    _explorerVisible = Visibility.Visible;
                }
                else
                {
                    _explorerVisible = Visibility.Collapsed;
                }

                TextTimeForeground = TextTimeBrush(true);

                OnPropertyChanged("CurrentContentType");
                OnPropertyChanged("MovieVisible");
                OnPropertyChanged("PhotoVisible");
                OnPropertyChanged("MusicVisible");
                OnPropertyChanged("ExplorerVisible");

                RepeatVisibleState();
            }
        }

        public Visibility MovieVisible
        {
            get { return _movieVisible; }
        }

        public Visibility PhotoVisible
        {
            get { return _photoVisible; }
        }


        public System.Windows.Visibility MusicVisible
        {
            get { return _musicVisible; }
        }

        public System.Windows.Visibility ExplorerVisible
        {
            get { return _explorerVisible; }
        }       

        public string CurrentContentTitle 
        { 
            get { return _currentContentTitle; }
            set
            {
                 _currentContentTitle = value;

                OnPropertyChanged("CurrentContentTitle");
            }
        }

        public string CurrentContentDurationTime
        {
            get { return _currentContentDurationTime; }
            set
            {
                // Stores the text, then parses it into _durationTime. Null or empty text is not
                // parsed. Text that fails to parse keeps the previous TimeSpan. Example: "0:03:25"
                // parses to 3 minutes 25 seconds, and a photo's "0:00:10.000" to 10 seconds.
                _currentContentDurationTime = value;

                try
                {
                    if ((_currentContentDurationTime != null) && (_currentContentDurationTime != string.Empty))
                    {
                        _durationTime = TimeSpan.Parse(_currentContentDurationTime);
                    }
                }
                catch (System.FormatException)
                {
                    // video bad delete happen this error
                }

                OnPropertyChanged("CurrentContentDurationTime");
            }
        }
        //for TextBlock_RightProperty with Binding

        public bool PlayPauseValue
        {
            get 
            {
                return _playPauseValue; 
            }
            set 
            {
                // Changes are ignored while the queue is empty, so the button cannot switch to
                // Pause with nothing to play.
                if (_dmr.QueueList.Count > 0)
                {
                    _playPauseValue = value;

                    OnPropertyChanged("PlayPauseValue");
                }
            }
        }

        public PlayPauseState PlayPauseState
        {
            // Maps the bool flag to the enum: true means Pause is offered. The setter goes through
            // PlayPauseValue, so it too has no effect on an empty queue, though it still raises a
            // notification.
            get
            {
                if ( PlayPauseValue )
                {
                    return PlayPauseState.Pause;
                }
                return PlayPauseState.Play;
            }
            set
            {
                if (value == PlayPauseState.Pause)
                {
                    this.PlayPauseValue = true;
                }
                else
                {
                    this.PlayPauseValue = false;
                }
                OnPropertyChanged("PlayPauseValue");
            }
        }


        /// <summary>
        /// Each enablement setter stores the value and notifies unconditionally.
        /// PlayControlButtonEnabled and TryPlayCurrentItem write them as a group.
        /// </summary>
        public bool StopButtonEnabled { get { return _stopButtonEnabled; } set { _stopButtonEnabled = value; OnPropertyChanged("StopButtonEnabled"); } }
        public bool PrevButtonEnabled { get { return _prevButtonEnabled; } set { _prevButtonEnabled = value; OnPropertyChanged("PrevButtonEnabled"); } }
        public bool PlayButtonEnabled { get { return _playButtonEnabled; } set { _playButtonEnabled = value; OnPropertyChanged("PlayButtonEnabled"); } }
        public bool NextButtonEnabled { get { return _nextButtonEnabled; } set { _nextButtonEnabled = value; OnPropertyChanged("NextButtonEnabled"); } }
        public bool MuteButtonEnabled { get { return _muteButtonEnabled; } set { _muteButtonEnabled = value; OnPropertyChanged("MuteButtonEnabled"); } }
        public bool PositionSliderEnabled { get { return _positionSliderEnabled; } set { _positionSliderEnabled = value; OnPropertyChanged("PositionSliderEnabled"); } }
        public bool SoundSliderEnabled { get { return _soundSliderEnabled; } set { _soundSliderEnabled = value; OnPropertyChanged("SoundSliderEnabled"); } }
      
        
        public DMRItem Dmr
        {
            // Only the reference is swapped, and no change notification is raised.
            get { return _dmr; }
            set
            {
                _dmr = value;
            }
        }

        public TimeSpan Position
        {
            get { return _position; }
            set
            {
                // The new position is also written into the DMRItem's CurrentPosition and
                // converted to a percentage. Example: 30 seconds of a 120-second item gives
                // PositionView 25. For non-photos, a failure in that calculation, such as no
                // current item, is swallowed and PositionView keeps its old value.
                _position = value;
                _dmr.CurrentPosition.Position = _position;

                if ((Dmr.CurrentPlayItem != null) && (Dmr.CurrentPlayItem.LibraryContainer.IsPhotoItem))
                {
                    this.PositionView = (_position.TotalSeconds / Dmr.CurrentPlayItem.CurrentPosition.Duration.TotalSeconds) * 100;
                }
                else
                {
                    try
                    {
                        this.PositionView = (_position.TotalSeconds / Dmr.CurrentPlayItem.CurrentPosition.Duration.TotalSeconds) * 100;
                    }
                    catch
                    {
                    }
                }
                OnPropertyChanged("Position");
                OnPropertyChanged("PositionView");                
            }
        }

        /// <summary>
        /// Slider percentage from 0 to 100. Writing it only notifies; it does not seek.
        /// </summary>
        public double PositionView
        {
            get { return _positionView; }
            set
            {
                _positionView = value;
                OnPropertyChanged("PositionView");
            }
        }

        public bool MuteState
        {
            get { return _muteState; }
            set
            {
                _muteState = value;
                OnPropertyChanged("MuteState");
            }
        }

        public bool MuteEnabled
        {
            get { return _muteEnabled; }
            set
            {
                _muteEnabled = value;
                OnPropertyChanged("MuteEnabled");
            }
        }


        /// <summary>
        /// Each read queries the renderer directly. Writes push the level without the state and
        /// photo checks that SetVolume applies.
        /// </summary>
        public double Volume
        {
            get 
            {
                _volume = _dmr.Renderer.GetVolume();
                return _volume; 
            }
            set
            {
                _volume = value;
                _dmr.Renderer.SetVolume(_volume);
                OnPropertyChanged("Volume");
            }
        }

        public double MaxVolume
        {
            get { return _maxVolume; }
        }

        /// <summary>
        /// Sets the DMRItem flag that pauses or resumes position updates.
        /// </summary>
        public void DisableTrackPositionUpdates(bool status)
        {
            _dmr.PauseTrackPositionUpdate = status;
        }

        public void SetError(StandardError eCode)
        {
            // Errors are forwarded to the main view model for display.
            if (mainViewModel != null)
            {
                mainViewModel.SetError(eCode); 
            }
        }

        //Photo TimerSeconds
        public double PlayPhotoTimerSeconds
        {
            get
            {
                return _playPhotoTimerSeconds;
            }
            set
            {
                // Values below 10 seconds are ignored without notice. Example: 5 is rejected,
                // while 15 is stored, passed to the DMRItem's photo timer and notified.
                if (value >= 10)  //limit
                {
                    _playPhotoTimerSeconds = value;

                    _dmr.PlayPhoToTimer(value);

                    OnPropertyChanged("PlayPhotoTimerSeconds");
                }
            }
        }


        public bool IsRepeatPlay
        {
            get { return _isRepeatPlay; }
            set
            {
                // Turning repeat play on hides the repeat button, and turning it off shows it
                // again.
                _isRepeatPlay = value;

                if (_isRepeatPlay == true)
                {
                    RepeatVisible = Visibility.Collapsed;
                }
                else
                {
                    RepeatVisible = Visibility.Visible;
                }
            }
        }

        public Visibility RepeatVisible
        {
            get
            {
                return _repeatVisible;
            }
            set
            {
                _repeatVisible = value;

                OnPropertyChanged("RepeatVisible");
            }
        }

        /// <summary>
        /// These six icon visibilities raise no notification themselves. RepeatVisibleState sets
        /// them and then notifies all six at once.
        /// </summary>
        public Visibility MovieVisibleAll { get; set; }
        public Visibility PhotoVisibleAll { get; set; }
        public Visibility MusicVisibleAll { get; set; }
        public Visibility MovieVisibleOne { get; set; }
        public Visibility PhotoVisibleOne { get; set; }
        public Visibility MusicVisibleOne { get; set; }


        public void RepeatVisibleState()
        {
            // For Movie, Photo and Music: All shows the All icon and hides the repeat button, One
            // shows the One icon, and Normal shows the All icon with the repeat button visible.
            // Icons of the other two types are collapsed. For any other content type the six
            // values keep their previous settings but are still notified.
            if (CurrentContentType == ContentType.Movie)
            {
                if (_dmr.RepeatState == RepeatPlayState.All)
                {
                    MovieVisibleAll = Visibility.Visible;
                    MovieVisibleOne = Visibility.Collapsed;
                    RepeatVisible = Visibility.Collapsed;
                }
                else if (_dmr.RepeatState == RepeatPlayState.One)
                {
                    MovieVisibleAll = Visibility.Collapsed;
                    MovieVisibleOne = Visibility.Visible;
                    RepeatVisible = Visibility.Collapsed;
                }
                else
                {
                    MovieVisibleAll = Visibility.Visible;
                    MovieVisibleOne = Visibility.Collapsed;
                    RepeatVisible = Visibility.Visible;
                }
                MusicVisibleAll = Visibility.Collapsed;
                MusicVisibleOne = Visibility.Collapsed;
                PhotoVisibleAll = Visibility.Collapsed;
                PhotoVisibleOne = Visibility.Collapsed;
            }
            else if (CurrentContentType == ContentType.Photo)
            {
                if (_dmr.RepeatState == RepeatPlayState.All)
                {
                    PhotoVisibleAll = Visibility.Visible;
                    PhotoVisibleOne = Visibility.Collapsed;
                    RepeatVisible = Visibility.Collapsed;
                }
                else if (_dmr.RepeatState == RepeatPlayState.One)
                {
                    PhotoVisibleAll = Visibility.Collapsed;
                    PhotoVisibleOne = Visibility.Visible;
                    RepeatVisible = Visibility.Collapsed;
                }
                else
                {
                    PhotoVisibleAll = Visibility.Visible;
                    PhotoVisibleOne = Visibility.Collapsed;
                    RepeatVisible = Visibility.Visible;
                }
                MovieVisibleAll = Visibility.Collapsed;
                MovieVisibleOne = Visibility.Collapsed;
                MusicVisibleAll = Visibility.Collapsed;
                MusicVisibleOne = Visibility.Collapsed;
            }
            else if (CurrentContentType == ContentType.Music)
            {
                if (_dmr.RepeatState == RepeatPlayState.All)
                {
                    MusicVisibleAll = Visibility.Visible;
                    MusicVisibleOne = Visibility.Collapsed;
                    RepeatVisible = Visibility.Collapsed;
                }
                else if (_dmr.RepeatState == RepeatPlayState.One)
                {
                    MusicVisibleAll = Visibility.Collapsed;
                    MusicVisibleOne = Visibility.Visible;
                    RepeatVisible = Visibility.Collapsed;
                }
                else
                {
                    MusicVisibleAll = Visibility.Visible;
                    MusicVisibleOne = Visibility.Collapsed;
                    RepeatVisible = Visibility.Visible;
                }
                MovieVisibleAll = Visibility.Collapsed;
                MovieVisibleOne = Visibility.Collapsed;
                PhotoVisibleAll = Visibility.Collapsed;
                PhotoVisibleOne = Visibility.Collapsed;
            }

            OnPropertyChanged("MovieVisibleAll");
            OnPropertyChanged("PhotoVisibleAll");
            OnPropertyChanged("MusicVisibleAll");
            OnPropertyChanged("MovieVisibleOne");
            OnPropertyChanged("PhotoVisibleOne");
            OnPropertyChanged("MusicVisibleOne");

            System.Windows.Forms.Application.DoEvents();
        }

        //following icon..
        public void SetScrollViewerPosition()
        {
            // Scrolls the list to the current entry only in the playlist view and while the mouse
            // is not held down, so a drag in progress is not disturbed. Any exception here is
            // swallowed.
            try
            {
                if ((_dmr.CurrentDmrViewType == DmrViewType.PlayList) & (_dmr.DmrModel.DmrMouseLeftButtonDown == false))
                {
                    _dmr.DmrModel.SetScrollViewerPosition(_dmr.CurrentPlayItemIndex);
                }
            }
            catch { }
        }
    }
}
