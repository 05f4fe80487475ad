/*
 * Checks how ReaperHelper's tracker turns ParameterHelper events into tab-separated lines at the
 * end of an events log under application data. StartReaper takes the channel and version from
 * registry values that the test writes first. The tests also check that StartReaper returns false
 * when the tracker can't initialise, and that events after ExitReaper add no lines.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using WrappedReaper;
using Xunit;

// The tracker's state is static: no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WrappedReaper.Tests
{
    public class TrackerTests
    {
        static readonly string EventsLog = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "reaper", "events.log");

        static void SetInstallInfo(string channel, string version)
        {
            using (var key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Evritra\NorvoMex"))
            {
                key.SetValue("Channel", channel);
                key.SetValue("Version", version);
            }
        }

        [Fact]
        public void StartReaperSetsTheInstallInfoAndEventsReachTheTracker()
        {
            SetInstallInfo("Store", "2.1.0.37");
            Assert.True(ReaperHelper.StartReaper(IntPtr.Zero));
            ParameterHelperTests.Run(AnyShareAction.TS_SendResult, 0, null, "phone_to_pc_windows", 1048576);
            Assert.Equal("Store\t2.1.0\t37\tAnyShare\tTS_SendResult\t\t1\tresult=success: 启动成功\tpeer_device=phone_to_pc_windows\tfilesize=1048576\tfilesize_g=>=1M, <2M",
                File.ReadLines(EventsLog).Last());
            ReaperHelper.ExitReaper();

            SetInstallInfo("DEV", "2.1.0.37");
            Assert.True(ReaperHelper.StartReaper(IntPtr.Zero));
            ParameterHelperTests.Run(AnyShareAction.TS_ListenChannel, 0, null);
            // On the DEV channel the line is expected to carry version "0.0.1" and build "1", not
            // the registry version.
            Assert.Equal("DEV\t0.0.1\t1\tAnyShare\tTS_ListenChannel\t\t1", File.ReadLines(EventsLog).Last());
            ReaperHelper.ExitReaper();
        }

        [Fact]
        public void StartReaperFailsWhenTheTrackerDoesNotInitialise()
        {
            // Nothing can be created under /dev/null, so the tracker is expected to fail to
            // initialise; the variable is cleared again in the finally.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", "/dev/null/config");
            try
            {
                Assert.False(ReaperHelper.StartReaper(IntPtr.Zero));
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", null);
                ReaperHelper.ExitReaper();
            }
        }

        [Fact]
        public void ExitReaperStopsTheEvents()
        {
            SetInstallInfo("Store", "2.1.0.37");
            Assert.True(ReaperHelper.StartReaper(IntPtr.Zero));
            ReaperHelper.ExitReaper();
            // The line count is taken after exit, so any event logged afterwards would change it.
            int lines = File.ReadLines(EventsLog).Count();
            ParameterHelperTests.Run(AnyShareAction.TS_ListenChannel, 0, null);
            // A second ExitReaper is called after the event to leave the tracker stopped.
            ReaperHelper.ExitReaper();
            Assert.Equal(lines, File.ReadLines(EventsLog).Count());
        }
    }
}
