using System.Collections.Generic;
using System.Threading.Tasks;
using SysLib.Components;
using Xunit;

namespace TelreTor.Tests
{
    /// <summary>
    /// L7: ProcessRedirect runs a shell with redirected input and output; the commands sent reach
    /// it, its output lines come back through OnReceived, and the command OnVerify calls the exit
    /// ends the session.
    /// </summary>
    public class SysLibProcessTests
    {
        [Fact]
        public void RedirectsInputAndOutputUntilTheExitCommand()
        {
            List<string> lines = new List<string>();
            bool stopped = false;
            ProcessRedirect redirect = new ProcessRedirect();
            redirect.ExecutableName = "/bin/sh";
            redirect.OnReceived += (s, e) =>
            {
                lock (lines)
                    lines.Add(e.ReceivedText);
                if (e.ReceivedText == "first")
                    redirect.Send("echo second; echo done");
                else if (e.ReceivedText == "done")
                    redirect.Send("exit");
            };
            redirect.OnVerify += (s, e) => e.IsExit = e.InputCommandText == "exit";
            redirect.OnStopped += (s, e) => stopped = true;

            redirect.Start("echo first");

            Assert.True(stopped);
            Assert.False(redirect.IsRunning);
            lock (lines)
                Assert.Equal(new[] { "first", "second", "done" }, lines);
        }

        [Fact]
        public async Task CommandThatEndsByItselfReturnsAllItsOutputAndIsReleased()
        {
            List<string> lines = new List<string>();
            int stopped = 0;
            ProcessRedirect redirect = new ProcessRedirect();
            redirect.ExecutableName = "/bin/sh";
            // 200 kB on the error stream first: more than its pipe holds unread.
            redirect.Arguments = "-c \"head -c 200000 /dev/zero >&2; sleep 0.2; echo one; echo two\"";
            redirect.OnReceived += (s, e) => { lock (lines) lines.Add(e.ReceivedText); };
            redirect.OnStopped += (s, e) => stopped++;

            Task run = Task.Run(() => redirect.Start());
            Assert.Same(run, await Task.WhenAny(run, Task.Delay(20000)));

            Assert.False(redirect.IsRunning);
            Assert.Equal(1, stopped);
            lock (lines)
                Assert.Equal(new[] { "one", "two" }, lines);
        }
    }
}
