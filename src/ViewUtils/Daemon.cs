/*
 * Hand-over between the background aggregation run and the program the user starts. The request
 * to show the main window is the string value "ReqMainShowing" ("1" or "0") under the program's
 * Parameters key; WpfSingleInstance sets it to "1" when the user starts the program while a
 * background run is going. Once set or seen, the request is kept for the rest of the run, so
 * IntroView can clear the value before it asks. isBackWindowCloseEvent is waited on by the UI thread while
 * the aggregation window works through that thread's dispatcher.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Threading;
using Microsoft.Win32;

namespace Evravel.ViewUtils
{
    public class Daemon
    {
        private const string KeyPath = "Software\\GALRALIO\\SELSALIO Media EvraVel\\Parameters";
        private const string ValueName = "ReqMainShowing";
        private const string DaemonName = "EvravelDaemon";

        private static Daemon instance = new Daemon();
        private static bool reqMainShowing;

        public static DispatcherEvent isBackWindowCloseEvent = new DispatcherEvent();

        public static bool BackAggregation { get; set; }

        public static Daemon Instance
        {
            get { return instance; }
        }

        public static bool Req_MainShowing
        {
            get
            {
                if (!reqMainShowing)
                {
                    reqMainShowing = "1".Equals(Registry.GetValue("HKEY_CURRENT_USER\\" + KeyPath, ValueName, null));
                }
                return reqMainShowing;
            }
        }

        internal static void SetStringValue(string value)
        {
            reqMainShowing |= value == "1";
            try
            {
                using (RegistryKey reg = Registry.CurrentUser.CreateSubKey(KeyPath))
                {
                    reg.SetValue(ValueName, value, RegistryValueKind.String);
                }
            }
            catch (Exception)
            {
            }
        }

        public void ClearMainShowingValue()
        {
            SetStringValue("0");
        }

        /// <summary>
        /// Starts the background helper from the program's folder unless it is missing or
        /// already runs in this session.
        /// </summary>
        public void ProcessStart()
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, DaemonName + ".exe");
            if (!File.Exists(path))
                return;

            int session = Process.GetCurrentProcess().SessionId;
            foreach (Process p in Process.GetProcessesByName(DaemonName))
            {
                if (p.SessionId == session)
                    return;
            }
            Process.Start(path);
        }
    }

    /// <summary>
    /// A manual-reset event whose WaitOne keeps the calling thread's dispatcher running until Set,
    /// which may come from any thread.
    /// </summary>
    public class DispatcherEvent
    {
        private bool isSet;
        private DispatcherFrame frame;

        public void Set()
        {
            lock (this)
            {
                isSet = true;
                if (frame != null)
                    frame.Continue = false;
            }
        }

        public void WaitOne()
        {
            lock (this)
            {
                if (isSet)
                    return;
                frame = new DispatcherFrame();
            }
            Dispatcher.PushFrame(frame);
        }
    }
}
