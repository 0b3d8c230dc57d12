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
    }
}
