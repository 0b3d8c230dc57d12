using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
        public void DebugMessagesReachTheConsoleAndTheRollingLogFileOfSwitchedOnTypes()
        {
            TextWriter stdout = Console.Out;
            StringWriter console = new StringWriter();
            Console.SetOut(console);
            try
            {
                new SysLib.Logs.LogConsoleWriter().WriteLine("to the console");
            }
            finally
            {
                Console.SetOut(stdout);
            }
            Assert.Equal("to the console" + Environment.NewLine, console.ToString());

            // The first start saves these options as the config and reads them back: types seen for
            // the first time are switched on, and the file rolls past 100 bytes.
            SysLib.Logs.LogOptions options = SysLib.Logs.LogManager.Options;
            options.FileOptions.AutoEnable = true;
            options.FileOptions.MaxFileSize = 100;
            options.FileOptions.MaxFileLimit = 2;
            SysLib.Logs.LogManager.Start();
            try
            {
                DebugManager.Instance.Info("first entry", typeof(CoreTests), "Method");
                DebugManager.Instance.Error(new InvalidOperationException("broken"), typeof(CoreTests), "Method");
                SysLib.Logs.LogManager.Options.Settings.GetByKey("CoreTests").Enable = false;
                DebugManager.Instance.Info("switched off", typeof(CoreTests), "Method");
            }
            finally
            {
                SysLib.Logs.LogManager.Shutdown(true);
            }
            string app = Paths.Assemblies.ApplicationFileName;
            string log = Path.Combine(Path.Combine(Path.Combine(Paths.Apps.LocalApplicationDataDirectory, app), "Logs"), app + ".log");
            Func<string[]> lines = () => new[] { log + ".2", log + ".1", log }.Where(File.Exists).SelectMany(File.ReadAllLines).ToArray();
            Assert.True(File.Exists(log + ".1"));
            Assert.Contains(lines(), l => l.Contains("|[INFO]|") && l.EndsWith("|<CoreTests.Method>|[+]|first entry"));
            Assert.Contains(lines(), l => l.Contains("|[ERR]|") && l.EndsWith("InvalidOperationException: broken"));
            Assert.DoesNotContain(lines(), l => l.EndsWith("switched off"));
            DebugManager.Instance.Info("after shutdown", typeof(CoreTests), "Method");
            Assert.DoesNotContain(lines(), l => l.EndsWith("after shutdown"));

            // The switches were saved with the options.
            string config = Path.Combine(Path.Combine(Path.Combine(Paths.Apps.LocalApplicationDataDirectory, app), "Configurations"), app + ".log.config.xml");
            SysLib.Logs.LogOptions saved = SysLib.Xml.XmlManager.LoadFromFile<SysLib.Logs.LogOptions>(config);
            Assert.Equal(100, saved.FileOptions.MaxFileSize);
            Assert.False(saved.Settings.IsEnable("CoreTests"));
            Assert.True(saved.Settings.IsEnable("LogManager"));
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
            // A task deactivated and handed back (Dispatch calls Done) comes out of the pool active
            // again, or Dispatch would skip it; the same for tasks bound to a context.
            second.Active = false;
            second.Done();
            Assert.True(factory.NewGenericTask(3, "c").Active);
            ContextFactory contexts = new ContextFactory();
            SysLib.Threads.IOCP.ContextBoundGenericTask bound = contexts.NewContextBoundGenericTask(1, "a", null);
            bound.Active = false;
            bound.Done();
            Assert.True(contexts.NewContextBoundGenericTask(2, "b", null).Active);

            // A block of code runs on a pool thread and can be waited for.
            int result = 0;
            SysLib.Threads.IOCP.waitableasync block = new SysLib.Threads.IOCP.waitableasync(() => result = 42);
            Assert.True(block.Wait(5000));
            Assert.Equal(42, result);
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

        private class ContextTask : SysLib.Threads.IOCP.ContextBoundGenericTask
        {
            public override void Execute(SysLib.Threads.IOCP.IOCPThreadPool tp) { }
        }

        private class ContextFactory : SysLib.Threads.IOCP.ContextBoundGenericTaskFactory
        {
            public override SysLib.Threads.IOCP.PoolableObject CreatePoolableObject() { return new ContextTask(); }
        }
    }
}
