/*
 * Finds media servers in the background and builds an aggregated library for each one. The window
 * closes when the work is done, when the timeout is reached, or when the main window is requested.
 * Loading the window sets up a ServerManager and a LibraryAggregation, then starts discovery and a
 * timeout thread. When the search completes, UserSettings checks the server list: if it accepts
 * the list, Daemon.ProcessStart is called; otherwise a worker thread aggregates the servers one at
 * a time. The worker and the completion callback share serverCount and
 * isAggregationCompletedEvent, and TimerStateus controls the timeout thread.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Evravel.ViewUtils;
using System.Collections.ObjectModel;
using System.Linq;
using DMCStack.MediaServer;
using System.Threading;
using DMCStack.MediaServerAggregation;
using DMCStack.Utils;
using System.Windows.Threading;
using System.Net.NetworkInformation;

namespace Evravel
{
    public partial class AggregationWindow : Window, IServerManagerCallback
    {
        private delegate void WindowClose();
        private Thread createLibraryXmlRunner;
        private IServerManager serverManager;
        private LibraryAggregation aggregation;
        /// <summary>
        /// Auto-reset, so each Set releases the worker's single WaitOne for the current server.
        /// AggregationCompleted_Callback sets it, and so do the worker's own exit paths.
        /// </summary>
        private AutoResetEvent isAggregationCompletedEvent = new AutoResetEvent(false);
        private LoggingMessageControl logger = LoggingMessageControl.Instance;
        private bool b_createLibraryXmlRunnerAbort;
        /// <summary>
        /// Index of the next server to aggregate. The worker advances it past invalid servers and
        /// AggregationCompleted_Callback advances it past finished ones. ServerSearchComplete also
        /// uses it briefly as a fill index before resetting it to 0.
        /// </summary>
        private int serverCount;
        private bool isNetworkAvailable;
        /// <summary>
        /// Clearing this ends TimerThread's loop. Whenever that loop ends, for this reason or on
        /// timeout, the window is closed.
        /// </summary>
        private bool TimerStateus = true;
        private Thread timer;
        /// <summary>
        /// Number of 100 ms ticks counted by TimerThread since Start.
        /// </summary>
        private int Time = 0;

        /// <summary>
        /// Discovered servers with no repeated UniqueDeviceName; code on other threads locks on
        /// this collection object before reading or changing it.
        /// </summary>
        public ObservableCollection<DMCStack.MediaServer.Server> Servers { get { return _servers; } set { _servers = value; } }
        private ObservableCollection<DMCStack.MediaServer.Server> _servers = new ObservableCollection<DMCStack.MediaServer.Server>();
  
        #region Initialize & Start & Stop
        public AggregationWindow()
        {
            InitializeComponent();
            // Created here but started only in Start, so it does not run if the network is
            // unavailable at load.
            timer = new Thread(TimerThread);
        }

        public void TimerThread()
        {
            while (TimerStateus)
            {
                Thread.Sleep(100);
                Time++;

                // Times out after 6001 ticks of at least 100 ms each, roughly 600 seconds.
                if (Time > 6000)//600 = 60초
                {
                    FileLogger.Instance.Log(LogLevel.Info, "[AggregationWindow] Time Out");
                    break;
                }
            }
            // Reached both on timeout and when TimerStateus is cleared, so stopping the timer also
            // closes the window; Invoke blocks until CloseDelegate has run on the UI thread.
            Dispatcher.Invoke(DispatcherPriority.Normal, new WindowClose(CloseDelegate));
        }

        public void CloseDelegate()
        {
            // A call from a worker thread re-posts itself to the UI thread asynchronously, because
            // Close must run on the thread that owns the window.
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new WindowClose(CloseDelegate));
                return;
            }
            try
            {
                // Signals the shared close event before closing; any exception from Close is
                // swallowed.
                Daemon.isBackWindowCloseEvent.Set();
                Close();
            }
            catch { }
        }

        private void Initialization()
        {
            serverManager = new ServerManager();
            // Registers this window to receive the ServerManager's IServerManagerCallback calls.
            serverManager.Observers.Add(this);

            aggregation = new LibraryAggregation();
            aggregation.ItemAdded += new EventHandler<LibraryAggregationEventArgs>(collection_ItemChanged);
            // Each completed server advances serverCount and wakes the worker waiting in
            // CreateLibraryXML.
            aggregation.AggregationCompleted += new AggregationCompleted(AggregationCompleted_Callback);

            isNetworkAvailable = NetworkInterface.GetIsNetworkAvailable();
            // Subscribes to a static event; OnClosed removes this handler again.
            NetworkChange.NetworkAvailabilityChanged += new NetworkAvailabilityChangedEventHandler(NetworkAvailabilityChanged_callback);
        }

        void Start()
        {
            serverManager.FindServers();
            timer.Start();
        }
      
        void Stop()
        {
            // The flag is cleared only while the timer thread is running, but the runner is
            // aborted either way.
            if (timer.IsAlive)
            {
                TimerStateus = false;
            }
            CreateLibraryXmlRunnerAbort();
        }

        #endregion

        #region Aggregation
        void CreateLibraryXML()
        {
            DMCStack.MediaServer.Server[] Servers;
            // Copies the list under the lock, so ServerAdded and ServerRemoved calls made during
            // aggregation do not shift the indexes this loop walks.
            lock (this.Servers)
            {
                Servers = new DMCStack.MediaServer.Server[this.Servers.Count];
                for (short i = 0; i < this.Servers.Count; i++)
                {
                    Servers[i] = this.Servers[i];
                }
            }

            // Last serverCount acted on. A server is started only when serverCount moves past this
            // value, so a wake-up without progress does not restart the same server.
            int count = -1;


            // Example with three servers where the second is invalid: server 0 starts and the
            // callback raises the count to 1; server 1 is skipped, raising it to 2; server 2
            // starts and the callback raises it to 3, which ends the loop.
            while (serverCount < Servers.Length)//AggregationComplete 시점에 갱신
            {
                if (b_createLibraryXmlRunnerAbort)
                {
                    isAggregationCompletedEvent.Set();
                    // On abort, releases any waiter and returns, skipping the close sequence
                    // below.
                    return;
                }
                if (!(isNetworkAvailable))
                {
                    isAggregationCompletedEvent.Set();
                    // Loss of the network falls through to the close sequence below.
                    break;
                }

                if (Daemon.Req_MainShowing)
                {
                    Daemon.isBackWindowCloseEvent.Set();
                    break;
                }

                if (count != serverCount)
                {
                    count = serverCount;

                    if (serverCount >= Servers.Length)
                    {
                        isAggregationCompletedEvent.Set();
                        break;
                    }

                    DMCStack.MediaServer.Server server = Servers[serverCount];

                    if (server.IsValid())
                    {
                        aggregation.ClearServer(server, true);
                        FileLogger.Instance.Log(LogLevel.Info, "Aggreageton Start : " + server.Name);
                        aggregation.StartAggregation(server);
                        // Blocks until AggregationCompleted_Callback, which first increments
                        // serverCount, sets the event.
                        isAggregationCompletedEvent.WaitOne();
                    }
                    else
                    {
                        // Skips an invalid server without aggregating it; the next loop iteration
                        // sees the new count and moves on.
                        serverCount++;
                    }
                }
            }
            FileLogger.Instance.Log(LogLevel.Info, "Aggreageton Completed");
            // Resets the count for any later run. Clearing TimerStateus below lets the timer
            // thread exit, which closes the window again through CloseDelegate.
            serverCount = 0;
            Daemon.isBackWindowCloseEvent.Set();
            TimerStateus = false;
            // This call runs on the worker thread itself, so CreateLibraryXmlRunnerAbort skips
            // aborting the current thread.
            CreateLibraryXmlRunnerAbort();
            FileLogger.Instance.Log(LogLevel.Info, "Aggregaton Winodw Closed");
            CloseDelegate();
        }

        void CreateLibraryXmlRunnerAbort()
        {
            if (createLibraryXmlRunner != null)
            {
                // Never aborts the calling thread; this matters when CreateLibraryXML calls this
                // method at its own end.
                if (createLibraryXmlRunner.IsAlive && createLibraryXmlRunner != Thread.CurrentThread)
                {
                    createLibraryXmlRunner.Abort();
                }
            }
        }
        #endregion

        #region Event
        /// <summary>
        /// Window Load시 호출되는 이벤트 핸들러
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Without a network, neither discovery nor the timeout thread starts.
            Initialization();
            if (isNetworkAvailable)
            {
                Start();
            }
        }

        /// <summary>
        /// Network 이벤트으 받은 경우 호출되는 이벤트 핸들러
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void NetworkAvailabilityChanged_callback(object sender, NetworkAvailabilityEventArgs e)
        {
            isNetworkAvailable = e.IsAvailable;

            if (isNetworkAvailable)
            {
                // Getting the network back does not restart discovery; only losing it calls Stop.
                return;
            }

            Stop();
        }

        void Window_Initialized(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Server Added시 해당 서버를 현재 Server Save List에 중복체크 후 추가함
        /// </summary>
        /// <param name="server"></param>
        public void ServerAdded(DMCStack.MediaServer.Server server)
        {
            // Requests the close, but the server below is still added to the list.
            if (Daemon.Req_MainShowing)
            {
                Daemon.isBackWindowCloseEvent.Set();
                TimerStateus = false;
                CloseDelegate();
            }

            lock (this.Servers)
            {
                if (this.Servers.Where(s => s.UniqueDeviceName.Equals(server.UniqueDeviceName)).Count() == 0)
                {
                    this.Servers.Add(server);
                }
            }
        }

        /// <summary>
        /// Server Remove시 해당 서버를 현재 Server Save List에서 제거함
        /// </summary>
        /// <param name="server"></param>
        public void ServerRemoved(DMCStack.MediaServer.Server server)
        {
            lock (this.Servers)
            {
                DMCStack.MediaServer.Server matchingServer = null;
                try
                {
                    // First throws when nothing matches; the empty catch leaves matchingServer
                    // null, so a server that is not in the list is ignored.
                    matchingServer = Servers.First(r => r.UniqueDeviceName.Equals(server.UniqueDeviceName));
                }
                catch { }

                if (matchingServer != null) Servers.Remove(matchingServer);
            }
        }

        /// <summary>
        /// Server Search 완료시 호출되는 이벤트 핸들러
        /// </summary>
        public void ServerSearchComplete()
        {
            string[] ServerList = new string[Servers.Count];
            try
            {
                if (Daemon.Req_MainShowing)
                {
                    Daemon.isBackWindowCloseEvent.Set();
                    TimerStateus = false;
                    CloseDelegate();
                }
                // Ignored while a worker is still aggregating, so a repeated search completion
                // does not start a second run.
                if (createLibraryXmlRunner == null || !createLibraryXmlRunner.IsAlive)
                {
                    serverCount = 0;
                    lock (Servers)
                    {
                        ServerList = new string[Servers.Count];
                        foreach (var s in Servers)
                        {
                            // serverCount serves as the write index while the array is filled.
                            ServerList[serverCount] = s.UniqueDeviceName;
                            serverCount++;
                        }
                    }
                    // When verifyDMSList accepts the current list, aggregation is skipped,
                    // Daemon.ProcessStart is called and the window closes.
                    if (UserSettings.Instance.verifyDMSList(ServerList))
                    {
                        FileLogger.Instance.Log(LogLevel.Info, "[background] Cache Exist = Stopped");
                        TimerStateus = false;
                        Stop();
                        Daemon.isBackWindowCloseEvent.Set();

                        Daemon d = new Daemon();
                        d.ProcessStart();
                        CloseDelegate();
                        return;
                    }
                    else
                    {
                        FileLogger.Instance.Log(LogLevel.Info, "[background] Cache Not Exist = Aggregation");
                        DMCStack.Utils.UserSettings.Instance.saveDMSLIST(ServerList);
                    }

                    serverCount = 0;
                    b_createLibraryXmlRunnerAbort = false;
                    ThreadStart threadCreateLibraryXml = new ThreadStart(CreateLibraryXML);
                    createLibraryXmlRunner = new Thread(threadCreateLibraryXml);
                    // Runs as a background thread so it does not keep the process alive.
                    createLibraryXmlRunner.IsBackground = true;
                    createLibraryXmlRunner.Start();
                }
            }
            catch { }
        }

        public void AggregationCompleted_Callback(DMCStack.MediaServer.Server server)
        {
            FileLogger.Instance.Log(LogLevel.Info, "[AggregationCompleted] Server Name :" + server.Name);
            // Increments before Set so the woken worker sees the advanced index.
            serverCount++;
            isAggregationCompletedEvent.Set();
        }

        /// <summary>
        /// LibraryAggregation의 ItemAdded 이벤트를 통해 불려지는 함수
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void collection_ItemChanged(object sender, LibraryAggregationEventArgs e)
        {
            try
            {

                // Each added item checks whether the main window was requested and closes this
                // window early if so; an exception still signals the close event.
                if (Daemon.Req_MainShowing)
                {
                    Daemon.isBackWindowCloseEvent.Set();
                    TimerStateus = false;
                    CloseDelegate();
                }
            }
            catch
            {
                Daemon.isBackWindowCloseEvent.Set();
            }
        }
        #endregion

        #region OnClosed
        /// <summary>
        /// Window Close Event Handler
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClosed(EventArgs e)
        {
            TimerStateus = false;
            // A new delegate with the same target and method compares equal, so this removes the
            // handler added in Initialization.
            NetworkChange.NetworkAvailabilityChanged -= new NetworkAvailabilityChangedEventHandler(NetworkAvailabilityChanged_callback);
            FileLogger.Instance.Log(LogLevel.Info, "[Aggregaton Window OnClosed]");
            base.OnClosed(e);
        }
        #endregion
    }
}
