using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.Server;
using Newtonsoft.Json.Linq;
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
            [AppResource]
            public IServerSession ServerSession;
        }

        static string CardId(TDCPStandInDevice device)
        {
            var app = new DCPScanner().Scan().GenerateApplication();
            var caller = new Caller();
            app.AppSession.Inject(caller);
            JArray cards = null;
            // The device manager's client on the app's server session, as 026's ServerClientFactoryImpl makes it.
            new BaseConcurrentEventServerClient(caller.ServerSession).CreateRequest("/TDCP/NetworkCard/GetCardList", null).Success(d => cards = d as JArray).Request();
            return cards.Single(c => c.Value<string>("Name") == device.CardName).Value<string>("NetworkCardId");
        }

        /// <summary>Sends the frame made for the card's MAC; returns the other frames the connector hands on.</summary>
        static List<byte[]> Exchange(string cardId, System.Func<string, DCPFrame> build, int frames = 1)
        {
            var received = new BlockingCollection<byte[]>();
            ITDCPNetworkConnector connector = new TDCPNetworkConnectorImpl();
            connector.NetworkCardId = cardId;
            string mac = connector.GetMACAddress();
            connector.OnDataReceived = (task, source, data) =>
            {
                if (!DCPFrameHelper.IsSendFrame(data, mac)) { received.Add(data); }
            };
            connector.Task = new object();
            connector.Startup();
            try
            {
                connector.Send(build(mac).Bytes);
                var result = new List<byte[]>();
                byte[] frame;
                while (result.Count < frames && received.TryTake(out frame, 3000)) { result.Add(frame); }
                System.Threading.Thread.Sleep(300);
                while (received.TryTake(out frame)) { result.Add(frame); }
                return result;
            }
            finally { connector.Shutdown(); }
        }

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
            if (header.FrameType != DCPFrameType.Unicast || header.FrameMark != DCPFrameMark.SetResponse || id != xid) { return null; }
            var block = frame.Data.Data;
            if (block.Header.Option != option || block.Header.ChildOption as DCPValue != child) { return null; }
            var value = block.Data as DCPBoolean._DCPValue;
            return value == null ? (bool?)null : value.DCPValue;
        }

        static DCPDataBlock._DCPValue IPBlock(string ip, string mask, string gateway)
        {
            var value = new DCPIP._DCPValue();
            value.IPAddress = DCPIPAddress.DCPType.CreateValue(ip) as DCPIPAddress._DCPValue;
            value.Subnet = DCPIPAddress.DCPType.CreateValue(mask) as DCPIPAddress._DCPValue;
            value.Gateway = DCPIPAddress.DCPType.CreateValue(gateway) as DCPIPAddress._DCPValue;
            return Block(DCPDataOption.Network, DCPNetwork.IP, value);
        }

        [NetnsFact]
        public void ScanReadsNameTypeSerialAndAddresses()
        {
            using (var device = new TDCPStandInDevice())
            {
                int xid = DCPXID.DCPType.GenerateXID();
                var replies = Exchange(CardId(device), mac => Request(mac, "01:0E:FC:00:00:00", true, false, xid, Block(DCPDataOption.Broadcast, DCPBroadcast.Scan, null)));

                var frame = new DCPProtocolFrame._DCPValue();
                frame.CopyFrom(Assert.Single(replies), 0);
                int id;
                frame.Data.Header.XID.GetValue(out id);
                Assert.Equal(xid, id);
                Assert.True(frame.Data.Data.Header.ChildOption as DCPValue == DCPBroadcast.Scan);
                var scan = (DCPScan._DCPValue)frame.Data.Data.Data;
                string mac, ip, mask, gateway;
                ((DCPAddress._DCPValue)scan.MAC.Data).GetValue(out mac);
                var addresses = (DCPIP._DCPValue)scan.IP.Data;
                addresses.IPAddress.GetValue(out ip);
                addresses.Subnet.GetValue(out mask);
                addresses.Gateway.GetValue(out gateway);
                Assert.Equal(new[] { "p600-line-1", "PU620\n", "press-left", "PU620-0042", "V1.2.3\n", "HW-B\n" },
                    new[] { scan.NetworkName, scan.DeviceType, scan.DeviceName, scan.SerialNumber, scan.SoftwareVersion, scan.HardwareVersion }
                        .Select(b => ((DCPString._DCPValue)b.Data).String));
                Assert.Equal(new[] { device.MacText, "198.51.100.2", "255.255.255.252", "198.51.100.1" }, new[] { mac, ip, mask, gateway });
                Assert.True(((DCPHost._DCPValue)scan.Host.Data).IsHost);
                Assert.Equal(3, ((DCPPosition._DCPValue)scan.Position.Data).Position);
            }
        }

        [NetnsFact]
        public void SetIPAddressIsAnsweredAndTaken()
        {
            using (var device = new TDCPStandInDevice())
            {
                int xid = DCPXID.DCPType.GenerateXID();
                var replies = Exchange(CardId(device), mac => Request(mac, device.MacText, false, true, xid, IPBlock("198.51.100.6", "255.255.255.252", "198.51.100.5")));

                Assert.True(SetResult(Assert.Single(replies), xid, DCPDataOption.Network, DCPNetwork.IP));
                Assert.Equal("198.51.100.6", device.IP.ToString());
                Assert.Equal("198.51.100.5", device.Gateway.ToString());
            }
        }

        [NetnsFact]
        public void SetIPAddressRefusedReadsFalseAndOtherIdIsNotTaken()
        {
            using (var device = new TDCPStandInDevice())
            {
                int xid = DCPXID.DCPType.GenerateXID();
                // The broadcast address of its own subnet: the device refuses it.
                var replies = Exchange(CardId(device), mac => Request(mac, device.MacText, false, true, xid, IPBlock("198.51.100.7", "255.255.255.252", "198.51.100.5")));

                var reply = Assert.Single(replies);
                Assert.False(SetResult(reply, xid, DCPDataOption.Network, DCPNetwork.IP));
                Assert.Null(SetResult(reply, xid + 1, DCPDataOption.Network, DCPNetwork.IP));
                Assert.Equal("198.51.100.2", device.IP.ToString());
            }
        }

        [NetnsFact]
        public void BlinkIsAnsweredAndOnlyTDCPFramesAreHandedOn()
        {
            using (var device = new TDCPStandInDevice())
            {
                device.SendOtherEtherType = true;
                var blink = new DCPBlink._DCPValue();
                blink.On = new DCPInt16._DCPValue { DCPValue = 500 };
                blink.Off = new DCPInt16._DCPValue { DCPValue = 500 };
                blink.Span = new DCPInt32._DCPValue { DCPValue = 10000 };
                int xid = DCPXID.DCPType.GenerateXID();
                var replies = Exchange(CardId(device), mac => Request(mac, device.MacText, false, true, xid, Block(DCPDataOption.Control, DCPControl.Blink, blink)));

                Assert.True(SetResult(Assert.Single(replies), xid, DCPDataOption.Control, DCPControl.Blink));
                Assert.Equal(new[] { 500, 500, 10000 }, Assert.Single(device.Blinks));
            }
        }
    }
}
