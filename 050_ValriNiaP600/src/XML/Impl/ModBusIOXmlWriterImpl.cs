/*
 * Writes a MODBUS I/O view back to XML, building a Root_Node with one MODBUS child. MODBUS holds
 * the version attribute, the RTU and TCP elements from the injected protocol writers, and the
 * io_module element from the injected LOCXmlWriter. Children are appended in the order RTU, TCP,
 * io_module. A protocol whose view has Enable false is left out, so disabling a protocol removes
 * its element from the output. Root_Node is returned detached, and a null doc or null view gives
 * null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System.Xml;
using NLog;

namespace ValriNia.P600.XML.Impl
{
    [AppService(Name = "ModBusIOXmlWriter", Type = typeof(IModBusIOXmlWriter))]
    public class ModBusIOXmlWriterImpl : IModBusIOXmlWriter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /**
         * RTUXML写工具实现
         */
        [AppResource("ModBusRTUProtocolXmlWriter")]
        public IModBusRTUProtocolXmlWriter RTUProtocolXmlWriter;

        /**
         * TCPXML写工具实现
         */
        [AppResource("ModBusTCPProtocolXmlWriter")]
        public IModBusTCPProtocolXmlWriter TCPProtocolXmlWriter;

        /**
         * 机箱XML写工具实现
         */
        [AppResource("LOCXmlWriter")]
        public ILOCXmlWriter LOCXmlWriter;

        /**
         * 将MODBUSIO配置视图转化为MODBUSIO配置节点
         */
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken modbusJToken)
        {
            log.Debug("将MODBUSIO配置视图转化为MODBUSIO配置节点...");
            XmlNode modbusNode = null;
            if (doc != null)
            {
                if (modbusJToken != null)
                {
                    // Root_Node wraps MODBUS because ModBusIOXmlReaderImpl looks for a MODBUS
                    // child of the node it is given, so the result can be read back.
                    modbusNode = doc.CreateElement("Root_Node");

                    XmlNode modbusfNode = doc.CreateElement("MODBUS");
                    
                    //创建根节点版本号(创建Version节点)
                    string version = modbusJToken.Value<string>("Version");
                    XmlAttribute versionAttr = doc.CreateAttribute("version");
                    versionAttr.Value = version;
                    modbusfNode.Attributes.Append(versionAttr);

                    //创建RTU和TCP协议节点
                    JToken protocolJToken = modbusJToken["Protocol"];
                    if (protocolJToken != null)
                    {
                        //创建RTU节点
                        JToken rtuJToken = protocolJToken["RTU"];
                        if (rtuJToken != null)
                        {
                            // Enable is checked here and again inside the RTU writer, which also
                            // returns null when it is false; either way no RTU element is written
                            // for a disabled protocol.
                            bool rtuEnabled = rtuJToken.Value<bool>("Enable");
                            //如果启用RTU创建RTU节点
                            if (rtuEnabled)
                            {
                                XmlNode rtuNode = this.RTUProtocolXmlWriter.ToNode(doc, modbusfNode, rtuJToken);
                                if (rtuNode != null)
                                {
                                    modbusfNode.AppendChild(rtuNode);
                                }
                            }
                        }
                        //创建TCP节点
                        JToken tcpJToken = protocolJToken["TCP"];
                        if (tcpJToken != null)
                        {
                            // Same double check as for RTU; a disabled TCP view produces no TCP
                            // element.
                            bool tcpEnabled = tcpJToken.Value<bool>("Enable");
                            //如果启用TCP创建TCP节点
                            if (tcpEnabled)
                            {
                                XmlNode tcpNode = this.TCPProtocolXmlWriter.ToNode(doc, modbusfNode, tcpJToken);
                                if (tcpNode != null)
                                {
                                    modbusfNode.AppendChild(tcpNode);
                                }
                            }
                        }
                    }

                    //创建机箱节点
                    JToken locJToken = modbusJToken["LOC"];
                    // The LOC view has no enable flag and is written whenever it is present.
                    if (locJToken != null)
                    {
                        XmlNode locNode = this.LOCXmlWriter.ToNode(doc, modbusfNode, locJToken);
                        if (locNode != null)
                        {
                            modbusfNode.AppendChild(locNode);
                        }
                    }
                    // MODBUS is attached only after its children are added, so a produced
                    // Root_Node always has exactly one MODBUS child.
                    modbusNode.AppendChild(modbusfNode);
                }        
            }
            log.Debug("转化完成");
            return modbusNode;
        }
    }
}
