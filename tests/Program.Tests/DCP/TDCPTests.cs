/*
 * Runs the P600 DCP jobs end to end against a StandInDevice on a network card. CardId generates
 * the TDCP module's application and asks its card list route for the device's card. Exchange opens
 * a connector on that card, sends one frame and collects the frames that come back. Request, Block
 * and IPBlock build frames, while Scan and SetResult read replies the way the device manager's
 * remoters do. Each test scans first to learn the device's MAC, then sends it a unicast set
 * request.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.Server;
using Newtonsoft.Json.Linq;
using Program.Tests.DeviceManager;
using TorvoLin.P600.DCP;
using Xunit;

namespace Program.Tests.DCP
{
    /// <summary>
    /// The P600 jobs through 051 as the device manager's remoters call it: the card list route, the
    /// connector on the chosen card, the frames built and read with the DCP classes; the device is
    /// the stand-in on a veth pair in a namespace of the test's own.
    /// </summary>
    [Collection("TDCP")]
    public class TDCPTests
    {
        /// <summary>
        /// Builds an application factory from the TDCP module's assembly alone, so the generated
        /// application serves that module's routes.
        /// </summary>
        class DCPScanner : BaseAppScanner
        {
            public override IApplicationFactory Scan()
            {
                IAppFactoryReptile reptile = new BaseAppFactoryReptile();
                ScanAssembly(typeof(TorvoLin.P600.TDCPModule).Assembly, reptile);
                return new BaseApplicationFactory(reptile);
            }
        }

        class Caller
        {
            /// <summary>
            /// The AppResource attribute marks this field for Inject, which fills it with the
            /// application's server session.
            /// </summary>
            [AppResource]
            public IServerSession ServerSession;
        }

        static string CardId(StandInDevice device)
        {
            var app = new DCPScanner().Scan().GenerateApplication();
            var caller = new Caller();
            app.AppSession.Inject(caller);
            JArray cards = null;
            // The device manager's client on the app's server session, as 026's ServerClientFactoryImpl makes it.
            new BaseConcurrentEventServerClient(caller.ServerSession).CreateRequest("/TDCP/NetworkCard/GetCardList", null).Success(d => cards = d as JArray).Request();
            // cards is read right after Request(), so the success callback must have run by the
            // time Request returns. Single then requires exactly one card whose Name matches the
            // device's card.
            return cards.Single(c => c.Value<string>("Name") == device.Card).Value<string>("NetworkCardId");
        }

        /// <summary>Sends the frame made for the card's MAC; returns the other frames the connector hands on.</summary>
        static List<byte[]> Exchange(string cardId, System.Func<string, DCPFrame> build, int frames = 1, System.Action meanwhile = null)
        {
            // A BlockingCollection lets the receive callback add frames from the connector's side
            // while this method waits on them.
            var received = new BlockingCollection<byte[]>();
            ITDCPNetworkConnector connector = new TDCPNetworkConnectorImpl();
            connector.NetworkCardId = cardId;
            string mac = connector.GetMACAddress();
            connector.OnDataReceived = (task, source, data) =>
            {
                // Frames the connector itself sent from this MAC are dropped, so only replies and
                // other traffic reach received.
                if (!DCPFrameHelper.IsSendFrame(data, mac)) { received.Add(data); }
            };
            // Task and the callback are set before Startup, and Shutdown in finally closes the
            // connector even when a wait or an assertion throws.
            connector.Task = new object();
            connector.Startup();
            try
            {
                // meanwhile runs after Startup and before Send, so any frames it causes arrive
                // while the connector is already listening.
                if (meanwhile != null) { meanwhile(); }
                connector.Send(build(mac).Bytes);
                var result = new List<byte[]>();
                byte[] frame;
                // Each expected frame gets up to 3 s to arrive, and frames arriving within the
                // following 300 ms are collected too, which lets callers assert an exact count.
                // With frames = 1, a reply at 50 ms ends the first loop; a second frame 100 ms
                // later makes the count 2, and Assert.Single fails.
                while (result.Count < frames && received.TryTake(out frame, 3000)) { result.Add(frame); }
                System.Threading.Thread.Sleep(300);
                while (received.TryTake(out frame)) { result.Add(frame); }
                return result;
            }
            finally { connector.Shutdown(); }
        }

        /// <summary>
        /// from and to are MAC strings; broadcast picks the frame type, and set picks SetRequest
        /// over GetRequest. The header length is copied from the block, so it always matches the
        /// payload.
        /// </summary>
        static DCPFrame Request(string from, string to, bool broadcast, bool set, int xid, DCPDataBlock._DCPValue block)
        {
            var frame = new DCPFrame();
            frame.Sender.SetValue(from);
            frame.Receiver.SetValue(to);
            frame.Data.Header.FrameType = (broadcast ? DCPFrameType.Broadcast : DCPFrameType.Unicast).CreateValue() as DCPFrameType._DCPValue;
            frame.Data.Header.FrameMark = (set ? DCPFrameMark.SetRequest : DCPFrameMark.GetRequest).CreateValue() as DCPFrameMark._DCPValue;
            frame.Data.Header.XID = DCPXID.DCPType.CreateValue(xid) as DCPXID._DCPValue;
            frame.Data.Data = block;
            frame.Data.Header.DCPLength.DCPLength = block.Length;
            return frame;
        }

        /// <summary>
        /// With null data, as in a scan, the length field is left as a new DCPLength value holds
        /// it.
        /// </summary>
        static DCPDataBlock._DCPValue Block(DCPDataOption._DCPOption option, ICreateValue child, IDCPValue data)
        {
            var block = new DCPDataBlock._DCPValue();
            block.Header = new DCPDataHeader._DCPValue();
            block.Header.Option = option.CreateValue() as DCPDataOption._DCPValue;
            block.Header.ChildOption = child.CreateValue();
            block.Header.DCPLength = new DCPLength._DCPValue();
            block.Data = data;
            if (data != null) { block.Header.DCPLength.DCPLength = data.Length; }
            return block;
        }

        /// <summary>Reads a set response as the remoters do; null when it is not one for this id and option.</summary>
        static bool? SetResult(byte[] data, int xid, DCPDataOption._DCPOption option, DCPValue child)
        {
            var frame = new DCPProtocolFrame._DCPValue();
            frame.CopyFrom(data, 0);
            var header = frame.Data.Header;
            int id;
            header.XID.GetValue(out id);
            // Any frame that is not a unicast set response with the same xid gives null, so a
            // reply to another request is ignored rather than read as a refusal.
            if (header.FrameType != DCPFrameType.Unicast || header.FrameMark != DCPFrameMark.SetResponse || id != xid) { return null; }
            var block = frame.Data.Data;
            // A differing option or child option also gives null. Otherwise the result is the
            // boolean payload's value, or null when the payload is not a boolean.
            if (block.Header.Option != option || block.Header.ChildOption as DCPValue != child) { return null; }
            var value = block.Data as DCPBoolean._DCPValue;
            return value == null ? null : value.DCPValue;
        }

        static DCPDataBlock._DCPValue IPBlock(string ip, string mask, string gateway)
        {
            var value = new DCPIP._DCPValue();
            value.IPAddress = DCPIPAddress.DCPType.CreateValue(ip) as DCPIPAddress._DCPValue;
            value.Subnet = DCPIPAddress.DCPType.CreateValue(mask) as DCPIPAddress._DCPValue;
            value.Gateway = DCPIPAddress.DCPType.CreateValue(gateway) as DCPIPAddress._DCPValue;
            return Block(DCPDataOption.Network, DCPNetwork.IP, value);
        }

        /// <summary>Scans the card; returns the one answer's scan block.</summary>
        static DCPScan._DCPValue Scan(string cardId)
        {
            // Each scan gets a fresh xid, which the single reply must echo. The broadcast goes to
            // the fixed receiver address given here.
            int xid = DCPXID.DCPType.GenerateXID();
            var replies = Exchange(cardId, mac => Request(mac, "01:0E:FC:00:00:00", true, false, xid, Block(DCPDataOption.Broadcast, DCPBroadcast.Scan, null)));
            var frame = new DCPProtocolFrame._DCPValue();
            frame.CopyFrom(Assert.Single(replies), 0);
            int id;
            frame.Data.Header.XID.GetValue(out id);
            Assert.Equal(xid, id);
            Assert.True(frame.Data.Data.Header.ChildOption as DCPValue == DCPBroadcast.Scan);
            return (DCPScan._DCPValue)frame.Data.Data.Data;
        }

        /// <summary>
        /// Reads the MAC string out of a scan block; Address below reads the IP the same way.
        /// </summary>
        static string Mac(DCPScan._DCPValue scan)
        {
            string mac;
            ((DCPAddress._DCPValue)scan.MAC.Data).GetValue(out mac);
            return mac;
        }

        static string Address(DCPScan._DCPValue scan)
        {
            string ip;
            ((DCPIP._DCPValue)scan.IP.Data).IPAddress.GetValue(out ip);
            return ip;
        }

        [Fact]
        public void ScanReadsNameTypeSerialAndAddresses()
        {
            using (var device = new StandInDevice("PU620:press-left"))
            {
                var scan = Scan(CardId(device));
                string mask, gateway;
                var addresses = (DCPIP._DCPValue)scan.IP.Data;
                addresses.Subnet.GetValue(out mask);
                addresses.Gateway.GetValue(out gateway);
                // The device type and both version strings are expected to end in a newline as
                // read, and the network name to be p600- followed by the device name.
                Assert.Equal(new[] { "p600-press-left", "PU620\n", "press-left", "V1.0.0\n", "1.0\n" },
                    new[] { scan.NetworkName, scan.DeviceType, scan.DeviceName, scan.SoftwareVersion, scan.HardwareVersion }
                        .Select(b => ((DCPString._DCPValue)b.Data).String));
                Assert.StartsWith("PU620-", ((DCPString._DCPValue)scan.SerialNumber.Data).String);
                Assert.Equal(new[] { device.Addresses[0], "255.255.255.0", device.Subnet + ".1" }, new[] { Address(scan), mask, gateway });
                // The MAC is twelve uppercase hex digits with no separators.
                Assert.Matches("^([0-9A-F]{2}){6}$", Mac(scan));
                Assert.True(((DCPHost._DCPValue)scan.Host.Data).IsHost);
            }
        }

        [Fact]
        public void SetIPAddressRefusedReadsFalseAndOtherIdIsNotTaken()
        {
            using (var device = new StandInDevice("PU620:press-left"))
            {
                string card = CardId(device), mac = Mac(Scan(card));
                int xid = DCPXID.DCPType.GenerateXID();
                // The broadcast address of its own subnet: the device refuses it.
                var replies = Exchange(card, own => Request(own, mac, false, true, xid, IPBlock(device.Subnet + ".255", "255.255.255.0", device.Subnet + ".1")));

                // The single reply carries the refusal as a false boolean. Reading the same frame
                // with xid + 1 gives null, which shows a response to another id is not taken as an
                // answer.
                var reply = Assert.Single(replies);
                Assert.False(SetResult(reply, xid, DCPDataOption.Network, DCPNetwork.IP));
                Assert.Null(SetResult(reply, xid + 1, DCPDataOption.Network, DCPNetwork.IP));
                // A fresh scan confirms the device kept its first address.
                Assert.Equal(device.Addresses[0], Address(Scan(card)));
            }
        }

        [Fact]
        public void BlinkIsAnsweredAndOnlyTDCPFramesAreHandedOn()
        {
            using (var device = new StandInDevice("PU620:press-left"))
            {
                string card = CardId(device), mac = Mac(Scan(card));
                var blink = new DCPBlink._DCPValue();
                // These values are checked against the device's own log line asserted at the end.
                blink.On = new DCPInt16._DCPValue { DCPValue = 500 };
                blink.Off = new DCPInt16._DCPValue { DCPValue = 250 };
                blink.Span = new DCPInt32._DCPValue { DCPValue = 10000 };
                int xid = DCPXID.DCPType.GenerateXID();
                // While the connector listens, a datagram to the device brings its answer to the address lookup (an
                // ARP frame) onto the card: the connector hands on only the TDCP frame.
                System.Action other = () => { using (var udp = new System.Net.Sockets.UdpClient()) { udp.Send(new byte[1], 1, device.Addresses[0], 9); } };
                // One frame is expected even though other sends a UDP datagram to port 9. The
                // lookup traffic this causes on the card must not be handed on, so Assert.Single
                // holds.
                var replies = Exchange(card, own => Request(own, mac, false, true, xid, Block(DCPDataOption.Control, DCPControl.Blink, blink)), 1, other);

                Assert.True(SetResult(Assert.Single(replies), xid, DCPDataOption.Control, DCPControl.Blink));
                // WaitFor returns the device's output line containing blinking. Its ending shows
                // the on, off and span values arrived unchanged.
                Assert.EndsWith("blinking 500 ms on, 250 ms off for 10000 ms", device.WaitFor("blinking"));
            }
        }
    }
}
