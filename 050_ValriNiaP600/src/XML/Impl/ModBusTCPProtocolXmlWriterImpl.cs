/*
 * Writes a TCP protocol view as a TCP element whose port, link_num and keep_alive_time attributes
 * come from Port, LinkCount and KeepAliveTime, the inverse of ModBusTCPProtocolXmlReaderImpl. A
 * false Enable, a null doc or a null view gives null, and ModBusIOXmlWriterImpl then leaves TCP
 * out. The element is created on doc but not attached.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System.Xml;
using NLog;

namespace ValriNia.P600.XML.Impl
{
    [AppService(Name = "ModBusTCPProtocolXmlWriter", Type = typeof(IModBusTCPProtocolXmlWriter))]
    public class ModBusTCPProtocolXmlWriterImpl : IModBusTCPProtocolXmlWriter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /**
         * 将MODBUSTCP协议视图转化MODBUSTCP协议节点
         */
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken protocolJToken)
        {
            log.Debug("将MODBUSTCP协议视图转化MODBUSTCP协议节点...");
            XmlNode protocolNode = null;
            if (doc != null)
            {
                if (protocolJToken != null)
                {
                    bool enable = protocolJToken.Value<bool>("Enable");
                    // Enable itself is not written, and the TCP reader treats a missing Enable as
                    // enabled, so the element reads back as enabled.
                    if (enable)
                    {
                        //创建TCP节点
                        protocolNode = doc.CreateElement("TCP");

                        //设置端口
                        string port = protocolJToken.Value<string>("Port");
                        XmlAttribute portAttr = doc.CreateAttribute("port");
                        portAttr.Value = port;
                        protocolNode.Attributes.Append(portAttr);
                        //设置链接数
                        string linkCount = protocolJToken.Value<string>("LinkCount");
                        XmlAttribute linkCountAttr = doc.CreateAttribute("link_num");
                        linkCountAttr.Value = linkCount;
                        protocolNode.Attributes.Append(linkCountAttr);
                        //设置心跳时间
                        string heartTime = protocolJToken.Value<string>("KeepAliveTime");
                        XmlAttribute heartTimeAttr = doc.CreateAttribute("keep_alive_time");
                        heartTimeAttr.Value = heartTime;
                        protocolNode.Attributes.Append(heartTimeAttr);
                    }
                }
            }
            log.Debug("转化完成");
            return protocolNode;
        }
    }
}
