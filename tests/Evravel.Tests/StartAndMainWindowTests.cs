using System;
using System.IO;
using DMCStack.Utils;
using Evravel.ViewUtils;
using Xunit;

namespace Evravel.Tests
{
    public class StartAndMainWindowTests
    {
        // Job 1: App.OnStartup clears the logs of earlier runs that are more than two days old.
        [Fact]
        public void StartRemovesOnlyLogsOlderThanTwoDays()
        {
            string dir = UserSettings.Instance.UserApplicationDirectory;
            string old = Path.Combine(dir, "EvravelLog_19990101.txt");
            string recent = Path.Combine(dir, "EvravelLog_19990102.txt");
            string oldOther = Path.Combine(dir, "EvravelLog_19990103.bak");
            string oldNotLog = Path.Combine(dir, "EvravelNotes_19990104.txt");
            string[] files = { old, recent, oldOther, oldNotLog };
            try
            {
                foreach (string f in files)
                {
                    File.WriteAllText(f, "x");
                    File.SetLastWriteTime(f, DateTime.Now.AddDays(f == recent ? -1 : -3));
                }

                LoggingMessageControl.Instance.LogDelete();

                Assert.False(File.Exists(old));
                Assert.True(File.Exists(recent));
                Assert.True(File.Exists(oldOther));
                Assert.True(File.Exists(oldNotLog));
            }
            finally
            {
                foreach (string f in files)
                    File.Delete(f);
            }
        }

        // Job 5: a start of the program during the background run (recorded by the single-instance
        // signal) must survive IntroView clearing the flag before it asks, or the run shuts down
        // instead of handing over to the intro.
        [Fact]
        public void SecondStartDuringBackgroundRunHandsOverToTheIntro()
        {
            Daemon.Instance.ClearMainShowingValue();
            Assert.False(Daemon.Req_MainShowing);

            Daemon.SetStringValue("1");
            Daemon.Instance.ClearMainShowingValue();

            Assert.True(Daemon.Req_MainShowing);
        }
    }
}
