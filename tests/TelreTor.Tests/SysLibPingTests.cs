using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Threading;
using SysLib.Components;
using Xunit;

namespace TelreTor.Tests
{
    /// <summary>
    /// PingManager: a round started by Start pings each listed host (loopback and a name that
    /// does not resolve) and reports the replies between PingProcessStart and PingProcessFinished.
    /// </summary>
    public class SysLibPingTests
    {
        [Fact]
        public void RoundPingsEachHostBetweenStartAndFinish()
        {
            List<string> seen = new List<string>();
            Dictionary<string, PingReply> replies = new Dictionary<string, PingReply>();
            ManualResetEvent finished = new ManualResetEvent(false);
            using (PingManager manager = new PingManager())
            {
                manager.Interval = 60000;
                manager.HostListChanged += (s, e) => seen.Add("changed");
                manager.PingProcessStart += (s, e) => seen.Add("start");
                manager.OnReply += (s, e) => { seen.Add("reply " + e.HostName); replies[e.HostName] = e.Reply; };
                manager.PingProcessFinished += (s, e) => { seen.Add("finished"); finished.Set(); };
                manager.Add("127.0.0.1");
                manager.Add(" 127.0.0.1 "); // already listed
                manager.Add("no-such-host.invalid");

                manager.Start();
                Assert.True(finished.WaitOne(10000));
                manager.Stop();
            }

            Assert.Equal(new[] { "changed", "changed", "start", "reply 127.0.0.1", "reply no-such-host.invalid", "finished" }, seen);
            Assert.Equal(IPStatus.Success, replies["127.0.0.1"].Status);
            Assert.Null(replies["no-such-host.invalid"]); // the name does not resolve: no reply
        }
    }
}
