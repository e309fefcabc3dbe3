using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Server;
using Newtonsoft.Json.Linq;
using Program.Tests.DeviceManager;
using TorvoLin.Common.TATK;
using Xunit;

namespace Program.Tests.TATK
{
    /// <summary>
    /// A veth pair whose far end sits in a network namespace made here, so the tests have a card
    /// of their own (the code lists only cards with a MAC, an IPv4 address and a gateway, which
    /// leaves out loopback). Needs root.
    /// </summary>
    public class VethFixture : IDisposable
    {
        public const string Card = "tatkt0";
        public const string Address = "10.211.7.1";

        public VethFixture()
        {
            Dispose();
            Ip("netns add tatktest");
            Ip("link add " + Card + " type veth peer name tatkt1");
            Ip("link set tatkt1 netns tatktest");
            Ip("addr add " + Address + "/30 dev " + Card);
            Ip("link set " + Card + " up");
            Ip("-n tatktest addr add 10.211.7.2/30 dev tatkt1");
            Ip("-n tatktest link set tatkt1 up");
            Ip("route replace 10.211.8.0/24 via 10.211.7.2 dev " + Card);
        }

        public void Dispose()
        {
            Ip("link del " + Card);
            Ip("netns del tatktest");
        }

        private static void Ip(string args)
        {
            using (var p = Process.Start(new ProcessStartInfo("ip", args) { UseShellExecute = false, RedirectStandardError = true }))
            {
                p.StandardError.ReadToEnd();
                p.WaitForExit();
            }
        }
    }

    public class NetworkTests : IClassFixture<VethFixture>
    {
        /// <summary>
        /// Scans the network assembly by name, as the plug-ins' scanners do.
        /// </summary>
        private class NetworkScanner : BaseAppScanner
        {
            public override IApplicationFactory Scan()
            {
                var reptile = new BaseAppFactoryReptile();
                ScanAssembly(Assembly.Load("TorvoLin.Common.Network"), reptile);
                return new BaseApplicationFactory(reptile);
            }
        }

        [Fact]
        public void CardListHoldsTheVethCardWithItsAddresses()
        {
            JArray cards = null;
            for (int i = 0; i < 30 && (cards == null || !cards.Any(c => (string)c["NetworkCardId"] == VethFixture.Card)); i++)
            {
                Thread.Sleep(100);
                using (var app = new NetworkScanner().Scan().GenerateApplication())
                {
                    cards = app.AppSession.GetAppBean("NetworkCardService").GetValue<INetworkCardService>().GetCardList();
                }
            }
            var card = cards.Single(c => (string)c["NetworkCardId"] == VethFixture.Card);
            Assert.Equal(VethFixture.Address, (string)card["IPAddress"]);
            Assert.Equal("255.255.255.252", (string)card["SubnetMask"]);
            Assert.Equal("10.211.7.2", (string)card["Gateway"]);
            Assert.Matches("^([0-9A-F]{2}-){5}[0-9A-F]{2}$", (string)card["MACAddress"]);
            Assert.DoesNotContain(cards, c => (string)c["IPAddress"] == "127.0.0.1");
        }

        [Fact]
        public void ConnectorSendsToPort1024AndReceivesTheReplyOnItsReceiverPort()
        {
            using (var device = new StandInDevice("PU510:press-1"))
            {
                var received = new ManualResetEvent(false);
                JToken info = null;
                byte[] reply = null;
                var connector = new NetworkConnectorImpl();
                connector.NetworkCardId = device.Card;
                connector.RemoteIPAddressString = device.Addresses[0];
                connector.OnDataReceived = (task, tag, data) => { info = (JToken)tag; reply = data; received.Set(); };
                connector.Startup();
                try
                {
                    // The device answers on the port next to the sender's.
                    connector.Send(Encoding.UTF8.GetBytes("{\"id\":\"7\",\"method\":\"sytavik.event.property.scan\"}"));
                    Assert.True(received.WaitOne(5000));
                    Assert.Equal("press-1", (string)JObject.Parse(Encoding.UTF8.GetString(reply))["params"]["properties"]["name"]);
                    Assert.Equal(device.Addresses[0], (string)info["IPAddress"]);
                    Assert.Equal(device.Card, (string)info["NetworkCardId"]);
                }
                finally
                {
                    connector.Shutdown();
                }
            }
        }

        /// <summary>
        /// A scan cut short by the next one shuts its connector down right after the start: the receive thread must be
        /// stopped before the socket is closed, else it reads the closed socket and its exception ends the process.
        /// The same for the device manager's own connector (ValriNia.Common.TATK).
        /// </summary>
        [Fact]
        public void ConnectorShutDownRightAfterItsStartStopsItsReceiveThreadFirst()
        {
            var connector = new NetworkConnectorImpl();
            connector.NetworkCardId = VethFixture.Card;
            connector.RemoteIPAddressString = "255.255.255.255";
            connector.Startup();
            connector.Shutdown();
            var deviceManagerConnector = new ValriNia.Common.TATK.NetworkConnectorImpl();
            deviceManagerConnector.LocalReceiverIPEndPoint = new IPEndPoint(IPAddress.Loopback, 0);
            deviceManagerConnector.Startup();
            deviceManagerConnector.Shutdown();
            Thread.Sleep(300);
        }

        [Fact]
        public void PortsTakenOnAllAddressesAreNotHandedOut()
        {
            using (var taken = new UdpClient(new IPEndPoint(IPAddress.Any, 49152)))
            {
                Assert.NotEqual(49152, (int)NetworkTaskConstClass.GeneratePorts(VethFixture.Address)["Sender"]);
            }
        }
    }
}
