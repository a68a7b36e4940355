/*
 * View model for one media renderer tile: it turns the renderer's state events into play state,
 * volume and mute, and follows the position of the current queue item. A one-shot thread-pool
 * timer polls that position and always runs its work on the WPF dispatcher. Near the end of a
 * track it advances the queue through PlayControlModel. The tile's colour and icons come from
 * RendererListManager, a 500 ms dispatcher timer blinks the Play To highlight, and a concurrent
 * set tracks playlist items flagged as file errors. PlayControlModel and DmrModel must be assigned
 * before state events, MainViewModel, DmrViewState or CurrentDmrViewType are set, since those
 * paths dereference them.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Input;
using System.Collections.ObjectModel;
using System.Collections.Concurrent;
using DMCStack.MediaRenderer;
using DMCStack.Common;
using DMCStack.Utils;
using Evravel.ViewModels;
using Evravel.ViewUtils;
using System.IO;
using Microsoft.WindowsAPICodePack.Shell;
using System.Windows.Interop;
using Evravel.Views;
using System.Windows.Threading;

namespace Evravel.Models
{
    /// <summary>
    /// Holds one renderer's queue, current index, transport state and tile styling, and raises
    /// change notifications for the bound view.
    /// </summary>
    public class DMRItem : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// Delay in milliseconds between position polls for items that are not photos;
        /// GetTimerUpdateTime chooses between this and the photo delay.
        /// </summary>
        private const int POSITION_TIMEOUT = 1000;
        /// <summary>
        /// Shorter poll delay for photo items, so the slideshow's simulated progress updates about
        /// three times per second.
        /// </summary>
        private const int PICTURE_POSITION_TIMEOUT = 300;
        /// <summary>
        /// Created once on first read and reused afterwards; running the command calls OnPlaylist
        /// with the command parameter.
        /// </summary>
        public ICommand Playlist
        {
            get
            {
                if (_playlist == null)
                {
                    _playlist = new DelegateCommand<String>(this.OnPlaylist);
                }
                return _playlist;
            }
        }

        private DelegateCommand<String> _playlist;

        private DmrViewModel _dmrModel;

        /// <summary>
        /// Parent renderer view model; CurrentDmrViewType, DmrViewState and OnPlaylist all call
        /// into it, so it must be set before any of them is used.
        /// </summary>
        public DmrViewModel DmrModel
        {
            get { return _dmrModel; }
            set { _dmrModel = value; }
        }
        private MainViewModel mainViewModel;

        /// <summary>
        /// The setter also writes into _playControlModel, so PlayControlModel has to be assigned
        /// first or this setter throws a NullReferenceException.
        /// </summary>
        public MainViewModel MainViewModel
        {
            get { return mainViewModel; }
            set {
                mainViewModel = value;
                _playControlModel.mainViewModel = mainViewModel;
            }
        }

        private PlayControlViewModel _playControlModel;

        public PlayControlViewModel PlayControlModel
        {
            get { return _playControlModel; }
            set { _playControlModel = value; }
        }

        /// <summary>
        /// The ContentTypeText setter copies one of the four fully opaque brushes below into
        /// _contentBrush, so all tiles of one content type share the same colour.
        /// </summary>
        private SolidColorBrush _contentBrush;
        private SolidColorBrush _movieBrush = new SolidColorBrush(Color.FromArgb(255, 122, 197, 36));
        private SolidColorBrush _photoBrush = new SolidColorBrush(Color.FromArgb(255, 250, 158, 2));
        private SolidColorBrush _musicBrush = new SolidColorBrush(Color.FromArgb(255, 238, 127, 128));
        private SolidColorBrush _explorerBrush = new SolidColorBrush(Color.FromArgb(255, 173, 148, 238));
        public SolidColorBrush ContentBrush
        {
            get { return _contentBrush; }
            set {
                    _contentBrush = value;
                    OnPropertyChanged("ContentBrush");
            }
        }

        private DmrViewType _currentDmrViewType;
        /// <summary>
        /// Pushes the value on to DmrModel without raising a change notification of its own.
        /// </summary>
        public DmrViewType CurrentDmrViewType
        {
            get { return _currentDmrViewType; }
            set { _currentDmrViewType = value;
                DmrModel.CurrentDmrViewType = _currentDmrViewType;
            }
        }

        private string _contentTypeText;
      
        /// <summary>
        /// Setting the content type recomputes DmrViewTypeText, picks the brush and reloads the
        /// icons. The comparison is case-sensitive, so any text other than exactly Movie, Photo or
        /// Music, including null, gets the explorer brush.
        /// </summary>
        public string ContentTypeText
        {
            get { return _contentTypeText; }
            set
            {
                _contentTypeText = value;
                // BindingType holds the state suffix. For example "Music" plus "Playing" gives
                // "MusicPlaying"; while BindingType is still null the result is just "Music".
                DmrViewTypeText = ContentTypeText + BindingType;
                if("Movie".Equals(ContentTypeText))
                {
                    ContentBrush = _movieBrush;
                }
                else if ("Photo".Equals(ContentTypeText))
                {
                    ContentBrush = _photoBrush;
                }
                else if ("Music".Equals(ContentTypeText))
                {
                    ContentBrush = _musicBrush;
                }
                else
                {
                    ContentBrush = _explorerBrush;
                }
                OnPropertyChanged("ContentTypeText");

                // Follow the contentType and DmrViewState when changing the DMR theme.
                RendererItem rendererItem = RendererListManager.Instance.GetRendererItem(Helper.GetMacAddress(renderer.IPAddress.ToString()));
                // A record with no DeviceName means the MAC lookup found nothing usable, so a
                // temporary item built from the renderer stands in for it.
                if (rendererItem.DeviceName == null)
                {
                    rendererItem = RendererListManager.Instance.GetTempRendererItem(renderer);
                }
                // SetProperties may register the renderer with RendererListManager if the record
                // has no nickname yet.
                SetProperties(rendererItem);
            }
        }
        


        private string _bindingType;
        /// <summary>
        /// State suffix that is combined with ContentTypeText; only the DmrViewState setter assigns
        /// it in this class.
        /// </summary>
        public string BindingType
        {
            get { return _bindingType; }
            set
            {
                _bindingType = value;
                OnPropertyChanged("BindingType");
            }
        }


        private string _dmrViewTypeText;
        public string DmrViewTypeText
        {
            get { return _dmrViewTypeText; }
            set
            {
                _dmrViewTypeText = value;
                OnPropertyChanged("DmrViewTypeText");
            }
        }

        DmrViewState dmrViewState;
        /// <summary>
        /// For Ready, Playing and Active the setter first sets BindingType and then re-applies the
        /// theme with DmrModel's content type. That re-runs the brush and icon selection, and the
        /// combined text then uses the new suffix. Any other state leaves the suffix and the theme
        /// unchanged.
        /// </summary>
        public DmrViewState DmrViewState
        {
            get { return dmrViewState; }
            set
            {
                dmrViewState = value;
                if (dmrViewState == DmrViewState.Ready)
                {
                    BindingType = "Ready";
                    ChangeTheme(this, DmrModel.ContentTypeText);
                }
                else if (dmrViewState == DmrViewState.Playing)
                {
                    BindingType = "Playing";
                    ChangeTheme(this, DmrModel.ContentTypeText);
                }
                else if (dmrViewState == DmrViewState.Active)
                {
                    BindingType = "Active";
                    ChangeTheme(this, DmrModel.ContentTypeText);
                }
                OnPropertyChanged("DmrViewState");
            }
        }

        private ObservableCollection<PlayListItem> queueList = new ObservableCollection<PlayListItem>();
        /// <summary>
        /// Replacing the collection does not reset currentPlayItemIndex; the CurrentPlayItem getter
        /// bounds-checks against whatever list is current.
        /// </summary>
        public ObservableCollection<PlayListItem> QueueList
        {
            get { return queueList; }
            set
            {
                queueList = value;
                OnPropertyChanged("QueueList");
            }
        }

        /// <summary>
        /// While true, position polling skips its work; DisableTrackPositionUpdates sets it to true
        /// on TRANSITIONING and back to false on PLAYING.
        /// </summary>
        private bool _pauseTrackPositionUpdate;

        public bool PauseTrackPositionUpdate
        {
            get { return _pauseTrackPositionUpdate; }
            set { _pauseTrackPositionUpdate = value; }
        }

        private RepeatPlayState _repeatState;
        public String CurrentItemSubtitle { get; set; }

        /// <summary>
        /// Read by MoveToNextTrack: at the end of the queue, any value other than Normal moves on
        /// to the next content instead of stopping.
        /// </summary>
        public RepeatPlayState RepeatState
        {
            get { return _repeatState; }
            set
            {
                _repeatState = value;
            }
        }

        private PlayState currentState = PlayState.Stopped;
        /// <summary>
        /// Acts only on a real change. It raises CanPlay, CanStop and CanPause because all three
        /// derive from this state. Playing and Transitioning show the Pause control and every other
        /// state shows Play.
        /// </summary>
        public PlayState CurrentState
        {
            get { return currentState; }
            set
            {
                if (currentState != value)
                {
                    currentState = value;
                    OnPropertyChanged("CurrentState");
                    OnPropertyChanged("CanPlay");
                    OnPropertyChanged("CanStop");
                    OnPropertyChanged("CanPause");
                    if (currentState == DMCStack.Common.PlayState.Playing || currentState == DMCStack.Common.PlayState.Transitioning)
                    {
                        PlayControlModel.PlayPauseState = PlayPauseState.Pause;
                    }
                    else
                    {
                        PlayControlModel.PlayPauseState = PlayPauseState.Play;
                    }
                    logger.LogMessage("Robin", "SetState: ", currentState.ToString(), PlayControlModel.PlayPauseState.ToString());

                    // Entering Transitioning starts the 10-second watchdog; every other state
                    // stops it. If the renderer is still transitioning when the watchdog ticks,
                    // the tick is handled as a STOPPED event.
                    if (value == PlayState.Transitioning)
                    {
                        _playbackStartTimer.Start();
                    }
                    else
                    {
                        if (value == PlayState.Stopped)
                        {
                            _playbackStartTimer.Stop();
                        }
                        else
                        {
                            _playbackStartTimer.Stop();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// _timer is the one-shot position poll that reschedules itself, _playbackStartTimer is the
        /// transition watchdog, and _volume caches the volume reported by renderer events.
        /// </summary>
        private Timer _timer;
        private DispatcherTimer _playbackStartTimer;
        private bool _isOnHold;
        private double _volume;
        private SlideshowHelper _slideshowHelper;
        /// <summary>
        /// Setting it to true stops playback through PlayControlModel before the flag is stored.
        /// While it is set, every Can property returns false. Clearing it does not restart
        /// anything.
        /// </summary>
        public bool IsOnHold
        {
            get { return _isOnHold; }
            set
            {
                if (value)
                {
                    PlayControlModel.StopAction();
                }
                _isOnHold = value;
            }
        }

        public SlideshowHelper SlideshowHelper
        {
            get { return _slideshowHelper; }
            set { _slideshowHelper = value; }
        }

        private ILog Logger = FileLogger.Instance;
        private LoggingMessageControl logger = LoggingMessageControl.Instance;
        /// <summary>
        /// _mute starts as true until a renderer event or PlayControlModel supplies the real value.
        /// NO_MEDIA_OVERLAP is armed by the PLAYING transport state and by the STOP___ action. Only
        /// the first following NO_MEDIA_PRESENT, STOPPED or PLAY_ event runs the end-of-track check
        /// and disarms it; later ones return early.
        /// </summary>
        private Boolean _mute = true;
        private Boolean NO_MEDIA_OVERLAP = true;

        public bool Mute
        {
            get { return _mute; }
            set
            {
                _mute = value;
                OnPropertyChanged("Mute");
            }
        }

        private Int32 currentPlayItemIndex = -1;

        /// <summary>
        /// A non-negative index reads queueList directly, so an index past the end throws
        /// ArgumentOutOfRangeException. A negative index, for example -1, clears both the selection
        /// and the current item.
        /// </summary>
        public int CurrentPlayItemIndex
        {
            get { return currentPlayItemIndex; }
            set
            {
                currentPlayItemIndex = value;
                if (currentPlayItemIndex >= 0)
                {
                    CurrentPlayItem = queueList[currentPlayItemIndex];
                }
                else
                {
                    SelectedIndex = -1;
                    CurrentPlayItem = null;
                }

                OnPropertyChanged("CurrentPlayItemIndex");
                OnPropertyChanged("CurrentPlayItem");
            }
        }

        private PlayListItem currentPlayItem;
        /// <summary>
        /// The getter ignores the backing field and derives the item from the index, so it returns
        /// null once the index falls outside the list. The setter replaces the _currentPosition
        /// wrapper but raises no notification; the index setter raises it instead.
        /// </summary>
        public PlayListItem CurrentPlayItem
        {
            get
            {
                if (currentPlayItemIndex >= 0 && currentPlayItemIndex < queueList.Count)
                    return queueList[currentPlayItemIndex];
                return null;
            }
            set
            {
                currentPlayItem = value;
                if (currentPlayItem != null)
                {
                    _currentPosition = new PlayListItemPositionViewModel(currentPlayItem.CurrentPosition);
                }
            }
        }

        private int _selectedIndex = -1;
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                _selectedIndex = value;
                OnPropertyChanged("SelectedIndex");
            }
        }
        private String nickname;
        public String Nickname
        {
            get { return nickname; }
            set
            {
                nickname = value;
                OnPropertyChanged("Nickname");
            }
        }
        private String iconName;
        public String IconName
        {
            get { return iconName; }
            set
            {
                iconName = value;
                OnPropertyChanged("IconName");
            }
        }
        private String defaultIcon;
        public String DefaultIcon
        {
            get { return defaultIcon; }
            set
            {
                defaultIcon = value;
                OnPropertyChanged("DefaultIcon");
            }
        }
        private String activeIcon;
        public String ActiveIcon
        {
            get { return activeIcon; }
            set
            {
                activeIcon = value;
                OnPropertyChanged("ActiveIcon");
            }
        }
        private String defaultIconOver;
        public String DefaultIconOver
        {
            get { return defaultIconOver; }
            set
            {
                defaultIconOver = value;
                OnPropertyChanged("DefaultIconOver");
            }
        }
        private String activeIconOver;
        public String ActiveIconOver
        {
            get { return activeIconOver; }
            set
            {
                activeIconOver = value;
                OnPropertyChanged("ActiveIconOver");
            }
        }
        private Renderer renderer;
        /// <summary>
        /// Replacing the renderer here does not move the StateChanged subscription that the
        /// constructor made on the original renderer.
        /// </summary>
        public Renderer Renderer
        {
            get { return renderer; }
            set { renderer = value; }
        }

        private double volume;
        /// <summary>
        /// Every read asks the renderer for its volume, and every write sends the value to it.
        /// Notifications raised after events update _volume make bindings read this getter again,
        /// so the value shown comes from the renderer.
        /// </summary>
        public double Volume
        {
            get
            {
                volume = this.renderer.GetVolume();
                return volume;
            }
            set
            {
                volume = value;
                this.renderer.SetVolume(volume);
                OnPropertyChanged("Volume");
            }
        }
        private String icon;
        public String Icon
        {
            get { return icon; }
            set
            {
                icon = value;
                OnPropertyChanged("Icon");
            }
        }

        private String uID;
        /// <summary>
        /// Only code inside this class can assign the identifier.
        /// </summary>
        public String UID
        {
            get { return uID; }
            private set
            {
                uID = value;
                OnPropertyChanged("UID");
            }
        }

        private PlayListItemPositionViewModel _currentPosition;


        /// <summary>
        /// Leaves renderer, both timers and the event subscriptions unset, so members that use them
        /// throw on this instance.
        /// </summary>
        public DMRItem()
        {
            //Constructor for WPF Designer
        }


        /// <summary>
        /// The due time is GetTimerUpdateTime and the period is Infinite, so the timer fires once.
        /// With no current item yet that first delay is 1000 ms, and TrackUpdatePosition
        /// reschedules each later run.
        /// </summary>
        public DMRItem(Renderer renderer)
        {
            this.renderer = renderer;
            _timer = new System.Threading.Timer(TrackUpdatePosition, null, GetTimerUpdateTime(), System.Threading.Timeout.Infinite);

            // Enabling the watchdog at construction starts it at once, so unless a CurrentState
            // change stops it first, its tick after 10 seconds reports STOPPED.
            _playbackStartTimer = new DispatcherTimer(DispatcherPriority.Normal) { Interval = TimeSpan.FromSeconds(10) };
            _playbackStartTimer.Tick += new EventHandler(_playbackStartTimer_Tick);
            _playbackStartTimer.IsEnabled = true;

            renderer.StateChanged += new StateChangedDelegate(Renderer_StateChanged);
            String MacAddress = Helper.GetMacAddress(renderer.IPAddress.ToString());
            RendererItem rendererItem = RendererListManager.Instance.GetRendererItem(MacAddress);
            // The sender is expected to be a RendererItem. Only records whose MacAddress matches
            // this renderer's current address refresh this tile.
            RendererListManager.Instance.DmrItemPropertiesChanged += delegate(object s, EventArgs e)
            {
                RendererItem item = s as RendererItem;
                if (item.MacAddress == Helper.GetMacAddress(this.renderer.IPAddress.ToString()))
                {
                    SetProperties(s as RendererItem);
                }
            };

            SetProperties(rendererItem);

            // Blink timer for the Play To highlight; it stays disabled until PlayToName is set.
            dispatcherTimer.Interval = TimeSpan.FromMilliseconds(500);
            dispatcherTimer.Tick += new EventHandler(DispatcherTimer_Tick);
            dispatcherTimer.IsEnabled = false;
        }
        // Play To styling: sets the tile's nickname and active icons from the renderer item.
        public void SetProperties(RendererItem item)
        {
            // An empty nickname means the renderer has no stored record yet, so it is added and
            // then read back by MAC before any field is used.
            if (String.IsNullOrEmpty(item.NickName))
            {
                RendererListManager.Instance.AddRendererItem(renderer);
                item = RendererListManager.Instance.GetRendererItem(Helper.GetMacAddress(renderer.IPAddress.ToString()));
            }
            this.Nickname = item.NickName;
            RendererListManager.IconData iconData;
            // Looks up the icon for the record's active icon name and the current content type.
            // Icon receives that lookup's name even when the paths fall back to the default icon
            // further down.
            iconData = RendererListManager.Instance.GetIconToName(item.ActiveIconName, ContentTypeText);
            this.Icon = iconData.IconName;
            // When DefaultIconList accepts the name, its paths are used without a file check. Any
            // other icon must exist on disk, or the record's default icon name is looked up
            // instead.
            if (RendererListManager.Instance.DefaultIconList(iconData.IconName))
            {
                this.ActiveIcon = iconData.IconFullPath;
                this.ActiveIconOver = iconData.OverIconFullPath;

            }
            else if (File.Exists(iconData.IconFullPath))
            {
                this.ActiveIcon = iconData.IconFullPath;
                this.ActiveIconOver = iconData.OverIconFullPath;
            }
            else
            {
                // Fallback when the active icon file is missing: the default icon for the same
                // content type supplies both paths.
                iconData = RendererListManager.Instance.GetIconToName(item.DefaultIconName, ContentTypeText);
                this.ActiveIcon = iconData.IconFullPath;
                this.ActiveIconOver = iconData.OverIconFullPath;
            }
        }

        // Matches the tile's icon to the content type.
        public void ChangeTheme(DMRItem dmr, string contentTypeText)
        {
            // Assigning the content type runs the full setter, which sets the brush, this tile's
            // view text and its icons. The view text is then recomputed for dmr.
            ContentTypeText = contentTypeText;
            ChangeDmrViewTypeNumber(dmr);
        }

        // Sets the tile's view type text from the content type and state.

        public void ChangeDmrViewTypeNumber(DMRItem dmr)
        {
            // Combines this tile's ContentTypeText with the BindingType of dmr, which is the same
            // object when called from DmrViewState.
            dmr.DmrViewTypeText = ContentTypeText + dmr.BindingType;
        }

        /// <summary>
        /// Renderer events may arrive on another thread. The handler re-posts itself to the
        /// dispatcher with the same arguments and does all its work there. When no Application
        /// exists the event is dropped, and unknown message names are ignored.
        /// </summary>
        private void Renderer_StateChanged(String message, String value)
        {
            if (Application.Current != null)
            {
                if (Application.Current.Dispatcher.CheckAccess())
                {
                    switch (message)
                    {
                        case "Volume":
                            // Use the value from the TV (Pause and Stop use the value from Evravel)
                            double dspVolume;
                            // A volume value that does not parse as a double is ignored and leaves
                            // the cached value unchanged.
                            if (!Double.TryParse(value, out dspVolume))
                            {
                                break;
                            }
                            _volume = dspVolume;
                            OnPropertyChanged("Volume");
                            break;
                        case "Mute":
                            // Only "1" or "true" in any letter case counts as muted; any other
                            // value, including "0", unmutes.
                            Mute = (value == "1" || "true".Equals(value, StringComparison.OrdinalIgnoreCase)) ? true : false;
                            break;
                        case "TransportState":
                            switch (value.ToUpperInvariant())
                            {
                                case "PAUSED_PLAYBACK":
                                    CurrentState = PlayState.Paused;
                                    break;
                                // Playback has really started: it re-arms the end-of-track gate,
                                // cancels the watchdog, starts the slideshow clock, resumes
                                // polling, sets Playing, and then refreshes the volume and mute
                                // caches from PlayControlModel.
                                case "PLAYING":
                                    NO_MEDIA_OVERLAP = true;
                                    _playbackStartTimer.Stop();
                                    StartSlideshowHelper();
                                    DisableTrackPositionUpdates(false);
                                    CurrentState = PlayState.Playing;
                                    _volume = PlayControlModel.Volume;
                                    OnPropertyChanged("Volume");
                                    _mute = PlayControlModel.GetMute();
                                    OnPropertyChanged("Mute");
                                    break;
                                // Setting the state first starts the watchdog; polling stays
                                // paused until PLAYING arrives.
                                case "TRANSITIONING":
                                    CurrentState = PlayState.Transitioning;
                                    DisableTrackPositionUpdates(true);
                                    break;
                                // The position query may fail, and then zero duration and position
                                // are used. The handler returns when there is no item. It advances
                                // only for a video or music item in Playing whose duration equals
                                // its position, so the zero fallback also passes. Returning early
                                // skips the Can property notifications at the end.
                                case "NO_MEDIA_PRESENT":
                                    if (NO_MEDIA_OVERLAP)
                                    {
                                        NO_MEDIA_OVERLAP = false;
                                        PlayListItemPosition pos;
                                        try
                                        {
                                            pos = this.Renderer.GetCurrentTrackPosition(CurrentPlayItem);
                                        }
                                        catch
                                        {
                                            pos = new PlayListItemPosition(TimeSpan.Zero, TimeSpan.Zero);
                                        }
                                        if (CurrentPlayItem == null)
                                        {
                                            return;
                                        }
                                        if ((CurrentPlayItem.LibraryContainer.IsVideoItem || CurrentPlayItem.LibraryContainer.IsMusicItem)
                                            && CurrentState == PlayState.Playing)
                                        {
                                            if (CurrentPlayItem.LibraryContainer.IsVideoItem)
                                            {
                                                if (pos.Duration == pos.Position)
                                                {
                                                    MoveToNextTrack();
                                                }
                                            }
                                            else if (CurrentPlayItem.LibraryContainer.IsMusicItem && CurrentState == PlayState.Playing)
                                            {
                                                if (pos.Duration == pos.Position)
                                                {
                                                    MoveToNextTrack();
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        return;
                                    }
                                    break;
                                // The previous state is captured before CurrentState becomes
                                // Stopped, because that assignment also stops the watchdog and
                                // overwrites the value the completion check needs.
                                case "STOPPED":
                                    _volume = PlayControlModel.Volume;
                                    OnPropertyChanged("Volume");
                                    _mute = PlayControlModel.GetMute();
                                    OnPropertyChanged("Mute");
                                    PlayState stoppedFrom = currentState;
                                    CurrentState = PlayState.Stopped;
                                    if (NO_MEDIA_OVERLAP)
                                    {
                                        NO_MEDIA_OVERLAP = false;
                                        // retrieve current track position
                                        PlayListItemPosition pos;
                                        try
                                        {
                                            pos = Renderer.GetCurrentTrackPosition(CurrentPlayItem);
                                        }
                                        catch
                                        {
                                            pos = new PlayListItemPosition(TimeSpan.Zero, TimeSpan.Zero);
                                        }
                                        if (CurrentPlayItem == null)
                                        {
                                            return;
                                        }
                                        // If the item duration is the same as the item position then assume track is completed and move to next track
                                        if ((CurrentPlayItem.LibraryContainer.IsVideoItem || CurrentPlayItem.LibraryContainer.IsMusicItem)
                                            && stoppedFrom == PlayState.Playing)
                                        {
                                            if (CurrentPlayItem.LibraryContainer.IsVideoItem)
                                            {
                                                if (pos.Duration == pos.Position)
                                                {
                                                    MoveToNextTrack();

                                                }
                                            }
                                            else if (CurrentPlayItem.LibraryContainer.IsMusicItem)
                                            {
                                                if (pos.Duration == pos.Position)
                                                {
                                                    MoveToNextTrack();

                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        return;
                                    }
                                    break;
                                // Any other transport state, or one this switch does not list, is
                                // treated as Stopped.
                                default:
                                    CurrentState = PlayState.Stopped;
                                    break;
                            }
                            // A stopped item has its position rewound to zero, so the next play
                            // starts from the beginning.
                            if (CurrentPlayItem != null && CurrentState == PlayState.Stopped)
                            {
                                CurrentPlayItem.CurrentPosition.Position = new TimeSpan(0);
                            }

                            OnPropertyChanged("CanPlay");
                            OnPropertyChanged("CanStop");
                            OnPropertyChanged("CanPause");
                            break;
                        // The value is upper-cased before matching. PLAY_ clears GetTvVolume and
                        // runs the same guarded end-of-track check as NO_MEDIA_PRESENT. STOP___
                        // sets GetTvVolume and repeats the steps of the PLAYING transport state.
                        case "CurrentTransportActions":
                            switch (value.ToUpperInvariant())
                            {
                                case "PLAY_":
                                    GetTvVolume = false;
                                    if (NO_MEDIA_OVERLAP)
                                    {
                                        NO_MEDIA_OVERLAP = false;
                                        PlayListItemPosition pos;
                                        try
                                        {
                                            pos = this.Renderer.GetCurrentTrackPosition(CurrentPlayItem);
                                        }
                                        catch
                                        {
                                            pos = new PlayListItemPosition(TimeSpan.Zero, TimeSpan.Zero);
                                        }
                                        if (CurrentPlayItem == null)
                                        {
                                            return;
                                        }
                                        if ((CurrentPlayItem.LibraryContainer.IsVideoItem || CurrentPlayItem.LibraryContainer.IsMusicItem)
                                            && CurrentState == PlayState.Playing)
                                        {
                                            if (CurrentPlayItem.LibraryContainer.IsVideoItem)
                                            {
                                                if (pos.Duration == pos.Position)
                                                {
                                                    MoveToNextTrack();
                                                }
                                            }
                                            else if (CurrentPlayItem.LibraryContainer.IsMusicItem && CurrentState == PlayState.Playing)
                                            {
                                                if (pos.Duration == pos.Position)
                                                {
                                                    // Setting the music item's position to its duration
                                                    // leaves MoveToNextTrack zero seconds remaining,
                                                    // which is below its two-second threshold.
                                                    CurrentPlayItem.CurrentPosition.Position = CurrentPlayItem.CurrentPosition.Duration;
                                                    MoveToNextTrack();
                                                }
                                            }
                                          
                                        }
                                    }
                                    else
                                    {
                                        return;
                                    }
                                    break;
                                case "STOP___":
                                    GetTvVolume = true;
                                    NO_MEDIA_OVERLAP = true;
                                    _playbackStartTimer.Stop();
                                    StartSlideshowHelper();
                                    DisableTrackPositionUpdates(false);
                                    CurrentState = PlayState.Playing;
                                    _volume = PlayControlModel.Volume;
                                    OnPropertyChanged("Volume");
                                    _mute = PlayControlModel.GetMute();
                                    OnPropertyChanged("Mute");
                                    break;
                            }
                            if (CurrentPlayItem != null && CurrentState == PlayState.Stopped)
                            {
                                CurrentPlayItem.CurrentPosition.Position = new TimeSpan(0);
                            }

                            OnPropertyChanged("CanPlay");
                            OnPropertyChanged("CanStop");
                            OnPropertyChanged("CanPause");
                            break;
                    }
                }
                else
                {
                    // invoke it on the dispatcher
                    Application.Current.Dispatcher.BeginInvoke(
                        new StateChangedDelegate(Renderer_StateChanged),
                        System.Windows.Threading.DispatcherPriority.Normal,
                        message, value);
                }
            }
        }

        /// <summary>
        /// Flag set by the CurrentTransportActions handling: true after STOP___ and false after
        /// PLAY_.
        /// </summary>
        private Boolean GetTvVolume
        {
            get { return _getTvVolume; }
            set { _getTvVolume = value; }
        }

        /// <summary>
        /// Creates the helper on first use and calls Start on it every time playback enters the
        /// playing path.
        /// </summary>
        private void StartSlideshowHelper()
        {
            if (_slideshowHelper == null)
            {
                _slideshowHelper = new SlideshowHelper();
            }
            _slideshowHelper.Start();
        }

        private delegate void TrackUpdatePositionDelegate(object state);
        /// <summary>
        /// Static, so the polls of every DMRItem instance take this one lock and run one at a time.
        /// </summary>
        private static object _SyncLock = new object();
        private bool _getTvVolume;
        /// <summary>
        /// Runs on a thread-pool thread and re-posts itself to the dispatcher. There it suspends
        /// the timer, does one update and reschedules in finally, so runs never overlap and the
        /// delay follows the current item's type. An InvalidOperationException also leads to a
        /// re-post.
        /// </summary>
        private void TrackUpdatePosition(object state)
        {
            if (Application.Current == null)
            {
                return;
            }
            try
            {
                if (Application.Current.Dispatcher.CheckAccess())
                {
                    lock (_SyncLock)
                    {
                        if (_timer != null)
                        {
                            _timer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
                        }
                        try
                        {
                            // Polling does work only for an existing item in Playing while updates
                            // are not paused; otherwise it just reschedules.
                            if (CurrentPlayItem != null && !_pauseTrackPositionUpdate && currentState == PlayState.Playing)
                            {
                                // Photos have no renderer timeline, so the slideshow helper
                                // supplies duration and position. When it reports expiry, the
                                // final values are copied and the queue advances.
                                if (CurrentPlayItem != null && CurrentPlayItem.LibraryContainer.IsPhotoItem)
                                {
                                    try
                                    {
                                        if (_slideshowHelper == null) {
                                            _slideshowHelper = new SlideshowHelper(); 
                                        }
                                        if (_slideshowHelper.HasExpired())
                                        {
                                            CurrentPlayItem.CurrentPosition.Duration = _slideshowHelper.Duration;
                                            CurrentPlayItem.CurrentPosition.Position = _slideshowHelper.Position;
                                            PlayControlModel.Position = CurrentPlayItem.CurrentPosition.Position;

                                            MoveToNextTrack();
                                        }
                                        else
                                        {
                                            CurrentPlayItem.CurrentPosition.Duration = _slideshowHelper.Duration;
                                            CurrentPlayItem.CurrentPosition.Position = _slideshowHelper.Position;
                                            PlayControlModel.Position = CurrentPlayItem.CurrentPosition.Position;
                                        }
                                    }
                                    catch
                                    { }
                                }
                                else if (CurrentPlayItem != null)
                                {
                                    try
                                    {
                                        // A zero duration is treated as unknown and leaves the
                                        // stored values unchanged.
                                        PlayListItemPosition pos = Renderer.GetCurrentTrackPosition(CurrentPlayItem);
                                        if (pos.Duration != TimeSpan.Zero)
                                        {
                                            CurrentPlayItem.CurrentPosition.Duration = pos.Duration;
                                            CurrentPlayItem.CurrentPosition.Position = pos.Position;
                                            PlayControlModel.Position = pos.Position;
                                        }
                                        // Called on every poll of a music item whose duration is
                                        // known; MoveToNextTrack advances only when under two
                                        // seconds remain. Example: duration 3:00 and position 2:59
                                        // leave 1 second, so the queue advances.
                                        if (pos.Duration != TimeSpan.Zero && CurrentPlayItem.LibraryContainer.IsMusicItem)
                                        {
                                            MoveToNextTrack();
                                        }
                                    }
                                    catch (StandardErrorException err)
                                    {
                                        // The error is logged only when the renderer manager's
                                        // CheckAccess returns false for this device.
                                        if (!renderer.RendererManager.CheckAccess(renderer.UniqueDeviceName))
                                        {
                                            logger.LogMessage("RBN", "StandardErrorException", err.Error);
                                        }
                                    }
                                }
                            }
                        }
                        finally
                        {
                            // Rescheduling happens even after an exception, so polling continues;
                            // without a timer nothing is rescheduled.
                            if (_timer != null)
                            {
                                _timer.Change(GetTimerUpdateTime(), System.Threading.Timeout.Infinite);
                            }
                        }
                    }
                }
                else
                {
                    // use BeginInvoke for wpf multithreaded support
                    Application.Current.Dispatcher.BeginInvoke(
                        new TrackUpdatePositionDelegate(TrackUpdatePosition),
                        System.Windows.Threading.DispatcherPriority.Normal,
                        state);
                }
            }
            catch (InvalidOperationException)
            {
                // retry on dispatcher thread
                Application.Current.Dispatcher.BeginInvoke(
                    new TrackUpdatePositionDelegate(TrackUpdatePosition),
                    System.Windows.Threading.DispatcherPriority.Normal,
                    state);
            }
        }

        /// <summary>
        /// Example: a photo item gives 300 ms, while a video, a music item or no item gives 1000
        /// ms.
        /// </summary>
        private int GetTimerUpdateTime()
        {
            if (CurrentPlayItem != null && CurrentPlayItem.LibraryContainer.IsPhotoItem)
            {
                return PICTURE_POSITION_TIMEOUT;
            }
            return POSITION_TIMEOUT;
        }

        /// <summary>
        /// Stops itself so each start produces one tick, then feeds a synthetic STOPPED event
        /// through the normal handler.
        /// </summary>
        private void _playbackStartTimer_Tick(object sender, EventArgs e)
        {
            _playbackStartTimer.Stop();
            Renderer_StateChanged("TransportState", "STOPPED");
        }
        /// <summary>
        /// Remaining time is duration minus position. Example: a 5-item queue at index 4 with
        /// RepeatState Normal stops and sets the view to Ready, while index 2 stops and moves to
        /// the next item. Any exception, including one from a null current item, is swallowed.
        /// </summary>
        private void MoveToNextTrack()
        {
            try
            {
                TimeSpan timeDiff = CurrentPlayItem.CurrentPosition.Duration.Subtract(CurrentPlayItem.CurrentPosition.Position);
                if (timeDiff < new TimeSpan(0, 0, 2))
                {
                    // A queue holding only this one photo is treated like the end of the queue: it
                    // repeats or stops depending on RepeatState.
                    if (QueueList.Count == 1 && QueueList[0] == CurrentPlayItem && CurrentPlayItem.LibraryContainer.IsPhotoItem)
                    {
                        if (RepeatState != RepeatPlayState.Normal)
                        {
                            PlayControlModel.StopAction();
                            PlayControlModel.MoveNextContent();
                        }
                        else
                        {
                            PlayControlModel.StopAction();
                            if (this.DmrViewState == DmrViewState.Playing)
                            {
                                this.DmrViewState = DmrViewState.Ready;
                            }
                        }
                    }
                    else if (CanMoveNext)
                    {
                        // The last index, or a single item, is the end of the queue. Repeat then
                        // wraps through MoveNextContent, and Normal stops and turns a Playing view
                        // to Ready.
                        if (QueueList.Count == 1 || CurrentPlayItemIndex == QueueList.Count - 1)
                        {
                            if (RepeatState != RepeatPlayState.Normal)
                            {
                                PlayControlModel.StopAction();
                                PlayControlModel.MoveNextContent();
                            }
                            else
                            {
                                PlayControlModel.StopAction();
                                if (this.DmrViewState == DmrViewState.Playing)
                                {
                                    this.DmrViewState = DmrViewState.Ready;
                                }
                            }
                        }
                        else
                        {
                            PlayControlModel.StopAction();
                            PlayControlModel.MoveNextContent();
                        }
                    }
                    else
                    {
                        // When CanMoveNext is false because the item is on hold, the queue is
                        // empty or it is transitioning, only a repeat state still asks for the
                        // next content.
                        if (RepeatState != RepeatPlayState.Normal)
                        {
                            PlayControlModel.StopAction();
                            PlayControlModel.MoveNextContent();
                        }
                    }

                }
                else
                {
                    // With two or more seconds left, only a video item is advanced; music and
                    // photos keep playing.
                    if (CurrentPlayItem.LibraryContainer.IsVideoItem)
                    {
                        PlayControlModel.StopAction();
                        PlayControlModel.MoveNextContent();
                    }
                }
            }
            catch
            {

            }
        }

        #endregion
        /// <summary>
        /// CanMovePrevious and CanMoveNext use the same test: not on hold, a non-empty queue and
        /// not transitioning.
        /// </summary>
        public Boolean CanMovePrevious
        {
            get
            {
                return !IsOnHold && QueueList.Count > 0 && currentState != PlayState.Transitioning;
            }
        }
        public Boolean CanMoveNext
        {
            get
            {
                return !IsOnHold && QueueList.Count > 0 && currentState != PlayState.Transitioning;
            }

        }
        /// <summary>
        /// Play needs a current item and is blocked during a transition; Pause needs Playing, and
        /// Stop needs Playing or Paused.
        /// </summary>
        public Boolean CanPlay
        {
            get
            {
                return !IsOnHold && CurrentPlayItem != null && currentState != PlayState.Transitioning;
            }

        }

        public Boolean CanPause
        {
            get
            {
                return !IsOnHold && CurrentPlayItem != null && CurrentState == PlayState.Playing;
            }

        }

        public Boolean CanStop
        {
            get
            {
                return !IsOnHold && CurrentPlayItem != null && (CurrentState == PlayState.Playing || CurrentState == PlayState.Paused);
            }
        }

        public void SeekToPosition(double position)
        {
            // For photos a seek only restarts the slideshow clock with a new helper and copies its
            // values; the renderer is not asked to seek.
            if (CurrentPlayItem != null && CurrentPlayItem.LibraryContainer.IsPhotoItem)
            {
                _slideshowHelper = new SlideshowHelper();
                CurrentPlayItem.CurrentPosition.Duration = _slideshowHelper.Duration;
                CurrentPlayItem.CurrentPosition.Position = _slideshowHelper.Position;
                return;
            }
            TimeSpan positionTimeSpan = GetPositionFromDouble(position);
            // A failed seek is reported as ENotSeek only when the requested position is above
            // zero, so a failed seek to the start stays silent.
            if (!Renderer.Seek(CurrentPlayItem, positionTimeSpan))
            {
                //if its failed here and its not the inital setting CurrentTrackPosition = 0
                if (position > 0)
                {
                    SetError(StandardError.ENotSeek);
                }
            }
        }

        /// <summary>
        /// Treats the input as a percentage of the item's duration. Example: a 200-second item
        /// gives 2 seconds per percent, so 25 maps to 50 seconds. Values are not clamped.
        /// </summary>
        private TimeSpan GetPositionFromDouble(double position)
        {

            //just assumed 1 <= x <= 100
            double second = this.CurrentPlayItem.CurrentPosition.Duration.TotalSeconds / 100;
            TimeSpan positionTimeSpan = TimeSpan.FromSeconds(second * position);
            return positionTimeSpan;
        }

        /// <summary>
        /// Forwards the error to the main view model and does nothing when none is set.
        /// </summary>
        public void SetError(StandardError eCode)
        {
            if (mainViewModel != null)
            {
                mainViewModel.SetError(eCode);
            }
        }

        /// <summary>
        /// True pauses position polling and false resumes it; the timer keeps running either way.
        /// </summary>
        public void DisableTrackPositionUpdates(Boolean status)
        {
            _pauseTrackPositionUpdate = status;
        }
        #region PlayTo

        /// <summary>
        /// Created on the thread that constructs the item, so its ticks run on that thread's
        /// dispatcher.
        /// </summary>
        DispatcherTimer dispatcherTimer = new DispatcherTimer();
        private void DispatcherTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // The tick disables the timer first and re-enables it only to keep blinking, so
                // each tick decides on its own whether blinking continues.
                dispatcherTimer.IsEnabled = false;
                // Leaving the Ready view resets the overlays to the first one visible and ends the
                // blinking.
                if (dmrViewState != DmrViewState.Ready)
                {
                    PlayToOpacity1 = 1;
                    PlayToOpacity2 = 0;
                    return;
                }

                // Blinks only while DmrModel's Play To name equals this tile's nickname, swapping
                // the two opacities between 1 and 0 every 500 ms; any other name resets them and
                // stops.
                if (DmrModel.PlayToName == this.Nickname)
                {
                    if (PlayToOpacity1 == 1)
                    {
                        PlayToOpacity2 = 1;
                        PlayToOpacity1 = 0;
                    }
                    else
                    {
                        PlayToOpacity1 = 1;
                        PlayToOpacity2 = 0;
                    }
                    dispatcherTimer.IsEnabled = true;
                }

                else
                {
                    PlayToOpacity1 = 1;
                    PlayToOpacity2 = 0;
                }
            }
            catch
            {
            }
        }

        public String playToName = String.Empty;
        /// <summary>
        /// Setting the name starts the blink timer; the tick compares DmrModel.PlayToName, not this
        /// field.
        /// </summary>
        public String PlayToName
        {
            get { return playToName; }
            set
            {
                playToName = value;
                dispatcherTimer.IsEnabled = true;
            }
        }

        /// <summary>
        /// Opacities of two overlays; the tick keeps exactly one of them at 1 and the other at 0.
        /// </summary>
        public double playToOpacity1 = 1;
        public double playToOpacity2;
        public double PlayToOpacity1
        {
            get { return playToOpacity1; }
            set
            {
                playToOpacity1 = value;
                OnPropertyChanged("PlayToOpacity1");
            }
        }
        public double PlayToOpacity2
        {
            get { return playToOpacity2; }
            set
            {
                playToOpacity2 = value;
                OnPropertyChanged("PlayToOpacity2");
            }
        }

        #endregion

        #region Playlist

        /// <summary>
        /// Switches DmrModel to the playlist view type, then asks DmrModel and PlayControlModel to
        /// refresh font weights, file states, mouse state, scroll position and list items, in that
        /// order.
        /// </summary>
        protected void OnPlaylist(String type)
        {
            CurrentDmrViewType = DmrViewType.PlayList;
            DmrModel.PlayItemFontWeights();
            DmrModel.FileListDisable();
            DmrModel.DmrMouseLeftButtonDown = false;
            PlayControlModel.SetScrollViewerPosition();
            DmrModel.listItems();
        }

        /// <summary>
        /// Forwards to the main view model, so MainViewModel must be set before this is called.
        /// </summary>
        public void PlayListItemSelectAllCh()
        {
            mainViewModel.PlayListItemSelectAllCh();
        }


        /// <summary>
        /// The item joins the file-error set only when DmrModel.FileDisable returns true for that
        /// index; any exception is swallowed.
        /// </summary>
        public void PlayListFileError(DMRItem dmr, PlayListItem listItem, int itemIndex)
        {
            try
            {
                if (DmrModel.FileDisable(dmr, itemIndex))
                {
                    this.PlayListFileAdd(listItem);
                }
            }
            catch
            {

            }
        }
        #endregion

        /// <summary>
        /// The CurrentPlayItem setter also replaces this wrapper whenever a non-null item is
        /// assigned.
        /// </summary>
        public PlayListItemPositionViewModel CurrentPosition
        {
            get { return _currentPosition; }
            set { _currentPosition = value; }
        }

        /// <summary>
        /// Concurrent set of playlist items flagged as file errors; the value is always true, and
        /// keys are compared with PlayListItem's own equality.
        /// </summary>
        public ConcurrentDictionary<PlayListItem, bool> PlayListFileStatus = new ConcurrentDictionary<PlayListItem, bool>();
        private string _dmrPlayItemServerName = string.Empty;

        public string DmrPlayItemServerName
        {
            get { return _dmrPlayItemServerName; }
            set { _dmrPlayItemServerName = value; }
        }

        /// <summary>
        /// Forwards the photo timer value to DmrModel and swallows any exception it throws.
        /// </summary>
        public void PlayPhoToTimer(double playTimer)
        {
            try
            {
                DmrModel.PlayPhoToTimer(playTimer);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Forwards to DmrModel without catching, so its exceptions reach the caller.
        /// </summary>
        public void ServerFileDelete(string serverName)
        {
            DmrModel.ServerFileDelete(serverName);
        }

        public void ServerFileDisable(string serverName)
        {
            try
            {
                // Flags every item DmrModel disables for this server and skips items that are
                // already in the set.
                foreach (PlayListItem pitem in DmrModel.PlayListItemDisable(serverName))
                {
                    if (!PlayListFileStatus.ContainsKey(pitem))
                    {
                        this.PlayListFileAdd(pitem);
                    }
                }
            }
            catch
            {

            }
        }

        public bool IsPlayListFile(PlayListItem pItem)
        {
            try
            {
                // A null item is reported as not flagged instead of being passed to ContainsKey.
                if (pItem != null && PlayListFileStatus.ContainsKey(pItem))
                {
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }

        }

        public int PlayListFileCount()
        {
            try
            {
                // Returns how many items are currently flagged as file errors.
                return PlayListFileStatus.Count;
            }
            catch
            {
                return 0;
            }
        }

        public void PlayListFileAdd(PlayListItem pItem)
        {
            if (pItem != null)
            {
                // TryAdd ignores an item that is already present, so adding it twice leaves one
                // entry; a null item is ignored.
                PlayListFileStatus.TryAdd(pItem, true);
            }
        }

        public void PlayListFileRemoved(PlayListItem pItem)
        {
            try
            {
                // Removing an item that is null or not flagged does nothing, and any exception is
                // swallowed.
                if ((pItem != null) && PlayListFileStatus.ContainsKey(pItem))
                {
                    Boolean f;
                    PlayListFileStatus.TryRemove(pItem, out f);
                }
            }
            catch
            {

            }
        }


        /// <summary>
        /// Starts as true; this class only stores the flag for other code to read and set.
        /// </summary>
        private Boolean _noFile = true;

        public Boolean IsNoFile
        {
            get { return _noFile; }
            set { _noFile = value; }
        }

        /// <summary>
        /// Plain subtitle flags: the start flag defaults to true and the enabled flag to false.
        /// </summary>
        private bool _videoSubtitlesStart = true;

        public bool VideoSubtitlesStart
        {
            get { return _videoSubtitlesStart; }
            set { _videoSubtitlesStart = value; }
        }
        
        private bool _videoSubtitlesEnabled;

        public bool VideoSubtitlesEnabled
        {
            get { return _videoSubtitlesEnabled; }
            set
            {
                _videoSubtitlesEnabled = value;
            }
        }
    }
}
