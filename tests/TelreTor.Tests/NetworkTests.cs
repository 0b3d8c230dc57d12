using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using TelreTor.Networks;
using Xunit;

namespace TelreTor.Tests
{
    /// <summary>
    /// Room server, Phase-2 server and student client, over loopback only.
    /// </summary>
    [Collection("Networks")]
    public class NetworkTests
    {
        private const string Loopback = "127.0.0.1";

        private static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        [Fact]
        public void RoomServerRegistersQueriesAndUnregistersAClassPassword()
        {
            TelreTorClassServer server = new TelreTorClassServer();
            server.PortNumber = FreePort();
            server.Start();
            TelreTorClassClient client = new TelreTorClassClient();
            try
            {
                Assert.True(server.IsRunning);
                client.HostName = Loopback;
                client.PortNumber = server.PortNumber;
                Assert.Equal(ConnectStatus.Success, client.Connect().Status);

                Assert.True(client.Register("042", "teacher-pc", Loopback, "A101"));
                // The same password in the same room is taken.
                Assert.False(client.Register("042", "other-pc", Loopback, "A101"));
                Assert.Equal(Loopback, client.Query("042", "A101"));
                Assert.Equal(string.Empty, client.Query("042", "B202"));

                client.Unregister("042", "A101");
                Assert.Equal(string.Empty, client.Query("042", "A101"));
            }
            finally
            {
                client.Disconnect();
                server.Shutdown();
            }
            Assert.False(server.IsRunning);
        }

        [Fact]
        public void ClientReportsAServerThatIsNotThere()
        {
            TelreTorClassClient client = new TelreTorClassClient();
            client.HostName = Loopback;
            client.PortNumber = FreePort();
            Assert.Equal(ConnectStatus.ServerNotAvailable, client.Connect().Status);
            Assert.False(client.IsConnected);
        }

        [Fact]
        public void Phase2ServerTakesRegistrationsAndAnswersOnlyWhileEnabledAndWithThePassword()
        {
            // The program loads the Phase-2 server plug-in from its own folder.
            IPhase2ServerManager server = Phase2ManagerFactory.Instance.Create();
            Assert.NotNull(server);
            server.PortNumber = FreePort();
            server.SetPassword("123");

            List<TelreTorPhase2Info> registered = new List<TelreTorPhase2Info>();
            List<TelreTorPhase2Info> answered = new List<TelreTorPhase2Info>();
            TelreTorPhase2ItemChangedEventHander onRegister = delegate(object s, TelreTorPhase2Info v) { lock (registered) registered.Add(v); };
            TelreTorPhase2ItemChangedEventHander onAnswer = delegate(object s, TelreTorPhase2Info v) { lock (answered) answered.Add(v); };
            TelreTorPhase2EventService.Instance.OnRegister += onRegister;
            TelreTorPhase2EventService.Instance.OnAnswer += onAnswer;

            TelreTorPhase2Client ann = new TelreTorPhase2Client();
            TelreTorPhase2Client bob = new TelreTorPhase2Client();
            server.Start();
            try
            {
                foreach (TelreTorPhase2Client c in new[] { ann, bob })
                {
                    c.HostName = Loopback;
                    c.PortNumber = server.PortNumber;
                    Assert.Equal(ConnectStatus.Success, c.Connect().Status);
                }

                Phase2RegisterResult r1 = ann.Register("123", "", "C-1", "3", "Ann", "Lee", 1);
                Phase2RegisterResult r2 = bob.Register("123", "", "C-2", "1", "Bob", "Kim", 2);
                Assert.Equal(Phase2RegisterStatus.RegistrationOk, r1.Status);
                Assert.Equal(Phase2RegisterStatus.RegistrationOk, r2.Status);
                Assert.NotEqual(r1.Address, r2.Address);
                // Registering again without an address keeps the address given before.
                Assert.Equal(r1.Address, ann.Register("123", "", "C-1", "3", "Ann", "Lee", 1).Address);
                // A wrong password is refused.
                Assert.NotEqual(Phase2RegisterStatus.RegistrationOk, bob.Register("999", "", "C-2", "1", "Bob", "Kim", 2).Status);
                Assert.Equal(3, registered.Count);
                Assert.Equal("Ann", registered[0].FirstName);
                Assert.Equal((int)Gender.Female, registered[0].Gender);

                // Answering is off until enabled.
                Assert.False(server.IsEnable);
                Assert.NotEqual(Phase2AnswerStatus.AnswerOk, ann.Answer("123", r1.Address.ToString(), "2", 1).Status);
                Assert.Empty(answered);

                server.EnableAnswering();
                Assert.Equal(Phase2AnswerStatus.AnswerOk, ann.Answer("123", r1.Address.ToString(), "2", 1).Status);
                Assert.Equal(Phase2AnswerStatus.AnswerOk, bob.Answer("123", r2.Address.ToString(), "4", 2).Status);
                Assert.NotEqual(Phase2AnswerStatus.AnswerOk, bob.Answer("999", r2.Address.ToString(), "1", 2).Status);
                Assert.Equal(2, answered.Count);
                Assert.Equal(r1.Address, answered[0].Address);
                Assert.Equal("2", answered[0].Answer);
                Assert.Equal("4", answered[1].Answer);

                server.DisableAnswering();
                Assert.NotEqual(Phase2AnswerStatus.AnswerOk, bob.Answer("123", r2.Address.ToString(), "3", 2).Status);
                Assert.Equal(2, answered.Count);
            }
            finally
            {
                ann.Disconnect();
                bob.Disconnect();
                server.Shutdown();
                TelreTorPhase2EventService.Instance.OnRegister -= onRegister;
                TelreTorPhase2EventService.Instance.OnAnswer -= onAnswer;
            }
        }

        [Fact]
        public void StudentFindsTheInstructorThroughTheRoomServer()
        {
            // The room server runs on its fixed port on this machine, the host name the setting
            // Phase2RoomServerName is pointed at in tests.
            TelreTorClassServer room = new TelreTorClassServer();
            room.PortNumber = TelreTorNetworkConsts.RoomServerPortNumber;
            room.Start();
            IPhase2ServerManager teacher = Phase2ManagerFactory.Instance.Create();
            try
            {
                Assert.True(room.IsRunning);
                Assert.Equal(ServerRegisterStatus.Added, teacher.RegisterPwd("localhost", "A101", "42"));

                Phase2QueryResult found = new TelreTorPhase2Client().Query("localhost", "42", "A101");
                Assert.Equal(Phase2QueryStatus.QueryOk, found.Status);
                Assert.Equal("042", found.ClassPassword);
                IPAddress local = TelreTorNetworkClassBase.GetLocalAddress();
                Assert.Equal(local == null ? "-" : local.ToString(), found.InstructorIP);

                teacher.UnregisterPwd("localhost", "A101", "42");
                Assert.Equal(string.Empty, teacher.Query("localhost", "A101", "42"));
            }
            finally
            {
                room.Shutdown();
            }
            Assert.Equal(Phase2QueryStatus.RoomServerNotAvailable, new TelreTorPhase2Client().Query("localhost", "42", "A101").Status);
        }
    }
}
