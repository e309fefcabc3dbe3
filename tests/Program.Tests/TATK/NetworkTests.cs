using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Server;
using Newtonsoft.Json.Linq;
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
            Ip("route add 10.211.8.0/24 via 10.211.7.2 dev " + Card);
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
            using (var device = new UdpClient(new IPEndPoint(IPAddress.Parse(VethFixture.Address), 1024)))
            {
                device.Client.ReceiveTimeout = 5000;
                var received = new ManualResetEvent(false);
                JToken info = null;
                byte[] reply = null;
                var connector = new NetworkConnectorImpl();
                connector.NetworkCardId = VethFixture.Card;
                connector.RemoteIPAddressString = VethFixture.Address;
                connector.OnDataReceived = (task, tag, data) => { info = (JToken)tag; reply = data; received.Set(); };
                connector.Startup();
                try
                {
                    connector.Send(new byte[] { 0x7B, 0x7D });
                    var from = new IPEndPoint(IPAddress.Any, 0);
                    Assert.Equal(new byte[] { 0x7B, 0x7D }, device.Receive(ref from));
                    Assert.InRange(from.Port, 49152, 65534);
                    // The stand-in device answers on the port next to the sender's.
                    device.Send(new byte[] { 1, 2, 3 }, 3, new IPEndPoint(from.Address, from.Port + 1));
                    Assert.True(received.WaitOne(5000));
                    Assert.Equal(new byte[] { 1, 2, 3 }, reply);
                    Assert.Equal(VethFixture.Address, (string)info["IPAddress"]);
                    Assert.Equal(VethFixture.Card, (string)info["NetworkCardId"]);
                }
                finally
                {
                    connector.Shutdown();
                }
            }
        }
    }
}
