/*
 * Round-trips parts of the P700 configuration XML. Writer implementations turn JSON views into
 * XmlNodes, which are hung under a DEVICE element, and the matching readers must rebuild JSON
 * equal to what went in. The local IO test builds one writer and one reader from sub-writers and
 * sub-readers for channel groups, channels and ModBus ports, so all of them take part in a single
 * pass. An address check from Util is also pinned down.
 */
using System.Xml;
using Newtonsoft.Json.Linq;
using PelmeDor.Common;
using PelmeDor.Common.XML.Impl;
using PelmeDor.P700.XML.CPU.Impl;
using PelmeDor.P700.XML.Impl;
using Xunit;

namespace Program.Tests.P700
{
    /// <summary>
    /// The P700 configuration file (truboot.xml): what compile writes, decompile reads back.
    /// </summary>
    public class P700XmlTests
    {
        [Fact]
        public void CompiledPortsReadBackOnDecompile()
        {
            XmlDocument doc = new XmlDocument();
            XmlElement device = doc.CreateElement("DEVICE");
            doc.AppendChild(device);
            // Every property here, including the boolean Enable and the numeric OrderNumber, has
            // to come back from the reader for DeepEquals to hold, so a field the writer drops or
            // the reader renames fails the test.
            JArray eth = JArray.Parse("[{Name:'ETH1',PortType:'0',PortTypeName:'ETH',Path:'eth0',IPAddress:'127.0.0.1',Enable:true,OrderNumber:1}]");
            JArray com = JArray.Parse("[{Name:'COM1',PortType:'0',PortTypeName:'RS485',Path:'ttymxc1',Enable:false,OrderNumber:2,BaudRate:'9600',DataBit:'8',CheckBit:'N',StopBit:'1',Timeout:'500'}]");
            // The nodes ToNode returns are appended here, and the readers below find them only as
            // children of device.
            foreach (XmlNode node in new ETHPortXmlWriterImpl().ToNode(doc, device, eth)) device.AppendChild(node);
            foreach (XmlNode node in new COMPortXmlWriterImpl().ToNode(doc, device, com)) device.AppendChild(node);

            // SelectNodes with a bare name selects child elements of that name, so the writers
            // must emit elements named ETH and COM.
            JArray ethBack = new ETHPortXmlReaderImpl().ToView(device.SelectNodes("ETH"));
            JArray comBack = new COMPortXmlReaderImpl().ToView(device.SelectNodes("COM"));

            Assert.True(JToken.DeepEquals(eth, ethBack), ethBack.ToString());
            Assert.True(JToken.DeepEquals(com, comBack), comBack.ToString());
        }

        [Fact]
        public void LocalIOReadsBackItsPortsChannelGroupsAndChannels()
        {
            XmlDocument doc = new XmlDocument();
            LOCXmlWriterImpl writer = new LOCXmlWriterImpl { ModuleXmlWriter = new ChannelGroupXmlWriterImpl(),
                ETHXmlWriter = new PelmeDor.P700.XML.Slave.ModBus.Impl.ETHXmlWriterImpl(), COMXmlWriter = new PelmeDor.P700.XML.Slave.ModBus.Impl.COMXmlWriterImpl() };
            // The channel group reader reads a module's ChannelList through its ChannelXmlReader,
            // so the channel asserted below depends on it.
            LOCXmlReaderImpl reader = new LOCXmlReaderImpl { ModuleXmlReader = new ChannelGroupXmlReaderImpl { ChannelXmlReader = new ChannelXmlReaderImpl() },
                ETHXmlReader = new PelmeDor.P700.XML.Slave.ModBus.Impl.ETHXmlReaderImpl(), COMXmlReader = new PelmeDor.P700.XML.Slave.ModBus.Impl.COMXmlReaderImpl() };
            JToken loc = JToken.Parse("{LOCType:'2',LOCTypeName:'LOC',Protocol:'0',PositionName:'0',Count:'1',OrderNumber:'0'," +
                "ETHList:[{Name:'ip1',Path:'eth0',IPAddress:'127.0.0.1',Enable:true,OrderNumber:0}],COMList:[]," +
                "ModuleList:[{Category:'AI',ModuleType:'5',ModuleTypeName:'AI710',PositionName:'1',OrderNumber:'1',AICount:4," +
                "ChannelList:[{Name:'AI0',DataType:'INT',ChannelType:'1',OPC:true,OrderNumber:'0'}]}]}");

            // The writer gets the document itself as parent, and its result goes straight to the
            // reader with nothing saved or parsed in between.
            JToken back = reader.ToView(writer.ToNode(doc, doc, loc));

            // Only the ETH list is compared whole, while the module and channel are checked field
            // by field.
            Assert.True(JToken.DeepEquals(loc["ETHList"], back["ETHList"]), back.ToString());
            Assert.Empty((JArray)back["COMList"]);
            JToken module = back["ModuleList"][0];
            Assert.Equal("AI", (string)module["Category"]);
            Assert.Equal(4, (int)module["AICount"]);
            JToken channel = module["ChannelList"][0];
            Assert.Equal("INT", (string)channel["DataType"]);
            Assert.True((bool)channel["OPC"]);
        }

        /// <summary>
        /// An octet above 255 and an empty string are both expected to be rejected.
        /// </summary>
        [Theory]
        [InlineData("127.0.0.1", true)]
        [InlineData("300.0.0.1", false)]
        [InlineData("", false)]
        public void EthernetAddressIsChecked(string address, bool valid)
        {
            Assert.Equal(valid, Util.CheckIPAddress(address));
        }
    }
}
