using System.Xml;
using Newtonsoft.Json.Linq;
using PelmeDor.Common;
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
            JArray eth = JArray.Parse("[{Name:'ETH1',PortType:'0',PortTypeName:'ETH',Path:'eth0',IPAddress:'127.0.0.1',Enable:true,OrderNumber:1}]");
            JArray com = JArray.Parse("[{Name:'COM1',PortType:'0',PortTypeName:'RS485',Path:'ttymxc1',Enable:false,OrderNumber:2,BaudRate:'9600',DataBit:'8',CheckBit:'N',StopBit:'1',Timeout:'500'}]");
            foreach (XmlNode node in new ETHPortXmlWriterImpl().ToNode(doc, device, eth)) device.AppendChild(node);
            foreach (XmlNode node in new COMPortXmlWriterImpl().ToNode(doc, device, com)) device.AppendChild(node);

            JArray ethBack = new ETHPortXmlReaderImpl().ToView(device.SelectNodes("ETH"));
            JArray comBack = new COMPortXmlReaderImpl().ToView(device.SelectNodes("COM"));

            Assert.True(JToken.DeepEquals(eth, ethBack), ethBack.ToString());
            Assert.True(JToken.DeepEquals(com, comBack), comBack.ToString());
        }

        [Fact]
        public void LocalIOWritesItsChannelGroupsAndChannels()
        {
            XmlDocument doc = new XmlDocument();
            LOCXmlWriterImpl writer = new LOCXmlWriterImpl { ModuleXmlWriter = new ChannelGroupXmlWriterImpl() };
            JToken loc = JToken.Parse("{LOCType:'2',LOCTypeName:'LOC',Protocol:'0',PositionName:'0',Count:'1',OrderNumber:'0'," +
                "ModuleList:[{Category:'IOModule',ModuleType:'AI710',ModuleTypeName:'AI710',PositionName:'1',OrderNumber:'1',ChannelList:[{Name:'AI0',ChannelType:'4-20mA',OrderNumber:'0'}]}]}");

            XmlNode node = writer.ToNode(doc, doc, loc);

            Assert.Equal("LOC", node.Name);
            XmlElement module = (XmlElement)node.SelectSingleNode("*[@id]");
            Assert.Equal("IOModule", module.Name);
            Assert.Equal("AI710", module.GetAttribute("type"));
            Assert.Equal("4-20mA", ((XmlElement)module.SelectSingleNode("channel")).GetAttribute("type"));
        }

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
