/*
 * Keeps the main window's media library and list of playback devices current by finding media
 * servers and renderers, merging each server's content into one list, and splitting that list into
 * movie, photo and music collections for the views. The constructor registers this object as the
 * callback for the server and renderer managers, subscribes to the aggregation events and starts
 * the first search. Each new item arrives through collection_ItemChanged and is added on the UI
 * dispatcher. After the first search, CreateLibraryXML aggregates servers one at a time on a
 * background thread, and AggregationCompleted_Callback signals isAggregationCompletedEvent to let
 * it move on. Each pass marks items Valid, and items that are not marked again are removed, while
 * the ServerRefresh and RendererRefresh flags keep refreshes from overlapping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Evravel.Models;
using DMCStack.Utils;
using DMCStack.Common;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using DMCStack.MediaServerAggregation;
using System.Threading;
using System.IO;
using DMCStack.MediaServer;
using System.Collections.ObjectModel;
using DMCStack.MediaRenderer;
using Evravel.ViewUtils;
using Evravel.Views;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Windows.Threading;
using System.Net.NetworkInformation;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media;
using Microsoft.WindowsAPICodePack.Shell;
using System.Windows.Data;
using System.Diagnostics;
using Evravel.Properties;
using System.Windows.Forms;
using System.Media;

namespace Evravel.ViewModels
{
    /// <summary>
    /// Receives server and renderer discovery callbacks, usually off the UI thread, and owns the
    /// shared collections that the contents, header and renderer view models display.
    /// </summary>
    public class MainViewModel : ViewModelBase, IServerManagerCallback, IRendererManagerCallback
    {
        public ObservableCollection<bool> ServersIncludedInAggregation
        {
            get
            {
                return _serversIncludedInAggregation;
            }

            set
            {
                _serversIncludedInAggregation = value;
            }
        }

        /// <summary>
        /// Discovered servers, one per UniqueDeviceName because ServerAdded ignores duplicates. The
        /// same instance is also the lock object for changes to the server list.
        /// </summary>
        public ObservableCollection<Server> Servers
        {
            get
            {
                return _servers;
            }

            set
            {
                _servers = value;
            }
        }

        /// <summary>
        /// Master list of every library item from every server. The three per-type collections
        /// below hold subsets of these same objects, so any removal must touch both this list and
        /// the matching per-type list.
        /// </summary>
        public ObservableCollection<LibraryContainer> Items
        {
            get
            {
                return _items;
            }

            set
            {
                _items = value;
            }
        }


        /// <summary>
        /// Renderer entries shown by the renderer view. The constructor hands this instance to
        /// dmrvm and cvm once, and the setter raises no change notification, so change its contents
        /// rather than replacing it.
        /// </summary>
        public ObservableCollection<DMRItem> DmrItems
        {
            get
            {
                return _dmrItems;
            }

            set
            {
                _dmrItems = value;
            }
        }


        /// <summary>
        /// Movie subset of Items. AttachToCollectionView makes it the content list's source while
        /// Movie is the current type.
        /// </summary>
        public ObservableCollection<LibraryContainer> ContentMovieItems
        {
            get
            {
                return _contentMovieItems;
            }

            set
            {
                _contentMovieItems = value;
            }
        }

        public ObservableCollection<LibraryContainer> ContentPhotoItems
        {
            get
            {
                return _contentPhotoItems;
            }

            set
            {
                _contentPhotoItems = value;
            }
        }

        public ObservableCollection<LibraryContainer> ContentMusicItems
        {
            get
            {
                return _contentMusicItems;
            }

            set
            {
                _contentMusicItems = value;
            }
        }

        /// <summary>
        /// The option dialog is modal and owned by the main window. Only an OK result starts a
        /// renderer and server refresh, and any exception while showing it is swallowed.
        /// </summary>
        protected void OnWindowOption()
        {
            if (OptionProperties.Instance.SoundStatus == true)
                PlaySound(Evravel.Properties.Resources.Windows_Startup);

            try
            {
                OptionView option = new OptionView();
                option.Owner = _mainView;
                FileLogger.Instance.Log(LogLevel.Info, "Show Window Option");
                if (option.ShowDialog() == true)
                {
                    FindServerOn = true;
                    FileLogger.Instance.Log(LogLevel.Info, "Option DialogResult : True");
                    // Runs on a thread-pool thread so the refresh does not block the closing
                    // dialog. FindServerOn is set first so that servers found by the new search
                    // wait for the batch aggregation.
                    ThreadPool.QueueUserWorkItem(new WaitCallback(RefreshRendererThread), new object());
                }
                else
                {
                    FileLogger.Instance.Log(LogLevel.Info, "Option DialogResult : False");
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Invokes the delegate synchronously, so RefreshRenderer(true) runs entirely on the
        /// thread-pool thread that called this.
        /// </summary>
        private void RefreshRendererThread(object o)
        {
            RefreshRendererDelegate RefreshRenderer = new RefreshRendererDelegate(this.RefreshRenderer);
            RefreshRenderer.Invoke(true);
        }

        protected void OnWindowHelp()
        {
            if (OptionProperties.Instance.SoundStatus == true)
                PlaySound(Evravel.Properties.Resources.Windows_Startup);
            try
            {
                // The file name embeds the UI culture name, for example "ko-KR" gives
                // Help/BRADATRA(ko-KR).CHM. If neither that file nor the en-US one exists, nothing
                // is shown.
                string helpFilePath = System.Windows.Forms.Application.StartupPath + "/Help/BRADATRA(" + Localization.LocalizationManager.UICulture.ToString() + ").CHM";
                string helpFilePathDefault = System.Windows.Forms.Application.StartupPath + "/Help/BRADATRA(en-US).CHM";

                if (System.IO.File.Exists(helpFilePath))                
                    Help.ShowHelp(new System.Windows.Forms.Control(), helpFilePath);
                else if (System.IO.File.Exists(helpFilePathDefault))
                    Help.ShowHelp(new System.Windows.Forms.Control(), helpFilePathDefault);                    
            }
            catch
            {
            }
        }

        /// <summary>
        /// Default of 10, replaced in the constructor by the option value only when RefreshOnStatus
        /// is true.
        /// </summary>
        private int runTimerInterval = 10;

        /// <summary>
        /// Auto-reset handshake between threads: CreateLibraryXML waits on it after starting each
        /// server, and AggregationCompleted_Callback or an abort sets it. Each Set releases exactly
        /// one wait.
        /// </summary>
        private AutoResetEvent isAggregationCompletedEvent = new AutoResetEvent(false);

        private ICommand _windowOption;
        public ICommand WindowOption
        {
            get
            {
                if (_windowOption == null)
                {
                    _windowOption = new DelegateCommand(() => OnWindowOption());
                }
                return _windowOption;
            }
        }

        private ICommand _windowHelp;
        public ICommand WindowHelp
        {
            get
            {
                if (_windowHelp == null)
                {
                    _windowHelp = new DelegateCommand(() => OnWindowHelp());
                }
                return _windowHelp;
            }
        }
        /// <summary>
        /// While true, ServerAdded on any search after the first does not start aggregation itself
        /// and leaves it to the CreateLibraryXML batch. ServerSearchComplete clears the flag.
        /// </summary>
        private bool FindServerOn;
        public DispatcherTimer dispatcherTimer = new DispatcherTimer();
        /// <summary>
        /// One-shot UI refresh: ServerSearchComplete attaches the handler and sets a 1 second
        /// interval on the first search, and the tick handler stops the timer again.
        /// </summary>
        public DispatcherTimer RefreshUITimer = new DispatcherTimer();

        /// <summary>
        /// Background thread running CreateLibraryXML. It stays null until the second search
        /// completes, and AggregationCompleted_Callback checks for that null.
        /// </summary>
        private Thread createLibraryXmlRunner;
        private bool b_createLibraryXmlRunnerAbort;


        /// <summary>
        /// Position in the CreateLibraryXML server snapshot, which is also the number of servers
        /// whose aggregation has finished. AggregationCompleted_Callback increments it.
        /// </summary>
        private int serverCount;
        /// <summary>
        /// Number of completed server searches: 0 before the first completes, 1 after it. Values
        /// above 1 switch item handling to the revalidation mode.
        /// </summary>
        private int ServerSearchCnt;


        private IServerManager ServerManager;

        private ObservableCollection<bool> _serversIncludedInAggregation = new ObservableCollection<bool>();
        private ObservableCollection<Server> _servers = new ObservableCollection<Server>();
        private ObservableCollection<LibraryContainer> _items = new ObservableCollection<LibraryContainer>();
        private ObservableCollection<DMRItem> _dmrItems = new ObservableCollection<DMRItem>();

        private ObservableCollection<LibraryContainer> _contentMovieItems = new ObservableCollection<LibraryContainer>();
        private ObservableCollection<LibraryContainer> _contentPhotoItems = new ObservableCollection<LibraryContainer>();
        private ObservableCollection<LibraryContainer> _contentMusicItems = new ObservableCollection<LibraryContainer>();

        private IRendererManager RendererManager;

        private LibraryAggregation aggregation;

        private ContentsViewModel cvm;
        private HeaderViewModel hvm;
        private DmrViewModel dmrvm;

        private ContentType _currentContentType = ContentType.Movie;

        private Brush _CurrentBrush;

        public ViewType MovieViewType = ViewType.Tile;
        public ViewType PhotoViewType = ViewType.Tile;
        public ViewType MusicViewType = ViewType.Tile;

        /// <summary>
        /// These are the same colours SetBrush builds from hex strings: movie green, photo orange
        /// and music pink.
        /// </summary>
        private SolidColorBrush _movieDefaultColor = new SolidColorBrush(Color.FromArgb(0xFF, 0x7A, 0xC5, 0x24));
        private SolidColorBrush _photoDefaultColor = new SolidColorBrush(Color.FromArgb(0xFF, 0xFA, 0x9E, 0x02));
        private SolidColorBrush _musicDefaultColor = new SolidColorBrush(Color.FromArgb(0xFF, 0xEE, 0x7F, 0x80));

        private Visibility _movieVisible;

        private Visibility _photoVisible;

        private Visibility _musicVisible;

        private Visibility _explorerVisible;

        /// <summary>
        /// When true, ServerRemoved processes removals even while offline.
        /// </summary>
        public bool _WindowClosing = false;
        private bool _isOnline = true;
        /// <summary>
        /// Set while the offline dialog is open so a second network-loss event does not open
        /// another one.
        /// </summary>
        private bool IsShowCannotNetwork;
        /// <summary>
        /// Records that a resume happened while offline, so isUsingNetwork starts the refresh once
        /// the network returns.
        /// </summary>
        private bool IsOnlineReq = false;

        private LoggingMessageControl logger = LoggingMessageControl.Instance;
        /// <summary>
        /// True from the start of a renderer search until RendererSearchComplete. It blocks a
        /// second RefreshRenderer call and turns on the duplicate check in RendererAdded.
        /// </summary>
        public bool RendererRefresh = false;
        private bool serverRefresh = false;
        /// <summary>
        /// Watchdog created on first use by RefreshRenderer. It ticks every 2 seconds while
        /// ServerRefresh is true.
        /// </summary>
        private DispatcherTimer RefreshTextTimer;
        private int RefreshTextTimerCount = 0;
        /// <summary>
        /// Set once a full search-and-aggregation cycle ends. Until then RefreshRenderer does not
        /// call FindServers, because the initial search is still running.
        /// </summary>
        private bool StartFindServerCompleted = false;

        private delegate void DelegateZeroCountParameter();
        private DelegateZeroCountParameter ContentCheck;
        private DelegateZeroCountParameter delegateProgressbarHidden;

        private delegate void ContentItemsRemove(LibraryContainer lib);
        private ContentItemsRemove ItemRemove;

        private delegate void DelegateRemoveServerContentItems(Server server);

        private delegate void RemoveDMRDelegate();

        private delegate void RefreshRendererDelegate(bool b);

     
        /// <summary>
        /// Order matters: the managers and the aggregation must exist and be subscribed before
        /// RefreshLibrary starts discovery, and cvm and dmrvm must be built before they are linked
        /// at the end.
        /// </summary>
        public MainViewModel(Window win, ContentType contenttype)
        {
            _mainView = (MainView)win;
            ResourceDictionaryUtil.Resources = new System.Windows.ResourceDictionary();
            

            Subtitles.Instance.Init();

            ServerManager = new ServerManager();
            ServerManager.Observers.Add(this);
            RendererManager = new RendererManager();
            RendererManager.Observers.Add(this);

            aggregation = new LibraryAggregation();
            aggregation.ItemAdded += new EventHandler<LibraryAggregationEventArgs>(collection_ItemChanged);
            aggregation.ItemRemoved += new EventHandler<LibraryAggregationEventArgs>(collection_ItemChanged);
            aggregation.AggregationCompleted += new AggregationCompleted(AggregationCompleted_Callback);

            // In both branches servers from the first search are aggregated as they arrive,
            // because ServerAdded starts aggregation when ServerSearchCnt is 0 or FindServerOn is
            // false.
            if (OptionProperties.Instance.RefreshOnStatus == false)
            {
                FindServerOn = true;
                RefreshLibrary(true);
            }
            else
            {
                runTimerInterval = OptionProperties.Instance.RefreshIntervalVal;
                FindServerOn = false;
                RefreshLibrary(false);
            }
           

            NetworkChange.NetworkAvailabilityChanged += new NetworkAvailabilityChangedEventHandler(isUsingNetwork);
            SystemEvents.PowerModeChanged += new PowerModeChangedEventHandler(ChangeSystemMode);
            
            if (OptionProperties.Instance.SoundStatus == true)
                 PlaySound(Evravel.Properties.Resources._4pagechange);        //시작 Sound

            // Restores the per-type view layouts saved by SaveConditionProperties. Unknown or
            // missing values fall back to Tile.
            MovieViewType = XmlViewType("MovieViewType");
            PhotoViewType = XmlViewType("PhotoViewType");
            MusicViewType = XmlViewType("MusicViewType");

            // The header model is created first. The content type is assigned again at the end,
            // once cvm and dmrvm exist.
            HeaderViewModelSettings(win);
            hvm.CurrentContentType = contenttype;
            ContentViewModelSettings(win);
            DmrViewModelSettings(win);

            cvm.dmrViewModel = dmrvm;
            cvm.DmrItems = DmrItems;
            hvm.CurrentContentType = contenttype;
        }
        /// <summary>
        /// 상황에 따른 컨텐츠 갱신..
        /// </summary>
        private void ChangeSystemMode(object obj, PowerModeChangedEventArgs eArg)
        {
            // On resume the window is disabled for 5 seconds, and then renderers and servers are
            // refreshed, or the refresh is deferred until the network is back.
            PowerModes currentPowerMode = eArg.Mode;

            if (currentPowerMode == PowerModes.Resume)
            {
                FileLogger.Instance.Log(LogLevel.Info, "CurrentPowerMode == PowerModes.Resume");
                logger.LogMessage("XYZ==", "ChangeSystemMode =", eArg.Mode.ToString());

                DispatcherTimer timer = new DispatcherTimer();
                timer.Interval = new TimeSpan(0, 0, 5);

                _mainView.IsEnabled = false;
                timer.Tick += delegate(object s, EventArgs e)
                {
                    timer.Stop();
                    _mainView.IsEnabled = true;
                };
                timer.Start();

                if (IsOnline == true)
                {
                    // ServerRefresh is cleared first because RefreshRenderer only starts a server
                    // search when ServerRefresh is false. Clearing it also runs a count check on
                    // the UI thread if a refresh was active.
                    this.ServerRefresh = false;
                    this.RefreshRenderer(true);
                }
                else
                {
                    this.ServerRefresh = false;
                    IsOnlineReq = true;
                }
                
            }
            else if (currentPowerMode == PowerModes.StatusChange)
                FileLogger.Instance.Log(LogLevel.Info, "CurrentPowerMode == PowerModes.StatusChange");
            else
                this.ServerRefresh = false;
        }

        /// <summary>
        /// 네트워크 활성화 상태의 변경을 알려주는 이벤트
        /// </summary>
        private void isUsingNetwork(object obj, NetworkAvailabilityEventArgs eArg)
        {
            // NetworkChange can report the same state more than once, so only real transitions are
            // handled.
            if (IsOnline == eArg.IsAvailable)
                return;

            IsOnline = eArg.IsAvailable;
            
            FileLogger.Instance.Log(LogLevel.Info, "IsOnline Change : " + eArg.IsAvailable);


            if (IsOnline == true)
            {
                if (IsOnlineReq == true)
                {
                    IsOnlineReq = false;

                    this.ServerRefresh = false;
                    this.RefreshRenderer(true);
                }
            }
            else
            {
                // The dialog must be created on the UI thread, so it is marshalled through the
                // main view's dispatcher. The call blocks until the modal dialog closes, and only
                // then is any running batch aggregation aborted.
                _mainView.Dispatcher.Invoke(DispatcherPriority.Normal, new CannotNetworkWindowDlelgate(ShowNetworkWariningDelegate));
                CreateLibraryXmlRunnerAbort();
            }
        }

        private delegate void CannotNetworkWindowDlelgate();
        private void ShowNetworkWariningDelegate()
        {
            ShowNetworkWarining();
        }
 
        public bool IsOnline
        {
            get
            {
                return _isOnline;
            }
            set
            {
                _isOnline = value;
                OnPropertyChanged("IsOnline");
            }
        }

        public bool ShowNetworkWarining()
        {
            // Returns immediately when online or when the dialog is already open. Otherwise it
            // shows the modal warning and then reads the network state again, because it may have
            // changed while the dialog was open.
            if( !IsOnline && !IsShowCannotNetwork )
            {
                IsShowCannotNetwork = true;
                var CannotNetwork = new CannotNetwork();
                CannotNetwork.Owner = this._mainView;

                CannotNetwork.ShowDialog();

                IsOnline = NetworkInterface.GetIsNetworkAvailable();

                IsShowCannotNetwork = false;
                _mainView.Activate();
            }

            return IsOnline;
        }
        /// <summary>
        /// Resets the selected renderer's panel to PlayTo, then reports every renderer as removed.
        /// </summary>
        public void RemoveDmrList()
        {
            DMRItem dmr;
                if (dmrvm.CurrentDmr != null)
                    dmrvm.CurrentDmr.CurrentDmrViewType = DmrViewType.PlayTo;
                
                // The loop ends only when DmrItems is empty. RendererRemoved is the method in this
                // class that takes entries out of DmrItems when a removal is reported.
                while (true)
                {
                    dmr = DmrItems.FirstOrDefault();

                    if (dmr == null)
                        break;
                    else
                    {
                        RendererManager.ReportRemoval(dmr.Renderer);
                    }
                }
        }
        private void HeaderViewModelSettings( Window win )
        {
            hvm = new HeaderViewModel();
            hvm.MainViewModel = this;
            ((MainView)win).HeaderView.LayoutRoot.DataContext = hvm;
        }

        /// <summary>
        /// Connects the shared ContentsViewModel resource to the controls and views of the content
        /// area, then binds the layout root to it.
        /// </summary>
        private void ContentViewModelSettings( Window win )
        {
            ViewType viewType = GetViewType();

            // The view model instance comes from the view's resources, not from new, so the XAML
            // and this class share one object.
            cvm = (ContentsViewModel)((MainView)win).ContentView.FindResource("ContentsViewModelDataSource");

            ContentsView win_contentView = ((MainView)win).ContentView;
            cvm.mainViewModel = this;
            cvm.ContentViewWin = win_contentView;

            cvm.ContentsView = win_contentView.lvContentsArea;

            cvm.Progressbar = win_contentView.ContentsLoadCanvas;
            cvm.Progressbar.Visibility = Visibility.Visible;

            cvm.SortComboBox = win_contentView.cbSortBy;

            cvm.TileRadioButton = win_contentView.btnTile_RadioButton;
            cvm.ListRadioButton = win_contentView.btnList_RadioButton;
            cvm.GridRadioButton = win_contentView.btnGrid_RadioButton;

            // AttachToCollectionView sets the source from the current content type. If cvm has no
            // ContentInfo yet, its null checks skip the file count.
            cvm.ContentCollectionView = new CollectionViewSource();
            AttachToCollectionView(CurrentContentType);

            cvm.TileView = (ViewBase)win_contentView.FindResource("ContentsTileView");
            cvm.ListView = (ViewBase)win_contentView.FindResource("ContentsListView");
            cvm.MovieGridView = (ViewBase)win_contentView.FindResource("movie_ContentsGridView");
            cvm.PhotoGridView = (ViewBase)win_contentView.FindResource("photo_ContentsGridView");
            cvm.MusicGridView = (ViewBase)win_contentView.FindResource("music_ContentsGridView");
            ((GridView)cvm.MovieGridView).Columns.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(cvm.ListViewHeaderChanged);
            ((GridView)cvm.PhotoGridView).Columns.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(cvm.ListViewHeaderChanged);
            ((GridView)cvm.MusicGridView).Columns.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(cvm.ListViewHeaderChanged);

            // The grid views' column collections were hooked above so that cvm hears about header
            // changes. ChangeView then applies the saved layout for the current type.
            cvm.GridViewItemStyle = win_contentView.FindResource("gridViewItem") as Style;
            
            
            cvm.ChangeView(viewType);
            cvm.ContentInfo = (Evravel.Models.ContentInformation)((MainView)win).ContentView.FindResource("ContentInformation");
            ((MainView)win).ContentView.LayoutRoot.DataContext = cvm;
            
        }

        private void DmrViewModelSettings(Window win)
        {
            dmrvm = (DmrViewModel)((MainView)win).DMRView.FindResource("DmrViewModelDataSource");
            // The renderer list view is bound directly to DmrItems, so RendererAdded and
            // RendererRemoved appear without further wiring.
            dmrvm.DmrCollectionView.Source = DmrItems;

            dmrvm.MainViewModel = this;
            dmrvm.RefContentsViewModel = cvm;
        }
       
        #region Refresh
        /// <summary>
        /// Stops aggregation for every server and reports each as removed, holding the _servers
        /// lock for the whole loop.
        /// </summary>
        public void StopAggregation()
        {
            Server server;
            lock (_servers)
            {
                // Exits only once _servers is empty. ServerRemoved removes the entry when the
                // window is closing or the app is online.
                while (true)
                {
                    server = _servers.FirstOrDefault();

                    if (server == null)
                        break;
                    else
                    {
                        aggregation.StopAggregation(server, false);

                        ServerManager.ReportRemoval(server);
                    }
                }
            }
        }

        /// <summary>
        /// True while a server search and re-aggregation are running. Every set copies the value to
        /// cvm for the refresh indicator and raises PropertyChanged.
        /// </summary>
        public bool ServerRefresh
        {
            get
            {
                return serverRefresh;
            }
            set
            {
                // Only the change from true to false re-checks the displayed item count, on the UI
                // thread through Invoke, because the setter is also called from the batch thread.
                if (value == false && serverRefresh == true)
                {
                    ContentCheck = null;
                    ContentCheck += new DelegateZeroCountParameter(ContentItemsCountChecked);
                    _mainView.Dispatcher.Invoke(DispatcherPriority.Normal, ContentCheck);
                }

                serverRefresh = value;
                cvm.IsServerRefresh = value;
                cvm.RefreshTextState = value;
                OnPropertyChanged("ServerRefresh");
            }
        }

        /// <summary>
        /// Always starts a renderer search once online and not already searching. With
        /// bServerSearch set and no server refresh running, it also prepares and starts a full
        /// server re-scan.
        /// </summary>
        public void RefreshRenderer(bool bServerSearch)
        {
            FileLogger.Instance.Log(LogLevel.Info, "XYZ==RefreshRenderer = Clicked");

            if (IsOnline == false)
            {
                FileLogger.Instance.Log(LogLevel.Info, "RefreshRenderer (Parameter : " + bServerSearch + ") IsOnline False");
                return;
            }

            if (RendererRefresh == true)
                return;

            FileLogger.Instance.Log(LogLevel.Info, "XYZ==RefreshRenderer = Started");

            RendererRefresh = true;           
            RendererManager.FindRenderers();
         
            // A server re-scan is skipped while one is in progress, so overlapping requests only
            // refresh renderers.
            if (bServerSearch == true && ServerRefresh == false)
            {  
                if (RefreshTextTimer == null)
                {
                    RefreshTextTimer = new DispatcherTimer(DispatcherPriority.Background, _mainView.Dispatcher);
                    RefreshTextTimer.Interval = new TimeSpan(0, 0, 2);
                    RefreshTextTimer.Tick += (s, e) =>
                    {
                        // The counter goes up once per 2-second tick, so it passes 300 after about
                        // 600 seconds. At that point ServerRefresh is forced off and the next
                        // check stops the timer.
                        if (RefreshTextTimerCount > 300)
                            ServerRefresh = false;//10분이 지나면 강제로 종료  

                        if (ServerRefresh == false)
                        {
                            RefreshTextTimer.Stop();
                            RefreshTextTimerCount = 0;
                        }
                        else
                            RefreshTextTimerCount++;
                    };
                }

                // The timer is reset here so a previous run's count does not carry over into this
                // refresh.
                RefreshTextTimer.Stop();
                RefreshTextTimerCount = 0;
                
                // Invalid servers are collected under the lock first and handled afterwards,
                // because removing their items goes through the dispatcher.
                List<Server> RemoveServerCandidates = new List<Server>();
                lock(Servers)
                {
                    foreach (Server s in Servers)
                    {
                        if (!s.IsValid())
                            RemoveServerCandidates.Add(s);
                    }
                }

                foreach (Server server in RemoveServerCandidates)
                {                    
                    try
                    {
                        LibraryContainer libItem;
                        lock(Items)
                        {
                            // First throws when the server has no items, and the empty catch then
                            // skips that server.
                            libItem = Items.First(r => r.UniqueDeviceName.Equals(server.UniqueDeviceName));
                        }

                        if (libItem != null)
                        {
                            DelegateRemoveServerContentItems delRemoveServerItems = null;
                            delRemoveServerItems += RemoveServerContentItems;
                            _mainView.Dispatcher.Invoke(DispatcherPriority.Normal, delRemoveServerItems, server);
                        }
                    }
                    catch { }
                }

                //Search Server 중일때, 해당 Server 에 대한 Aggregation 이 진행 중일 때, Stop 시킨다.(파일 지워지면 다시 그리니깐.)
                if (createLibraryXmlRunner != null && createLibraryXmlRunner.IsAlive == true)
                    CreateLibraryXmlRunnerAbort();

                FindServerOn = true;

                // Every item is marked not valid. The coming aggregation pass sets Valid on items
                // it sees again, and AggregationCompleted_Callback removes the rest.
                lock(Items)
                {
                    for (int i = 0; i < Items.Count; i++)
                        Items[i].Valid = false;
                }
                ServerRefresh = true;

                RefreshTextTimer.Start();

                //Server Search
                if( StartFindServerCompleted == true )
                    ServerManager.FindServers();
            }
        }

        /// <summary>
        /// Removes all items of one server from Items and from the per-type collection matching
        /// each item, then refreshes the visible count and schedules a UI refresh.
        /// </summary>
        public void RemoveServerContentItems(Server server)
        {
            try
            {
                logger.LogMessage("QWE - RemoveServerContentItems : ", server.Name + "  :  " + server.UniqueDeviceName);

                List<LibraryContainer> itemDestroyList;

                // Matches are copied to a separate list before removing, so Items is not changed
                // while it is being enumerated.
                lock (Items)
                {
                    itemDestroyList = new List<LibraryContainer>();

                    foreach (LibraryContainer item in Items)
                    {
                        if (item.UniqueDeviceName.Equals(server.UniqueDeviceName))
                            itemDestroyList.Add(item);
                    }

                    foreach( LibraryContainer item in itemDestroyList)
                    {
                        Items.Remove(item);
                        if (item.IsVideoItem == true)
                        {
                            ContentMovieItems.Remove(item);
                        }
                        else if (item.IsPhotoItem == true)
                        {
                            ContentPhotoItems.Remove(item);
                        }
                        else if (item.IsMusicItem == true)
                        {
                            ContentMusicItems.Remove(item);
                        }
                    }
                }
            }
            catch { }

            // These run even if the removal threw, so the view count and the progress bar are
            // corrected in both cases.
            ContentItemsCountChecked();

            RefreshUITimer.Start();
        }

     
        /// <summary>
        /// Creates a DMRItem for a newly found renderer, linked to this model and to dmrvm, in the
        /// Ready state.
        /// </summary>
        public void RendererAdded(Renderer renderer)
        {
            // Duplicates by UniqueDeviceName are rejected only during a renderer refresh. When no
            // entry matches, First throws and the empty catch lets the add go ahead.
            if (RendererRefresh == true)
            {
                try
                {
                    DMRItem item = null;
                    lock (DmrItems)
                    {
                        item = DmrItems.First(r => r.Renderer.UniqueDeviceName.Equals(renderer.UniqueDeviceName));
                    }

                    if (item != null)
                        return;
                }
                catch
                {
                }
            }

            RendererListManager.Instance.AddRendererItem(renderer);

            DMRItem dmrItem = new DMRItem(renderer);
            dmrItem.PlayControlModel = new PlayControlViewModel(dmrItem);
            // The new renderer's play control starts with the content type the user is viewing,
            // matching what the CurrentContentType setter gives existing entries.
            dmrItem.PlayControlModel.CurrentContentType = CurrentContentType;            
            dmrItem.DmrModel = this.dmrvm;
            dmrItem.MainViewModel = this;            
            dmrItem.DmrViewState = DmrViewState.Ready;
            dmrItem.IsOnHold = false;

            _dmrItems.Add(dmrItem);
        }

        public void RendererRemoved(Renderer renderer)
        {
            // Looks through the application's windows for the MainView instance before handling
            // the removal.
            WindowCollection currentWindows = System.Windows.Application.Current.Windows;
            Window currentWindow = new Window();

            foreach (Window win in currentWindows)
            {
                if (win is MainView)
                    currentWindow = win as MainView;
            }
            
            if (currentWindow.Equals(null))
                return;

            DMRItem dmrItem = null;

            lock (DmrItems)
            {
                dmrItem = null;
                try
                {
                    // First throws when the renderer is not listed, and the catch leaves dmrItem
                    // null so nothing is removed.
                    dmrItem = DmrItems.First(r => r.Renderer.UniqueDeviceName.Equals(renderer.UniqueDeviceName));
                }
                catch { }

                if (dmrItem != null)
                {
                    try
                    {
                        // If the removed renderer's playlist is open, the panel switches back to
                        // PlayTo. The catch covers CurrentDmr being null.
                        if (dmrvm.CurrentDmr.CurrentDmrViewType == DmrViewType.PlayList && dmrvm.CurrentDmr.Renderer.UniqueDeviceName.Equals(dmrItem.Renderer.UniqueDeviceName))
                            dmrvm.CurrentDmr.CurrentDmrViewType = DmrViewType.PlayTo;
                    }
                    catch
                    { }

                    // The item is marked on hold before it leaves the list, and a removal sound
                    // plays when sound is enabled.
                    dmrItem.IsOnHold = true;

                    DmrItems.Remove(dmrItem);

                    if (OptionProperties.Instance.SoundStatus == true)
                        PlaySound(Evravel.Properties.Resources.Windows_Hardware_Remove);
                }
            }
        }

        /// <summary>
        /// Ends the renderer refresh, then reports removal for every listed renderer whose access
        /// check fails.
        /// </summary>
        public void RendererSearchComplete()
        {
            RendererRefresh = false;

            DMRItem dmrItem;

            lock(DmrItems)
            {
                dmrItem = null;
                try
                {
                    // An exception ends the check for the remaining renderers, because the empty
                    // catch is outside the loop.
                    for (short i = 0; i < DmrItems.Count; i++)
                    {
                        dmrItem = DmrItems[i];

                        if (!RendererManager.CheckAccess(dmrItem.Renderer.UniqueDeviceName))
                            RendererManager.ReportRemoval(dmrItem.Renderer);
                    }
                }
                catch { }                
            }   
        }
        #endregion

        #region Aggregation

        /// <summary>
        /// Does nothing while an aggregation is running. Otherwise it clears aggregated data and
        /// starts both server and renderer discovery. The parameter is not read here.
        /// </summary>
        private void RefreshLibrary(bool CacheDelete)
        {
            if (aggregation.IsProcessing())
                return;

            aggregation.ClearAll(false);
            ServerManager.FindServers();
            RendererManager.FindRenderers();
        }
        
        public void ServerAdded(Server server)
        {           
            // A server already listed under the same UniqueDeviceName is ignored, so repeated
            // announcements do not start a second aggregation.
            if(Servers.Where(s => s.UniqueDeviceName.Equals(server.UniqueDeviceName)).Count()==0)
            {
                logger.LogMessage("XYZ==", "ServerAdded =", server.UniqueDeviceName);

                lock (_servers)
                {
                    Servers.Add(server);
                }

                if (FindServerOn == true)
                {
                    // During the first search, each server is aggregated as soon as it appears.
                    // During later searches, it is left for the CreateLibraryXML batch, which
                    // ServerSearchComplete starts.
                    if (ServerSearchCnt == 0)
                    {
                        BackgroundWorker server_bd = new BackgroundWorker();
                        server_bd.DoWork += delegate(object s, DoWorkEventArgs e)
                        {
                            aggregation.StartAggregation(server);                           
                        };
                        server_bd.RunWorkerAsync();
                    }
                }
                else
                {
                    // With FindServerOn false the server appeared outside a requested search, so
                    // it is aggregated at once. BackgroundWorker keeps the long aggregation off
                    // the callback thread.
                    BackgroundWorker server_bd = new BackgroundWorker();
                    server_bd.DoWork += delegate(object s, DoWorkEventArgs e)
                    {
                        aggregation.StartAggregation(server);                        
                    };
                    server_bd.RunWorkerAsync();
                }
            }
        }       

        public void ServerRemoved(Server server)
        {
            // Removals reported while offline are ignored, so the library stays intact during a
            // network outage unless the window is closing.
            if (_WindowClosing || IsOnline)
            { 
                logger.LogMessage("XYZ==", "ServerRemoved =", server.UniqueDeviceName, " /", server.Name);

                Server s = null;

                try
                {
                    // First throws when no server matches, and the empty catch leaves s null so
                    // nothing is removed.
                    s = this._servers.First(r => r.UniqueDeviceName.Equals(server.UniqueDeviceName));
                }
                catch
                {

                }

                if (s != null)
                {
                    RemoveServerItems(s);

                    lock (_servers)
                    {
                        _servers.Remove(s);
                    }
                }
            }
        }

     
        /// <summary>
        /// Removes the server's items one at a time from the per-type collections and from Items.
        /// </summary>
        private void RemoveServerItems(Server server)
        {
            LibraryContainer item = null;
            try
            {
                logger.LogMessage("XYZ==", "RemoveServerItems SERVER NAME =", server.Name);
                item = Items.First(r => r.UniqueDeviceName.Equals(server.UniqueDeviceName));

                // The loop has no normal exit: First throws InvalidOperationException once no item
                // of this server is left, and the catch ends it, logging that message.
                while (item != null)
                {
                    RemoveItems(item);
                    lock (Items)
                    {
                        Items.Remove(item);
                    }
                    item = Items.First(r => r.UniqueDeviceName.Equals(server.UniqueDeviceName));
                }
            }
            catch (Exception e)
            {
                logger.LogMessage("XYZ==", "RemoveServerItems fail [Etc] =", e.Message);
            }
        }
        
        /// <summary>
        /// Called when a server search finishes. The first completion only arms the UI refresh
        /// timer, because items were already aggregated as servers arrived. Later completions start
        /// the sequential batch thread.
        /// </summary>
        public void ServerSearchComplete()
        {
            try
            {
                FindServerOn = false;
                ServerSearchCnt++;

                if (ServerSearchCnt == 1)
                {
                    // The handler is attached only on the first completion so repeated searches do
                    // not add duplicate tick handlers.
                    RefreshUITimer.Tick += new EventHandler(RefreshUITimer_Tick);
                    RefreshUITimer.Interval = new TimeSpan(0, 0, 1);
                }
                else
                {
                    // A new batch starts only if none is running. serverCount is reset so
                    // CreateLibraryXML takes a fresh snapshot starting at index 0.
                    if (createLibraryXmlRunner == null || createLibraryXmlRunner.IsAlive == false)
                    {
                        logger.LogMessage("XYZ==", "[ServerSearchComplete_Start]", "");
                        serverCount = 0;

                        b_createLibraryXmlRunnerAbort = false;
                        ThreadStart ts = new ThreadStart(CreateLibraryXML);
                        createLibraryXmlRunner = new Thread(ts);
                        createLibraryXmlRunner.IsBackground = true;
                        createLibraryXmlRunner.Start();
                    }
                }

                // Saves the UniqueDeviceName of every current server through UserSettings after
                // each search.
                string[] serverList = new string[Servers.Count];
                lock (Servers)
                {
                    int i = 0;
                    foreach (Server s in Servers)
                    {
                        serverList[i] = s.UniqueDeviceName;
                        i++;
                    }
                }
                UserSettings.Instance.saveDMSLIST(serverList);
            }
            catch { }
            finally
            {
                // With no servers, no aggregation callback will ever arrive, so the completion
                // flags and the progress bar are settled here instead.
                if(Servers.Count.Equals(0))
                {
                    StartFindServerCompleted = true;
                    ServerRefresh = false;

                    cvm.Progressbar.Visibility = Visibility.Hidden;
                }
                
            }
        }

       /// <summary>
       /// Sets the abort flag, aborts the batch thread and sets the event, so a wait that is still
       /// pending is released.
       /// </summary>
       public void CreateLibraryXmlRunnerAbort()
       {
           if (createLibraryXmlRunner != null && createLibraryXmlRunner.IsAlive == true)
            {
                b_createLibraryXmlRunnerAbort = true;
                createLibraryXmlRunner.Abort();
                isAggregationCompletedEvent.Set();
            }
       }

       /// <summary>
       /// Runs when one server's aggregation finishes. On later searches it removes that server's
       /// items that were not revalidated, then advances the batch and releases CreateLibraryXML.
       /// </summary>
       public void AggregationCompleted_Callback(Server server)
       {
           logger.LogMessage("XYZ==", "[Aggregation] Server Name =", server.Name);

               if (ServerSearchCnt > 1)
               {
                   try
                   {
                       List<LibraryContainer> itemDestroyList = new List<LibraryContainer>();
                       // Revalidation rule, for example: item A reported again was marked Valid
                       // and is reset to false for the next pass, while item B not reported stays
                       // false and is removed here.
                       foreach (LibraryContainer item in Items.Where(item => item.UniqueDeviceName.Equals(server.UniqueDeviceName)))
                       {
                           if (item.Valid == false)
                           {
                               RemoveItems(item);
                               itemDestroyList.Add(item);
                           }
                           else
                           {
                               item.Valid = false;
                           }
                       }

                       lock (Items)
                       {
                           foreach (LibraryContainer item in itemDestroyList)
                           {
                               FileLogger.Instance.Log(LogLevel.Info, "QWE==[Content Valid == False(Item Remove)]->" + item.Title);
                               Items.Remove(item);
                           }

                           RefreshUITimer.Start();
                       }
                   }
                   catch { }
               }

           // Incrementing before Set matters: CreateLibraryXML wakes and compares serverCount with
           // the index it started, and that index now differs by one.
           serverCount++;
           FileLogger.Instance.Log(LogLevel.Info, "XYZ==DMS->" + server.Name);
           FileLogger.Instance.Log(LogLevel.Info, "XYZ==[item count after aggregation]->" + Items.Count.ToString());
           FileLogger.Instance.Log(LogLevel.Info, "XYZ==[movie item count after aggregation]->" + ContentMovieItems.Count.ToString());
           FileLogger.Instance.Log(LogLevel.Info, "XYZ==[photo item count after aggregation]->" + ContentPhotoItems.Count.ToString());
           FileLogger.Instance.Log(LogLevel.Info, "XYZ==[music item count after aggregation]->" + ContentMusicItems.Count.ToString());
           isAggregationCompletedEvent.Set();

           // Only outside the batch thread (it is null until the second search completes): once
           // every listed server has reported, all items are marked invalid and another server
           // search is requested.
           if (serverCount >= Servers.Count && createLibraryXmlRunner == null)
           {
               serverCount = 0;

               lock (Items)
               {
                   foreach (LibraryContainer item in Items)
                       item.Valid = false;
               }

               ServerManager.FindServers();
           }
       }

        /// <summary>
        /// Background batch that aggregates a snapshot of the servers strictly one after another,
        /// then removes items of invalid servers and closes the refresh on the UI thread.
        /// </summary>
        private void CreateLibraryXML()
        {
            
            // The snapshot is filled only when serverCount is 0, which ServerSearchComplete
            // ensures before starting the thread. Servers added later wait for the next batch.
            Server[] currentServers = new Server[Servers.Count];
            if (serverCount == 0)
            {
                lock (Servers)
                {
                    for (short i = 0; i < Servers.Count; i++)
                        currentServers[i] = Servers[i];
                }
            }
            
            int startedServerCnt = -1;

            // Example with three servers where index 1 is invalid: start 0 and wait; the callback
            // sets serverCount to 1; server 1 is skipped and serverCount becomes 2; start 2 and
            // wait; the callback sets it to 3 and the loop ends.
            while (serverCount < currentServers.Length)
            {
                if (b_createLibraryXmlRunnerAbort)
                {
                    isAggregationCompletedEvent.Set();
                    return;
                }
                if (IsOnline == false)
                {
                    isAggregationCompletedEvent.Set();
                    break;
                }

                // startedServerCnt remembers which index was already started, so an aggregation is
                // started once per index even if the loop spins.
                if (startedServerCnt != serverCount)
                {
                    startedServerCnt = serverCount;

                    if (serverCount >= currentServers.Length)
                    {
                        isAggregationCompletedEvent.Set();
                        break;
                    }

                    Server server = currentServers[serverCount];

                    if (server.IsValid() == true)
                    {
                        // The server's previous results are cleared before aggregating again. The
                        // thread then blocks until AggregationCompleted_Callback or an abort sets
                        // the event.
                        aggregation.ClearServer(server, true);
                        logger.LogMessage("XYZ==", "[ServerAggregationName]==", server.Name);
                        logger.LogMessage("XYZ==", "[ServerAggregationCnt]==", serverCount.ToString());
                        aggregation.StartAggregation(server);

                        isAggregationCompletedEvent.WaitOne();
                    }
                    else
                    {
                        serverCount++;
                    }
                }
            }

            // Reset so AggregationCompleted_Callback and the next batch start from zero.
            serverCount = 0;

            List<Server> RemoveServerCandidates;

            // Invalid servers are collected under the lock and their items removed on the UI
            // thread through RemoveServerContentItems. A server without items makes First throw,
            // and the catch skips it.
            lock (Servers)
            {
                RemoveServerCandidates = new List<Server>();
                foreach (Server s in Servers)
                {
                    if (!s.IsValid())
                        RemoveServerCandidates.Add(s);
                }
            }

            foreach (Server server in RemoveServerCandidates)
            {
                try
                {
                    LibraryContainer libItem;
                    lock (Items)
                    {
                        libItem = Items.First(r => r.UniqueDeviceName.Equals(server.UniqueDeviceName));
                    }

                    if (libItem != null)
                    {
                        DelegateRemoveServerContentItems delRemoveServerItems = null;
                        delRemoveServerItems += RemoveServerContentItems;
                        _mainView.Dispatcher.Invoke(DispatcherPriority.Normal, delRemoveServerItems, server);
                    }
                }
                catch { }
            }

            // Count checking and hiding the progress bar touch controls, so both are invoked on
            // the UI dispatcher and block this thread until done.
            ContentCheck = null;
            ContentCheck += new DelegateZeroCountParameter(ContentItemsCountChecked);
            _mainView.Dispatcher.Invoke(DispatcherPriority.Normal, ContentCheck);

            delegateProgressbarHidden = null;
            delegateProgressbarHidden += new DelegateZeroCountParameter(ProgressbarHidden);
            _mainView.Dispatcher.Invoke(DispatcherPriority.Normal, delegateProgressbarHidden);

            RefreshUITimer.Start();
            RefreshUITimer.Start();

            // Marks the first full cycle complete so later refreshes may call FindServers, and
            // clears ServerRefresh, which also runs a count check.
            StartFindServerCompleted = true;
            ServerRefresh = false;

            logger.LogMessage("XYZ==", "[ServerSearchComplete_End]", "");
            // This runs on createLibraryXmlRunner itself, which is still alive, so the call sets
            // the abort flag and the event and then aborts the current thread, ending it here.
            CreateLibraryXmlRunnerAbort();
        }

        private void ProgressbarHidden()
        {
            cvm.Progressbar.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Only the collection for the current content type is compared with what the list shows,
        /// and its count is written to ContentInfo.
        /// </summary>
        public void ContentItemsCountChecked()
        {
            //실제 Server에 Element가 있을때, UI에 표지되는 항목의 유무 확인을 위한 체크 메소드
            if (this.CurrentContentType == ContentType.Movie)
            {
                if (ContentMovieItems.Count != cvm.ContentViewWin.lvContentsArea.Items.Count)
                {
                    // Switching the source to an empty collection and back forces the list to
                    // rebuild its items from the real collection when the two counts differ.
                    cvm.ContentCollectionView.Source = new ObservableCollection<LibraryContainer>();      //nullify the view 
                    cvm.ContentViewWin.lvContentsArea.Items.Refresh();                                  //refresh datagrid

                    cvm.ContentCollectionView.Source = ContentMovieItems;      //restore collection view
                    cvm.ContentViewWin.lvContentsArea.Items.Refresh();                                  //refresh datagrid
                }

                cvm.ContentInfo.NumberOfCount_Files = ContentMovieItems.Count;
            }
            if (this.CurrentContentType == ContentType.Photo)
            {
                if (ContentPhotoItems.Count != cvm.ContentViewWin.lvContentsArea.Items.Count)
                {
                    cvm.ContentCollectionView.Source = new ObservableCollection<LibraryContainer>();      //nullify the view 
                    cvm.ContentViewWin.lvContentsArea.Items.Refresh();                                  //refresh datagrid

                    cvm.ContentCollectionView.Source = ContentPhotoItems;      //restore collection view  
                    cvm.ContentViewWin.lvContentsArea.Items.Refresh();                                  //refresh datagrid
                }

                cvm.ContentInfo.NumberOfCount_Files = ContentPhotoItems.Count;
            }

            if (this.CurrentContentType == ContentType.Music)
            {
                if (ContentMusicItems.Count != cvm.ContentViewWin.lvContentsArea.Items.Count)
                {
                    cvm.ContentCollectionView.Source = new ObservableCollection<LibraryContainer>();      //nullify the view 
                    cvm.ContentViewWin.lvContentsArea.Items.Refresh();                                  //refresh datagrid
                    cvm.ContentCollectionView.Source = ContentMusicItems;      //restore view
                    cvm.ContentViewWin.lvContentsArea.Items.Refresh();                                  //refresh datagrid
                }

                cvm.ContentInfo.NumberOfCount_Files = ContentMusicItems.Count;
            }
        }

        /// <summary>
        /// One-shot refresh after items change. While offline it returns before stopping, so the
        /// timer keeps ticking until the network is back.
        /// </summary>
        void RefreshUITimer_Tick(object sender, EventArgs e)
        {
            try
            {
                if (IsOnline == false)
                    return;

                ProgressBarShowControl(false);

                RefreshUITimer.Stop();

                // Reassigns the selected combo item to itself and updates its layout twice,
                // pumping pending Windows Forms messages between the passes. Exceptions, such as a
                // null selection, are swallowed.
                cvm.ComboboxSelectedItem = cvm.ComboboxSelectedItem;
                cvm.ComboboxSelectedItem.UpdateLayout();
                System.Windows.Forms.Application.DoEvents();
                cvm.ComboboxSelectedItem = cvm.ComboboxSelectedItem;
                cvm.ComboboxSelectedItem.UpdateLayout();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Handles both ItemAdded and ItemRemoved, but acts only when the event carries a NewItem.
        /// </summary>
        private void collection_ItemChanged(object sender, LibraryAggregationEventArgs e)
        {
            if (e.NewItem != null)
            {
                try
                {

                    // An item already present with the same UniqueDeviceName and Id is only marked
                    // Valid, which keeps it through the current pass, and the new object is
                    // discarded.
                    foreach (LibraryContainer item in Items.Where(item => item.UniqueDeviceName.Equals(e.NewItem.UniqueDeviceName) && item.Id.Equals(e.NewItem.Id)))
                    {
                        item.Valid = true;
                        return;
                    }
                }
                catch { }

                LibraryContainer libraryContainer = e.NewItem;
                libraryContainer.Valid = true;

                // Items and the per-type collections are bound to the UI, so the add runs
                // synchronously on the application dispatcher.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(delegate()
                {                    
                    // During the first search the earlier check is trusted and the item is added
                    // directly. Later searches check again inside the dispatcher call, because
                    // other items may have been added in the meantime.
                    if (ServerSearchCnt <= 1)
                    {
                        lock (Items)
                        {
                            Items.Add(libraryContainer);
                        }

                        DistributeItems(libraryContainer);                       
                        ProgressBarShowControl(false);                        
                        
                    }
                    else
                    {
                        LibraryContainer lib = null;
                        try
                        {
                            // First throws when nothing matches, and the catch leaves lib null so
                            // the item is added.
                            lib = Items.First(r => r.Id.Equals(libraryContainer.Id) && r.UniqueDeviceName.Equals(libraryContainer.UniqueDeviceName));
                        }
                        catch { }

                        if (lib == null)
                        {
                            lock (Items)
                            {
                                Items.Add(libraryContainer);
                            }

                            DistributeItems(libraryContainer);                            
                            ProgressBarShowControl(false);
                        }
                    }
                }), new object[0]);
            }
        }

        /// <summary>
        /// Collapsed, not Hidden, is used here, so the progress bar gives up its layout space.
        /// </summary>
        private void ProgressBarShowControl(bool visible)
        {
            if (!visible)
                cvm.Progressbar.Visibility = Visibility.Collapsed;
            else
                cvm.Progressbar.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Adds the item to the collection for its type, checking video, then photo, then music,
        /// and updates the shown count only if that type is on screen. An item of none of these
        /// types stays only in Items.
        /// </summary>
        private void DistributeItems(LibraryContainer libraryContainer)
        {
            if (libraryContainer.IsVideoItem)
            {
                ContentMovieItems.Add(libraryContainer);
                if (CurrentContentType == ContentType.Movie && cvm.ContentInfo != null)
                    cvm.ContentInfo.NumberOfCount_Files = ContentMovieItems.Count;
            }
            else if (libraryContainer.IsPhotoItem)
            {
                // Photos get the slideshow timeout as their duration text. For example, 5 seconds
                // formats as "0:00:05.000".
                libraryContainer.Duration = TimeSpan.FromSeconds(UserSettings.Instance.SlideShowTimeout).ToString(@"h\:mm\:ss\.fff");
                ContentPhotoItems.Add(libraryContainer);
                if (CurrentContentType == ContentType.Photo && cvm.ContentInfo != null)
                    cvm.ContentInfo.NumberOfCount_Files = ContentPhotoItems.Count;
            }
            else if (libraryContainer.IsMusicItem)
            {
                ContentMusicItems.Add(libraryContainer);
                if (CurrentContentType == ContentType.Music && cvm.ContentInfo != null)
                    cvm.ContentInfo.NumberOfCount_Files = ContentMusicItems.Count;
            }
        }

        /// <summary>
        /// Removes an item from its per-type collection on the UI thread and refreshes the shown
        /// count. Items itself is left to the caller.
        /// </summary>
        private void RemoveItems(LibraryContainer libraryContainer)
        {
            try
            {
                ItemRemove = null;

                if (libraryContainer.IsVideoItem)
                {                    
                    // Called directly on the UI thread, because calling Invoke from there is not
                    // needed. From other threads the removal is marshalled and this thread blocks
                    // until it is done.
                    if (_mainView.Dispatcher.Thread != Thread.CurrentThread)
                    {
                        ItemRemove += new ContentItemsRemove(ContentMovieItemsRemove);
                        _mainView.Dispatcher.Invoke(DispatcherPriority.Normal, ItemRemove, libraryContainer);
                    }
                    else
                    {
                        ContentMovieItemsRemove(libraryContainer);
                    }
                           

                    if (this.CurrentContentType == ContentType.Movie && cvm.ContentInfo != null)
                        cvm.ContentInfo.NumberOfCount_Files = ContentMovieItems.Count;
                }

                else if (libraryContainer.IsPhotoItem)
                {
                   
                    if (_mainView.Dispatcher.Thread != Thread.CurrentThread)
                    {
                        ItemRemove += new ContentItemsRemove(ContentPhotoItemsRemove);
                        _mainView.Dispatcher.Invoke(DispatcherPriority.Normal, ItemRemove, libraryContainer);
                    }
                    else
                    {
                        ContentPhotoItemsRemove(libraryContainer);
                    }

                    if (CurrentContentType == ContentType.Photo && cvm.ContentInfo != null)
                        cvm.ContentInfo.NumberOfCount_Files = ContentPhotoItems.Count;

                }
                else if (libraryContainer.IsMusicItem)
                {
                    if (_mainView.Dispatcher.Thread != Thread.CurrentThread)
                    {
                        ItemRemove += new ContentItemsRemove(ContentMusicItemsRemove);
                        _mainView.Dispatcher.Invoke(DispatcherPriority.Normal, ItemRemove, libraryContainer);
                    }
                    else
                    {
                        ContentMusicItemsRemove(libraryContainer);
                    }


                    if (CurrentContentType == ContentType.Music && cvm.ContentInfo != null)
                        cvm.ContentInfo.NumberOfCount_Files = ContentMusicItems.Count;
                }
            }
            catch (Exception e)
            {
                logger.LogMessage("XYZ==", "RemoveItems failed =", libraryContainer.Title);
                logger.LogMessage("XYZ==", "RemoveItems failed ex =", e.Message);
            }
        }

        private void ContentMovieItemsRemove(LibraryContainer lib)
        {
            ContentMovieItems.Remove(lib);
        }

        private void ContentPhotoItemsRemove(LibraryContainer lib)
        {
            ContentPhotoItems.Remove(lib);
        }

        private void ContentMusicItemsRemove(LibraryContainer lib)
        {
            ContentMusicItems.Remove(lib);
        }
        #endregion

        #region ContentsViewModel
        //Source를 변경하는 CollectionViewSource 메소드에 대한 호출
        private void AttachToCollectionView(ContentType currentContentType)
        {
            // Points the shared collection view at the collection for the given type and updates
            // the file count when ContentInfo exists. Other types leave the source unchanged.
            if (currentContentType == ContentType.Movie)
            {
                cvm.ContentCollectionView.Source = ContentMovieItems;

                if (cvm.ContentInfo != null)
                    cvm.ContentInfo.NumberOfCount_Files = ContentMovieItems.Count;
            }
            else if (currentContentType == ContentType.Photo)
            {
                cvm.ContentCollectionView.Source = ContentPhotoItems;

                if (cvm.ContentInfo != null)
                    cvm.ContentInfo.NumberOfCount_Files = ContentPhotoItems.Count;
            }
            else if (currentContentType == ContentType.Music)
            {
                cvm.ContentCollectionView.Source = ContentMusicItems;

                if (cvm.ContentInfo != null)
                    cvm.ContentInfo.NumberOfCount_Files = ContentMusicItems.Count;
            }
            
            
        }
        
        public ContentType CurrentContentType
        {
            get
            {
                return _currentContentType;
            }

            // The new type is pushed to cvm (source and saved layout) and to dmrvm and every
            // renderer's play control, then the brush is rebuilt and both properties are
            // announced.
            set
            {
                _currentContentType = value;
                
                if (cvm != null)
                {
                    cvm.CurrentContentType = _currentContentType;
                    AttachToCollectionView(_currentContentType);
                    cvm.ChangeView(GetViewType());
                }

                if (dmrvm != null)
                {
                    dmrvm.CurrentContentType = _currentContentType;
                    dmrvm.DefaultBrush = this.DefaultBrush;
                    lock (_dmrItems)
                    {
                        foreach (DMRItem dmritem in _dmrItems)
                        {
                            dmritem.PlayControlModel.CurrentContentType = _currentContentType;
                            dmritem.ContentTypeText = dmrvm.ContentTypeText;
                        }
                    }
                }

                CurrentBrush = SetBrush();
                OnPropertyChanged("CurrentBrush");
                OnPropertyChanged("CurrentContentType");
            }
        }

        /// <summary>
        /// Builds a solid brush from an "#AARRGGBB" string through GetColorFromHexString.
        /// </summary>
        private Brush CreateBrush(string color)
        {
            return (new SolidColorBrush(GetColorFromHexString(color)));
        }

        /// <summary>
        /// Types other than Movie, Photo and Music get a fourth colour.
        /// </summary>
        private System.Windows.Media.Brush SetBrush()
        {
            switch(_currentContentType)
            {
                case ContentType.Movie:                    
                    return CreateBrush("#FF7AC524");   
                case ContentType.Photo:                   
                    return CreateBrush("#FFFA9E02");       
                case ContentType.Music:
                    return CreateBrush("#FFEE7F80");
                default:                   
                    return CreateBrush("#FF9d7Fee");      
            }
        }

        //Brush 색 변경시 필요한 FromHexString 메소드를 Color로 Convert 해줌
        private Color GetColorFromHexString(string s)
        {
            // After the '#' is removed, four two-digit hex pairs are read as A, R, G, B. For
            // example, "FF7AC524" gives 255, 122, 197, 36. A string shorter than eight characters
            // makes Substring throw.
            s = s.Replace("#", string.Empty);
            byte A, R, G, B;

            A = Convert.ToByte(s.Substring(0, 2), 16);
            R = Convert.ToByte(s.Substring(2, 2), 16);
            G = Convert.ToByte(s.Substring(4, 2), 16);
            B = Convert.ToByte(s.Substring(6, 2), 16);

            return Color.FromArgb(A, R, G, B);
        }

        /// <summary>
        /// Setting this raises no notification; the CurrentContentType setter announces
        /// CurrentBrush itself after assigning it.
        /// </summary>
        public Brush CurrentBrush
        {
            get { return _CurrentBrush; }
            set
            {
                _CurrentBrush = value;
            }
        }
        #endregion

        //Main화면에 Device Image List를 구분하는 용도로 사용됨
        #region Visibility
        public Visibility MovieVisible
        {
            get
            {
                return _movieVisible;
            }
            set
            {
                _movieVisible = value;
                OnPropertyChanged("MovieVisible");
            }
        }

        public Visibility PhotoVisible
        {
            get
            {
                return _photoVisible;
            }
            set
            {
                _photoVisible = value;
                OnPropertyChanged("PhotoVisible");
            }
        }

        public Visibility MusicVisible
        {
            get
            {
                return _musicVisible;
            }
            set
            {
                _musicVisible = value;
                OnPropertyChanged("MusicVisible");
            }
        }

        public Visibility ExplorerVisible
        {
            get
            {
                return _explorerVisible;
            }
            set
            {
                _explorerVisible = value;
                OnPropertyChanged("ExplorerVisible");
            }
        }
        #endregion

        //Content를 선택하지 않았을 때, Defalut Color 표현을 위해 On Off용으로 사용
        #region DynamicResouceColor
        public SolidColorBrush DefaultBrush
        {
            get
            {
                // Any type other than Movie, Photo or Music uses the movie colour.
                if (_currentContentType == ContentType.Movie)
                    return _movieDefaultColor;
                else if (_currentContentType == ContentType.Photo)
                    return _photoDefaultColor;
                else if (_currentContentType == ContentType.Music)
                    return _musicDefaultColor; 
                else
                    return _movieDefaultColor;
            }
        }
        #endregion

        /// <summary>
        /// Logs the exception and shows its stack trace in a blocking message box titled with its
        /// message.
        /// </summary>
        public void SetError(Exception e)
        {
            FileLogger.Instance.Log(LogLevel.Error, e);
            System.Windows.MessageBox.Show(e.StackTrace, e.Message, MessageBoxButton.OK);
        }

        // Playback Error Message
        public void SetError(StandardError eCode)
        {
            // Starts with the generic text, so error codes not listed below still produce a
            // message. The resource key selects the localized text.
            var errorMessage = (string)ResourceDictionaryUtil.Resources["ErrorText_Generic"];
            switch (eCode)
            {
                case StandardError.SEC_TGTERROR_Play_Failed:
                    errorMessage = (string)ResourceDictionaryUtil.Resources["ErrorText_Play"];
                    break;
                case StandardError.SEC_TGTERROR_Pause_Failed:
                    errorMessage = (string)ResourceDictionaryUtil.Resources["ErrorText_Pause"];
                    break;
                case StandardError.SEC_TGTERROR_Stop_Failed:
                    errorMessage = (string)ResourceDictionaryUtil.Resources["ErrorText_Stop"];
                    break;
                case StandardError.SEC_TGTERROR_Seek_Failed:
                    errorMessage = (string)ResourceDictionaryUtil.Resources["ErrorText_Seek"];
                    break;
                case StandardError.SEC_TGTERROR_Volume_Failed:
                    errorMessage = (string)ResourceDictionaryUtil.Resources["ErrorText_Volume"];
                    break;
                case StandardError.SEC_TGTERROR_Unable_To_Play:
                    errorMessage = (string)ResourceDictionaryUtil.Resources["ErrorText_Format"];
                    break;
                default:
                    break;
            }
            // A new instance always differs from the current one, so the property raises
            // PropertyChanged on every error.
            this.InformationErrorViewModel = new InformationErrorViewModel(errorMessage);                                    
        }
             
        private InformationErrorViewModel _informationErrorViewModel = new InformationErrorViewModel(null);
        public InformationErrorViewModel InformationErrorViewModel
        {
            get { return _informationErrorViewModel; }
            set
            {
                if (_informationErrorViewModel != value)
                {
                    _informationErrorViewModel = value;
                    OnPropertyChanged("InformationErrorViewModel");
                }
            }
        }
                
        /// <summary>
        /// SoundPlayer.Play returns without waiting for playback, and any failure, such as an
        /// unreadable stream, is swallowed.
        /// </summary>
        public void PlaySound(System.IO.Stream stream)
        {
            try
            {                                
                SoundPlayer simpleSound = new SoundPlayer(stream);
                simpleSound.Play();                              
            }
            catch (Exception e)
            {

            }
        }

        public void PlaySound(string path)
        {
            try
            {
                SoundPlayer simpleSound = new SoundPlayer(path);
                simpleSound.Play();
            }
            catch (Exception e)
            {

            }
        }

        //사용자 관점 Type에 따라 노출되는 View를 다르게
        private ViewType GetViewType()
        {
            OptionProperties optionProperties = OptionProperties.Instance;

            // Returns the remembered layout for the current type. Tile is the fallback for any
            // other type.
            if (this.CurrentContentType == ContentType.Movie)
            {
                return MovieViewType;
            }
            else if (this.CurrentContentType == ContentType.Photo)
            {
                return PhotoViewType;
            }
            else if (this.CurrentContentType == ContentType.Music)
            {
                return MusicViewType;
            }

            return ViewType.Tile;
        }

        //사용자에의해 선택된 Content의 ViewType을 저장
        public void SaveViewType()
        {
            OptionProperties optionProperties = OptionProperties.Instance;

            // Stores the layout shown by cvm under the current type. The value reaches the options
            // only when SaveConditionProperties runs.
            if (this.CurrentContentType == ContentType.Movie)
            {

                MovieViewType = cvm.CurrentViewType;
            }
            else if (this.CurrentContentType == ContentType.Photo)
            {
                PhotoViewType = cvm.CurrentViewType;
            }
            else if (this.CurrentContentType == ContentType.Music)
            {
                MusicViewType = cvm.CurrentViewType;
            }
        }

        /// <summary>
        /// Maps a stored option string to a layout. An unrecognized value, or an exception such as
        /// a missing value, gives Tile.
        /// </summary>
        private ViewType XmlViewType(string contentType)
        {
            try
            {
                string contentTypeName = OptionProperties.Instance.GetStringOptionProperties(contentType);
                if (contentTypeName.Equals("Tile") == true)
                    return ViewType.Tile;
                else if (contentTypeName.Equals("List") == true)
                    return ViewType.List;
                else if (contentTypeName.Equals("Grid") == true)
                    return ViewType.Grid;
            }
            catch
            {
            }

            return ViewType.Tile;
        }

        /// <summary>
        /// Writes the enum names Tile, List or Grid, which are exactly the strings XmlViewType
        /// reads back.
        /// </summary>
        public void SaveConditionProperties()
        {            
            OptionProperties.Instance.SetStringOptionProperties("MovieViewType", MovieViewType.ToString());
            OptionProperties.Instance.SetStringOptionProperties("PhotoViewType", PhotoViewType.ToString());
            OptionProperties.Instance.SetStringOptionProperties("MusicViewType", MusicViewType.ToString());
        }

        /// <summary>
        /// Stops playback on every renderer. An exception ends the loop for the remaining
        /// renderers, because the catch is outside it.
        /// </summary>
        public void StopAll()
        {
            try
            {
                foreach (DMRItem dmr in DmrItems)
                {
                    dmr.PlayControlModel.StopAction(false);
                }
            }
            catch { }
        }

        public MainView _mainView;
        public MainView mainView { get { return _mainView; } }

        #region Interface
        public void DragShadowEnable()
        {
            try
            {
                DropShadowEffect ds = new DropShadowEffect();
                Color uiColor = default(Color);
                // The drop target's fill and glow use the current type's colour. For any other
                // type, no fill is set and the shadow keeps the default Color value.
                if (this.CurrentContentType == ContentType.Movie)
                {
                    uiColor = (Color)ColorConverter.ConvertFromString("#FF7AC524");
                    mainView.rect_dropShadow.Fill = new SolidColorBrush(uiColor);
                }
                else if (this.CurrentContentType == ContentType.Music)
                {
                    uiColor = (Color)ColorConverter.ConvertFromString("#FFEE7F80");
                    mainView.rect_dropShadow.Fill = new SolidColorBrush(uiColor);
                }
                else if (this.CurrentContentType == ContentType.Photo)
                {
                    uiColor = (Color)ColorConverter.ConvertFromString("#FFFA9E02");
                    mainView.rect_dropShadow.Fill = new SolidColorBrush(uiColor);
                }

                // A shadow depth of -1 with a 15 blur makes the coloured glow show around the
                // rectangle during a drag.
                ds.Color = uiColor;
                ds.BlurRadius = 15;
                ds.Direction = 315;
                ds.Opacity = 1.0;
                ds.ShadowDepth = -1;

                mainView.rect_dropShadow.Effect = ds;
            }
            catch { }
        }

        /// <summary>
        /// Removing both the effect and the fill undoes DragShadowEnable.
        /// </summary>
        public void DragShadowDisable()
        {
            try
            {
                mainView.rect_dropShadow.Effect = null;
                mainView.rect_dropShadow.Fill = null;
            }
            catch { }
        }

        /// <summary>
        /// Forwards to the renderer view. Any failure, including a missing view, is swallowed.
        /// </summary>
        public void DmrPlayListItemSelectAll()
        {
            try
            {
                dmrvm._dmrView.PlayListItemSelectAll();
            }
            catch { }
        }
        public void PlayListItemSelectAllCh()
        {
            try
            {
                dmrvm._dmrView.PlayListItemSelectAllCh();
            }
            catch { }
        }
        #endregion

    }
}
