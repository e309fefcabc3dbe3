/*
 * Reads the whole MODBUS I/O configuration under a root node into one JSON view. It looks for a
 * MODBUS child and takes that child's version attribute as Version. It hands the RTU and TCP
 * children to the injected protocol readers and stores their views under Protocol. It hands the
 * io_module child to the injected LOCXmlReader and stores that view as LOC. ModBusIOXmlWriterImpl
 * produces the inverse shape, wrapping MODBUS in Root_Node.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System.Xml;
using NLog;

namespace ValriNia.P600.XML.Impl
{
    [AppService(Name = "ModBusIOXmlReader", Type = typeof(IModBusIOXmlReader))]
    public class ModBusIOXmlReaderImpl : IModBusIOXmlReader
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /**
         * RTUXML读工具实现
         */
        [AppResource("ModBusRTUProtocolXmlReader")]
        public IModBusRTUProtocolXmlReader RTUProtocolXmlReader;

        /**
         * TCPXML读工具实现
         */
        [AppResource("ModBusTCPProtocolXmlReader")]
        public IModBusTCPProtocolXmlReader TCPProtocolXmlReader;

        /**
         * 机箱XML读工具实现
         */
        [AppResource("LOCXmlReader")]
        public ILOCXmlReader LOCXmlReader;

        /**
         * 将MODBUSIO配置节点转化为MODBUSIO配置视图
         */
        public JToken ToView(XmlNode modbusNode)
        {
            log.Debug("将MODBUSIO配置节点转化MODBUSIO配置视图...");
            JToken modbusJToken = null;
            if (modbusNode != null)
            {
                // modbusNode is the parent of MODBUS, not MODBUS itself; if it has no direct
                // MODBUS child, the result is null.
                XmlNode modbusfNode = modbusNode.SelectSingleNode("MODBUS");
                if(modbusfNode != null)
                {
                    modbusJToken = new JObject();

                    //获取根节点版本号
                    string version = null;
                    XmlAttribute versionAttr = modbusfNode.Attributes["version"];
                    if (versionAttr != null)
                    {
                        version = versionAttr.Value;
                    }
                    modbusJToken["Version"] = version;

                    //获取RTU和TCP节点
                    JToken protocolJToken = new JObject();
                    //获取RTU节点
                    XmlNode rtuNode = modbusfNode.SelectSingleNode("RTU");
                    // Only the first RTU child is read, because SelectSingleNode ignores later
                    // ones; the same holds for TCP and io_module.
                    if (rtuNode != null)
                    {
                        JToken rtuJToken = this.RTUProtocolXmlReader.ToView(rtuNode);
                        if (rtuJToken != null)
                        {
                            protocolJToken["RTU"] = rtuJToken;
                        }
                    }
                    //获取TCP节点
                    XmlNode tcpNode = modbusfNode.SelectSingleNode("TCP");
                    if (tcpNode != null)
                    {
                        JToken tcpJToken = this.TCPProtocolXmlReader.ToView(tcpNode);
                        if (tcpJToken != null)
                        {
                            protocolJToken["TCP"] = tcpJToken;
                        }
                    }
                    // Protocol is set whenever MODBUS exists and is an empty object when neither
                    // RTU nor TCP is present, so callers can index it without a null check.
                    modbusJToken["Protocol"] = protocolJToken;
                    
                    
                    //获取机箱列表节点
                    XmlNode locNode = modbusfNode.SelectSingleNode("io_module");
                    if (locNode != null)
                    {
                        JToken locJToken = this.LOCXmlReader.ToView(locNode);
                        if (locJToken != null)
                        {
                            // LOC is absent when there is no io_module child or when the LOC
                            // reader returns null.
                            modbusJToken["LOC"] = locJToken;
                        }
                    }
                }        
            }
            log.Debug("转化完成");
            return modbusJToken;
        }
    }
}
