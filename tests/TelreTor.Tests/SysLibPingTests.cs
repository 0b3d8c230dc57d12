using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Threading;
using SysLib.Components;
using Xunit;

namespace TelreTor.Tests
{
    /// <summary>
    /// PingManager: a round started by Start pings each listed host (loopback only) and reports
    /// the replies between PingProcessStart and PingProcessFinished.
    /// </summary>
    public class SysLibPingTests
    {
        [Fact]
        public void RoundPingsEachHostBetweenStartAndFinish()
        {
            List<string> seen = new List<string>();
            PingReply reply = null;
            ManualResetEvent finished = new ManualResetEvent(false);
            using (PingManager manager = new PingManager())
            {
                manager.Interval = 60000;
                manager.HostListChanged += (s, e) => seen.Add("changed");
                manager.PingProcessStart += (s, e) => seen.Add("start");
                manager.OnReply += (s, e) => { seen.Add("reply " + e.HostName); reply = e.Reply; };
                manager.PingProcessFinished += (s, e) => { seen.Add("finished"); finished.Set(); };
                manager.Add("127.0.0.1");

                manager.Start();
                Assert.True(finished.WaitOne(10000));
                manager.Stop();
            }

            Assert.Equal(new[] { "changed", "start", "reply 127.0.0.1", "finished" }, seen);
            Assert.Equal(IPStatus.Success, reply.Status);
        }
    }
}
