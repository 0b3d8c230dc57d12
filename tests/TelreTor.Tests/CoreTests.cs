using System;
using System.Collections.Generic;
using System.IO;
using SysLib;
using SysLib.IO;
using SysLib.Services;
using Xunit;

namespace TelreTor.Tests
{
    public class CoreTests
    {
        private class CountingService : ServiceBase
        {
            public bool Running;
            protected override void OnStart() { Running = true; }
            protected override void OnShutdown() { Running = false; }
            protected override ServiceState GetServiceState() { return Running ? ServiceState.Running : ServiceState.Stopped; }
        }

        [Fact]
        public void ServiceStartsAndShutsDownWithItsEventsInOrder()
        {
            CountingService service = new CountingService();
            List<string> events = new List<string>();
            service.OnStarting += delegate { events.Add("starting:" + service.Running); };
            service.OnStarted += delegate { events.Add("started:" + service.Running); };
            service.OnStopping += delegate { events.Add("stopping"); };
            service.OnStopped += delegate { events.Add("stopped:" + service.Running); };

            service.Start();
            Assert.Equal(ServiceState.Started, service.State);
            service.Shutdown();

            Assert.Equal(ServiceState.Stopped, service.State);
            Assert.Equal(new[] { "starting:False", "started:True", "stopping", "stopped:False" }, events);
        }

        [Fact]
        public void SharedEntryHandsATextToAnotherReader()
        {
            // The program hands a project file name between processes through this entry.
            ApplicationManager.Instance.Shares.Create("CoreTestsEntry");
            ApplicationManager.Instance.Shares["CoreTestsEntry"] = @"C:\Projects\Quiz.mcdb2";
            Assert.Equal(@"C:\Projects\Quiz.mcdb2", new StringMappedItem("coretestsentry").Value);
            Assert.Equal("", ApplicationManager.Instance.Shares["NeverCreated"]);
        }

        [Fact]
        public void PathsNameTheProgramFolderAndRollFiles()
        {
            // The plug-ins are loaded by file name from the program's folder.
            foreach (string dll in new[] { "OpenedMode.dll", "PiorityMode.dll", "StandardMode.dll", "Phase2Service.dll" })
                Assert.True(File.Exists(Path.Combine(Paths.Assemblies.ApplicationDirectory, dll)), dll);
            string log = Path.Combine(Path.GetTempPath(), "core-roll-" + Guid.NewGuid().ToString("N") + ".log");
            try
            {
                File.WriteAllText(log, "one");
                Paths.Rolling.RollFile(log, 2);
                File.WriteAllText(log, "two");
                Paths.Rolling.RollFile(log, 2);
                File.WriteAllText(log, "three");
                Paths.Rolling.RollFile(log, 2);
                Assert.False(File.Exists(log));
                Assert.Equal("three", File.ReadAllText(log + ".1"));
                Assert.Equal("two", File.ReadAllText(log + ".2"));
                Assert.False(File.Exists(log + ".3"));
            }
            finally
            {
                foreach (string f in new[] { log, log + ".1", log + ".2" })
                    File.Delete(f);
            }
        }

        [Fact]
        public void DebugMessagesReachTheRollingLogFile()
        {
            SysLib.Logs.LogManager.Start();
            try
            {
                DebugManager.Instance.Info("first entry", typeof(CoreTests), "Method");
                DebugManager.Instance.Error(new InvalidOperationException("broken"), typeof(CoreTests), "Method");
            }
            finally
            {
                SysLib.Logs.LogManager.Shutdown();
            }
            string log = Path.Combine(Path.Combine(Path.Combine(Paths.Apps.LocalApplicationDataDirectory, Paths.Assemblies.ApplicationFileName), "Logs"), Paths.Assemblies.ApplicationFileName + ".log");
            string[] lines = File.ReadAllLines(log);
            Assert.Contains(lines, l => l.Contains("|[INFO]|") && l.EndsWith("|<CoreTests.Method>|[+]|first entry"));
            Assert.Contains(lines, l => l.Contains("|[ERR]|") && l.EndsWith("InvalidOperationException: broken"));
            DebugManager.Instance.Info("after shutdown", typeof(CoreTests), "Method");
            Assert.DoesNotContain(File.ReadAllLines(log), l => l.EndsWith("after shutdown"));
        }

        [Fact]
        public void TaskPoolRunsTasksAndReusesThemOnceDone()
        {
            EchoFactory factory = new EchoFactory();
            SysLib.Threads.IOCP.IOCPThreadPool pool = new SysLib.Threads.IOCP.IOCPThreadPool();
            EchoTask first = (EchoTask)factory.NewGenericTask(1, "a");
            pool.Dispatch(first);
            Assert.True(first.Ran.WaitOne(5000));
            // Done hands the task back to its factory's pool; the next request reuses it.
            for (int i = 0; i < 100 && factory.Created == 1 && !first.Returned; i++)
                System.Threading.Thread.Sleep(10);
            EchoTask second = (EchoTask)factory.NewGenericTask(2, "b");
            Assert.Same(first, second);
            Assert.Equal(1, factory.Created);
            Assert.Equal("b", second.UserObject);
        }

        private class EchoTask : SysLib.Threads.IOCP.GenericTask
        {
            public readonly System.Threading.ManualResetEvent Ran = new System.Threading.ManualResetEvent(false);
            public bool Returned;
            public override void Execute(SysLib.Threads.IOCP.IOCPThreadPool tp) { Ran.Set(); }
            public override void Done() { base.Done(); Returned = true; }
        }

        private class EchoFactory : SysLib.Threads.IOCP.GenericTaskFactory
        {
            public int Created;
            public override SysLib.Threads.IOCP.PoolableObject CreatePoolableObject() { Created++; return new EchoTask(); }
        }
    }
}
