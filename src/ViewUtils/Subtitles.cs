/*
 * Serves and queries subtitle availability between machines over UDP. The singleton's constructor
 * checks home group membership, turns the Videos library folders into network share paths and
 * starts a background loop that answers HasSMI, Play and Ping requests from other machines. A
 * video counts as subtitled when exactly two files share its base name and one of them is a .smi
 * file. HasSMI, SMIPlay and DmrEvravelEnabled send the same request types to another address, and
 * all but SMIPlay wait for one reply. Other members find Recorded TV files by their shell title,
 * keep a per-address running flag, and write Windows Media Player caption and renderer settings to
 * the current user's registry.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using DMCStack.Utils;
using System.Net.NetworkInformation;
using Evravel.Subtitle;
using System.Windows.Forms;
using Microsoft.WindowsAPICodePack.Shell;
using Shell32;

namespace Evravel.ViewUtils
{
    /// <summary>
    /// One instance exists, created by the static initializer below. The constructor is private, so
    /// every caller reaches it through Instance.
    /// </summary>
    public class Subtitles
    {
        /// <summary>
        /// Creating the instance here runs the constructor, with its home group check, share scan
        /// and worker start, when the type's statics are initialized rather than on a later call.
        /// </summary>
        private static Subtitles _subtitles = new Subtitles();

        public static Subtitles Instance
        {
            get
            {
                return _subtitles;
            }
        }

        /// <summary>
        /// Has no work of its own. Calling Subtitles.Instance.Init() only makes sure the singleton,
        /// and with it all setup in the constructor, has been created.
        /// </summary>
        public void Init()
        {
        }

        /// <summary>
        /// Network forms of the Videos library folders, appended by GetSharedPaths in the
        /// constructor and read afterwards by the request handlers and the cache thread. It stays
        /// empty outside a home group and may be partial if the scan throws.
        /// </summary>
        private List<string> SharedPaths = new List<string>();

        private ILog Logger = FileLogger.Instance;

        /// <summary>
        /// Timer refresh interval (20 sec)
        /// </summary>
        private const int TimerRefreshInterval = 20000;

        /// <summary>
        /// Stays false in the shown code, so CacheThread is never started and HandleSMIRequest
        /// always scans SharedPaths directly.
        /// </summary>
        private bool EnableSMIPreCache = false;

        /// <summary>
        /// Set once in the constructor. When false, no listener is started and HasSMI returns
        /// without sending anything.
        /// </summary>
        private bool IsHomeGroup = false;

        private HomeGroup HomeGroup = new HomeGroup();

        /// <summary>
        /// Rewrites each folder of the Videos library into a UNC path under this machine's host
        /// name and appends it to SharedPaths, so a second call would add the same paths again.
        /// </summary>
        private void GetSharedPaths()
        {
            // Holds the host name from Dns.GetHostName, which becomes the server part of each UNC
            // path.
            string ipaddr = System.Net.Dns.GetHostName();
            ShellLibrary shellLibrary = ShellLibrary.Load(Microsoft.WindowsAPICodePack.Shell.KnownFolders.VideosLibrary, false);

            foreach (ShellFileSystemFolder shellFolder in shellLibrary)
            {   
                String sharedPath = shellFolder.Path;
                // Folders under a Users directory keep their path: for C:\Users\Public\Videos,
                // Substring(1) leaves :\Users\Public\Videos, and the replace turns it into
                // \\host\Users\Public\Videos.
                if (sharedPath.Contains("Users"))
                {
                    sharedPath = sharedPath.Substring(1);
                    sharedPath = sharedPath.Replace(":\\", "\\\\" + ipaddr + "\\");
                    SharedPaths.Add(sharedPath);
                }
                else
                {
                    // Other folders are addressed by their shell folder name alone, for example
                    // \\host\Movies for a folder named Movies, wherever it sits on disk.
                    sharedPath = "\\\\" + ipaddr + "\\" + shellFolder.Name;
                    SharedPaths.Add(sharedPath);
                }
                Logger.Log(LogLevel.Warning, "Subtitles: Share on this system :" + sharedPath);
            }

            shellLibrary.Dispose();
            shellLibrary.Close();
        }

        /// <summary>
        /// Last known answer per address to a Ping. IPAdded seeds true, IsAliveAsync overwrites it,
        /// IPRemoved drops it and IsEvravelRunning reads it; the concurrent dictionary lets these
        /// calls come from different threads.
        /// </summary>
        private ConcurrentDictionary<IPAddress, bool> RunStatus =
            new ConcurrentDictionary<IPAddress, bool>();

        /// <summary>
        /// Field initializers have already run here, so HomeGroup, Logger and SharedPaths are
        /// ready. An exception in the share scan or the thread start is logged, and no listener
        /// runs if it came before RunWorkerAsync.
        /// </summary>
        private Subtitles()
        {
            IsHomeGroup = HomeGroup.IsMember();

            if (IsHomeGroup)
            {
                try
                {
                    // The share list is built before the worker starts, so the first request it
                    // handles already sees every share.
                    GetSharedPaths();
                    if (EnableSMIPreCache)
                    {
                        CacheThread = new Thread(CacheThreadProc);
                        CacheThread.IsBackground = true;
                        CacheThread.Start();
                    }

                    // The worker is not kept in a field. ThreadProc runs on a thread-pool thread
                    // until StopSubtitles clears ThreadRun.
                    BackgroundWorker WorkerThread = new BackgroundWorker();
                    WorkerThread.DoWork += new DoWorkEventHandler(ThreadProc);
                    WorkerThread.RunWorkerAsync();
                }
                catch (Exception e)
                {
                    Logger.Log(LogLevel.Warning, "Subtitles: Failed to initialize subtitles.");
                    Logger.Log(LogLevel.Warning, e.Message);
                }
            }
            else
            {
                Logger.Log(LogLevel.Warning, "Subtitles: Not part of homegroup. Subtitles disabled.");
            }
        }
        /// <summary>
        /// Finds a recorded TV file on this machine whose shell title equals title. It tries each
        /// Recorded TV library folder first, then the Users\Public\Recorded TV share under this
        /// host, then SharedPaths, and returns the first match's full path or an empty string.
        /// Errors from FileTitleChecked are not caught here, so an unreadable folder in an earlier
        /// step ends the search with an exception.
        /// </summary>
        public string GetWTVFilePath(string title)
        {
            string ipaddr = Dns.GetHostName();

            ShellLibrary shellLibrary = ShellLibrary.Load(Microsoft.WindowsAPICodePack.Shell.KnownFolders.RecordedTVLibrary, false);

            foreach (ShellFileSystemFolder shellFolder in shellLibrary)
            {

                String sharedPath = shellFolder.Path;

                string file = FileTitleChecked(sharedPath, title);

                if (file != null)
                {
                    shellLibrary.Dispose();
                    shellLibrary.Close();

                    return file;
                }
                

                /*
                If the Shell Folder(RecordedTV) is not shared through homegroup
                and If the shell folder is in :\Users\* at main harddisk partition,
                then let's find manually.
                           */
            }

            shellLibrary.Dispose();
            shellLibrary.Close();

            // Directory.Exists returns false for a missing or unreachable path, so this step is
            // skipped instead of throwing.
            string sharedPath_RecordedTV = "\\\\" + System.Net.Dns.GetHostName() + "\\" + "Users\\Public\\Recorded TV";

            if (Directory.Exists(sharedPath_RecordedTV))
            {                   
                string file = FileTitleChecked(sharedPath_RecordedTV, title);

                if (file != null)
                {                            
                    return file;
                }
            }
            foreach (string path in SharedPaths)
            {
                string file = FileTitleChecked(path, title);

                if (file != null)
                {
                    return file;
                }
            }

            // An empty string, not null, reports no match here, unlike FileTitleChecked, which
            // returns null.
            return "";
        }

        /// <summary>
        /// Walks every file under path, subfolders included, and compares one shell detail column
        /// of each file with title using exact, case-sensitive equality. Returns the first matching
        /// full path or null.
        /// </summary>
        private string FileTitleChecked(string path, string title)
        {
            // The whole tree is listed before any comparison, and a missing or unreadable folder
            // throws here.
            string[] files = Directory.GetFiles(path, "*.*", SearchOption.AllDirectories);

            foreach (string readfile in files)
            {
                System.IO.FileInfo vidFile = new System.IO.FileInfo(readfile);

                // 쉘을 하나 만들어서 디렉토리를 연다.
                Shell32.Shell sh = new Shell32.Shell();
                // A new Shell and folder lookup are made for each file, because files from
                // AllDirectories can sit in different subfolders.
                Shell32.Folder fol = sh.NameSpace(vidFile.Directory.ToString());

                // 파일을 쉘에서 검색하여 폴더 항목으로 리턴
                Shell32.FolderItem fi = fol.ParseName(vidFile.Name);

                // 폴더에서 얻는 추가 정보 21번이 제목
                if (fol.GetDetailsOf(fi, 21) == title)
                {
                    return vidFile.FullName;
                }
            }

            return null;
        }

        /// <summary>
        /// Looks under Share for files named title plus any extension. It succeeds only when there
        /// are exactly two and one has .SMI in its uppercased path; VideoFile is then the other
        /// one. For Movie.avi and Movie.smi it returns true with the .avi path; one file, three
        /// files, or two without a .smi give false and null.
        /// </summary>
        private bool CheckFile(string Share,string title, SearchOption option, out string VideoFile)
        {
            string [] files = Directory.GetFiles(Share, title + ".*", option);
            // With AllDirectories, the two matches may come from different subfolders and still
            // pass this count.
            if (files.Count() != 2)
            {
                VideoFile = null;
                return false;
            }
            if (files[0].ToUpper().Contains(".SMI"))
            {
                VideoFile = files[1];
            }
            else if (files[1].ToUpper().Contains(".SMI"))
            {
                VideoFile = files[0];
            }
            else
            {
                VideoFile = null;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Uses the cache only to find the folder holding Title's .smi file, then reruns CheckFile
        /// in that folder alone, so the video must still sit beside the subtitle.
        /// </summary>
        private bool CheckCache(String Title, out string Video)
        {
            FileInfo SMIfile;
            if(SmiCache.TryGetValue(Title, out SMIfile))
            {
                return CheckFile(SMIfile.Directory.FullName, Title, SearchOption.TopDirectoryOnly, out Video);
            }
            else
            {
                Video = null;
                return false;
            }
        }

        /// <summary>
        /// Answers a HasSMI request. A missing title gives Error, a pair found by CheckCache or
        /// CheckFile gives SMISupported with the video's path, and anything else gives
        /// NoSMISupport.
        /// </summary>
        private Response HandleSMIRequest(Request request)
        {
            Response response = new Response();
            if (request.Title == null)
            {
                response.RequestResult = ResponseStatus.Error;
                return response;
            }

            String VideoFile = null;
            Boolean HasSMI = false;
            // The cache is used only after the cache thread has left the Running state.
            // EnableSMIPreCache is tested first, so CacheThread, which is null when pre-caching is
            // off, is not dereferenced.
            if (EnableSMIPreCache && CacheThread.ThreadState != System.Threading.ThreadState.Running)
            {
                HasSMI = CheckCache(request.Title, out VideoFile);
            }
            else
            {
                // Shares are tried in order and the first one with a matching pair wins. An
                // exception from Directory.GetFiles reaches ThreadProc, which drops the request
                // without replying.
                foreach (string path in SharedPaths)
                {
                    HasSMI = CheckFile(path, request.Title, SearchOption.AllDirectories, out VideoFile);
                    if (HasSMI == true)
                        break;
                }
            }
            if (HasSMI == true)
            {
                response.File = VideoFile;
                response.RequestResult = ResponseStatus.SMISupported;
            }
            else
            {
                response.RequestResult = ResponseStatus.NoSMISupport;
            }

            return response;
        }

        /// <summary>
        /// Starts Windows Media Player on this machine for the requested file and always returns
        /// null; ThreadProc sends no reply for Play.
        /// </summary>
        private Response HandlePlayRequest(Request request)
        {
            // The file name is wrapped in double quotes on the wmplayer command line below, so a
            // name that contains a quote is refused outright.
            if (request.FileName != null && request.FileName.Contains("\""))
                return null;

            // Only what a HasSMI answer names: a video with its .smi beside it, as CheckFile finds it.
            string VideoFile;
            // A null FileName makes Path.GetDirectoryName return null and Directory.GetFiles
            // throw, which ThreadProc catches. The comparison is exact, so the name must match,
            // character for character, the path Directory.GetFiles reports.
            if (!CheckFile(Path.GetDirectoryName(request.FileName), Path.GetFileNameWithoutExtension(request.FileName), SearchOption.TopDirectoryOnly, out VideoFile) || VideoFile != request.FileName)
                return null;

            Process.Start("wmplayer", "\"" + request.FileName + "\"");

            return null;
        }

        /// <summary>
        /// Always answers Alive and carries no other data.
        /// </summary>
        private Response HandlePingRequest(Request request)
        {
            Response response = new Response();
            response.RequestResult = ResponseStatus.Alive;

            return response;
        }
   
        /// <summary>
        /// Only clears the two loop flags. Each loop stops at its next check, and nothing here
        /// waits for either thread to finish.
        /// </summary>
        public void StopSubtitles()
        {
            ThreadRun = false;
            CacheThreadRun = false;
        }

        private volatile bool CacheThreadRun = true;
        private volatile bool ThreadRun = true;

        /// <summary>
        /// Thread procedure for Subtitles
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ThreadProc(Object sender, DoWorkEventArgs e)
        {
            // ThreadRun is read only at the top of each pass, so a stop takes effect once the
            // current ReceiveRequest call returns. Every exception, from the handlers or from
            // sending, is swallowed and the loop goes on.
            while(ThreadRun == true)
            {
                try
                {
                    // A null request is skipped and the loop goes straight back to receiving.
                    Request request = Evravel.Subtitle.UdpHelper.ReceiveRequest();

                    if (request != null)
                    {

                        Logger.Log(LogLevel.Warning, "Subtitles: Received request from " + request.FromAddress);

                        Response response = null;

                        // Requests of any other type are logged as received and otherwise ignored.
                        if (request.Type == RequestType.HasSMI)
                        {
                            response = HandleSMIRequest(request);

                            Evravel.Subtitle.UdpHelper.SendResponse(response, request.FromAddress);
                        }
                        else if (request.Type == RequestType.Play)
                        {
                            HandlePlayRequest(request);

                            Logger.Log(LogLevel.Info, "Subtitles ThreadProc DMR Play : " + request.FileName);
                        }
                        else if (request.Type == RequestType.Ping)
                        {
                            response = HandlePingRequest(request);

                            Evravel.Subtitle.UdpHelper.SendResponse(response, request.FromAddress);
                        }
                    }
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Pings addr and records in RunStatus whether it answered Alive. A send or receive
        /// failure, or a null response, is swallowed and leaves the earlier entry unchanged.
        /// </summary>
        private void IsAliveAsync(IPAddress addr)
        {
            try
            {
                Request request = new Request();
                request.Type = RequestType.Ping;
                request.FromAddress = Evravel.Subtitle.UdpHelper.GetLocalAddress().ToString();

                Evravel.Subtitle.UdpHelper.SendRequest(request, addr.ToString());

                Response response = Evravel.Subtitle.UdpHelper.ReceiveResponse();
                
                if (response.RequestResult == ResponseStatus.Alive)
                {
                    RunStatus[addr] = true;
                    Logger.Log(LogLevel.Warning, "Subtitles: Evravel is RUNNING on: " + addr);
                }
                else
                {
                    RunStatus[addr] = false;
                    Logger.Log(LogLevel.Warning, "Subtitles: Evravel is NOT RUNNING on: " + addr);
                }
            }
            catch
            {
                //nothing to do.
            }
        }
        private void TimerProc(object source)
        {
        }

        /// <summary>
        /// Created only when EnableSMIPreCache is true; otherwise it stays null.
        /// </summary>
        Thread CacheThread;
       
        /// <summary>
        /// Maps a subtitle file name without its extension to that file. CacheThreadProc writes it,
        /// and CheckCache reads it once that thread is no longer Running.
        /// </summary>
        Dictionary<string, FileInfo> SmiCache = new Dictionary<string, FileInfo>();

        /// <summary>
        /// Scans every share for .SMI files and records each by base name, repeating while
        /// CacheThreadRun is true. A share that fails to list is logged and skipped.
        /// </summary>
        private void CacheThreadProc()
        {
            try
            {
                while (CacheThreadRun == true)
                {
                    foreach (string path in SharedPaths)
                    {
                        string[] files = null;
                        try
                        {
                            files = Directory.GetFiles(path, "*.SMI", SearchOption.AllDirectories);
                        }
                        catch (Exception e)
                        {
                            Logger.Log(LogLevel.Error, "Failed to cache " + path, e);
                            continue;
                        }
                        foreach (string file in files)
                        {
                            FileInfo SMIfile = new FileInfo(file);
                            // Strips the last four characters: Movie.smi becomes Movie, the form
                            // of title that CheckCache later looks up.
                            string name = SMIfile.Name.Substring(0, SMIfile.Name.Length - 4);
                            // Add throws on a name already present, including on a second pass
                            // over the same shares, and the outer catch then ends the thread.
                            SmiCache.Add(name, SMIfile);
                        }
                    }
                    Logger.Log(LogLevel.Warning, "SMI cache is completed.");
                }
            }
            catch
            {
                //nothing to do
            }
        }
        /// <summary>
        /// check SMI file existence in given IP address
        /// </summary>
        /// <param name="ipaddr"></param>
        /// <param name="title"></param>
        /// <returns></returns>
        public bool HasSMI(string ipaddr, string title, out string file)
        {
            // Asks the machine at ipaddr whether it has a video with a .smi file beside it for
            // title, then waits for one reply. Returns true only for SMISupported; file then holds
            // the video path as that machine found it.
            try
            {
                file = null;
                if (IsHomeGroup == false)
                    return false;

                Request request = new Request();
                request.Type = RequestType.HasSMI;
                request.Title = title;
                request.FromAddress = Evravel.Subtitle.UdpHelper.GetLocalAddress().ToString();

                Evravel.Subtitle.UdpHelper.SendRequest(request, ipaddr);
                // DoEvents lets queued Windows Forms messages run between the send and the wait
                // for a reply.
                System.Windows.Forms.Application.DoEvents();

                Logger.Log(LogLevel.Info, "Subtitles: Sent HasSMI request to " + ipaddr + " for item " + title);
                
                Response response = Evravel.Subtitle.UdpHelper.ReceiveResponse();
                System.Windows.Forms.Application.DoEvents();

                // file is copied from any response, so it may be set even when the answer is not
                // SMISupported. An exception anywhere resets it to null.
                file = response.File;

                Logger.Log(LogLevel.Info, "Subtitles: HasSMI response received from DMS: " + response.RequestResult);

                return response.RequestResult == ResponseStatus.SMISupported;
            }
            catch
            {
                file = null;
                return false;
            }
        }


       /// <summary>
       /// Sends a Play request for file to ipaddr and returns true once it is sent. No reply is
       /// awaited, since ThreadProc answers Play with nothing, so true does not mean playback
       /// started.
       /// </summary>
       public bool SMIPlay(string ipaddr, string file)
        {
            try
            {
                Request request = new Request();
                request.Type = RequestType.Play;
                request.FileName = file;
                request.FromAddress = Evravel.Subtitle.UdpHelper.GetLocalAddress().ToString();

                Evravel.Subtitle.UdpHelper.SendRequest(request, ipaddr);
                System.Windows.Forms.Application.DoEvents();   
             
                Logger.Log(LogLevel.Info, "SMIPlay : true");

                return true;

            }
            catch(Exception exception)
            {
                Logger.Log(LogLevel.Info, "SMIPlay Error : " + exception.Message);

                return false;
            }
        }

        /// <summary>
        /// Sends a Ping and waits for one reply. Returns true only for Alive, and false for any
        /// other status or any exception. Unlike IsAliveAsync, it does not update RunStatus.
        /// </summary>
        public bool DmrEvravelEnabled(string ipaddr)
        {
            try
            {

                Request request = new Request();
                request.Type = RequestType.Ping;
                request.FileName = string.Empty;
                request.FromAddress = Evravel.Subtitle.UdpHelper.GetLocalAddress().ToString();

                Evravel.Subtitle.UdpHelper.SendRequest(request, ipaddr);
                System.Windows.Forms.Application.DoEvents();

                
                Response response = Evravel.Subtitle.UdpHelper.ReceiveResponse();
                System.Windows.Forms.Application.DoEvents();

               
                if (response.RequestResult == ResponseStatus.Alive)
                {
                    Logger.Log(LogLevel.Info, "DmrEvravelEnabled : " + response.RequestResult);
                    return true;
                }
                else
                {
                    Logger.Log(LogLevel.Info, "DmrEvravelEnabled : " + response.RequestResult);
                    return false;
                }
            }
            catch
            {   
                return false;
            }
        }
          

        /// <summary>
        /// Check if Evravel is running or not on given ip address
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public bool IsEvravelRunning(IPAddress address)
        {
            // Addresses that were never added, or were removed, read as not running.
            bool running;
            return RunStatus.TryGetValue(address, out running) && running;
        }

        /// <summary>
        /// Inform Evravel of newly added IP address
        /// </summary>
        /// <param name="addr"></param>
        public void IPAdded(IPAddress addr)
        {
            try
            {
                if(addr != null)
                {
                    // TryAdd leaves an existing entry untouched, so adding an address again does
                    // not reset a false recorded by IsAliveAsync.
                    RunStatus.TryAdd(addr, true);
                }
            }
            catch
            {
                //nothing to do.
            }
        }

        /// <summary>
        /// Inform Evravel that a IP address is removed
        /// </summary>
        /// <param name="addr"></param>
        public void IPRemoved(IPAddress addr)
        {
            try
            {
                if (addr != null)
                {
                    bool t;
                    // Removing an address that is not present does nothing.
                    RunStatus.TryRemove(addr, out t);
                }
            }
            catch
            {
                //nothing to do.
            }
        }      
         

        /// <summary>
        /// Set the embedded subtitle enabled in Windows Media Player
        /// </summary>
        /// <returns></returns>
        public bool SetCaptionEnabled()
        {
            // Writes both preference values under the current user's Windows Media Player key,
            // creating the key if it is missing. Returns false on any registry error.
            try
            {
                Microsoft.Win32.RegistryKey key;
                key = Microsoft.Win32.Registry.CurrentUser;
                key = key.CreateSubKey(@"Software\Microsoft\MediaPlayer\Preferences", Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree);

                key.SetValue("LocalSAMIFilesEnabled", 1);
                key.SetValue("ShowCaptions", 1);
                key.Close();

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Set the embedded subtitle disabled in Windows Media Player
        /// </summary>
        /// <returns></returns>
        public bool SetCaptionDisabled()
        {
            // Writes 0 to the same two values that SetCaptionEnabled sets to 1.
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser;            
            try
            {
                key = key.CreateSubKey(@"Software\Microsoft\MediaPlayer\Preferences", Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree);

                key.SetValue("LocalSAMIFilesEnabled", 0);
                key.SetValue("ShowCaptions", 0);

                key.Flush();
                key.Close();
                return true;
            }
            catch
            {
                if (key != null)
                    key.Flush();

                return false;
            }
        }

        /// <summary>
        /// Reads the current user's last WPAD network value and marks it as a preferred network for
        /// the Media Player renderer, then sets EnableWMPDMR to 1. Returns false if any step
        /// throws.
        /// </summary>
        public bool SetDMREnable()
        {
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser;
            try
            {
                
                key = key.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Internet Settings\Wpad", Microsoft.Win32.RegistryKeyPermissionCheck.ReadSubTree);

                // If the value is absent, networkGuid is null and ToString below throws, so the
                // method returns false without writing EnableWMPDMR.
                object networkGuid = key.GetValue("WpadLastNetwork");
                key.Close();

                key = Microsoft.Win32.Registry.CurrentUser;

                key = key.CreateSubKey(@"Software\Microsoft\MediaPlayer\Preferences\DMR\PreferredNetworks", Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree);

                key.SetValue(networkGuid.ToString(), 1);
                key.Close();


                key = Microsoft.Win32.Registry.CurrentUser;

                key = key.CreateSubKey(@"Software\Microsoft\MediaPlayer\Preferences", Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree);

                key.SetValue("EnableWMPDMR", 1);

                key.Flush();
                key.Close();

                return true;
              
            }
            catch
            {
                if (key != null)
                    key.Flush();

                return false;
            }
        }

    }
}
