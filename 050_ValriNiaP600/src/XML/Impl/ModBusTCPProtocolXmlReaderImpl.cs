/*
 * Reads a TCP element into a JSON view whose Enable, Port, LinkCount and KeepAliveTime come from
 * the Enable, port, link_num and keep_alive_time attributes. Each missing attribute gets a
 * default: enabled, "502", "1" and "1000". The numeric settings stay strings. A null node gives
 * null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System.Xml;
using System;
using NLog;

namespace ValriNia.P600.XML.Impl
{
    /**
     * MODBUS TCP XML读工具实现
     */
    [AppService(Name = "ModBusTCPProtocolXmlReader", Type = typeof(IModBusTCPProtocolXmlReader))]
    public class ModBusTCPProtocolXmlReaderImpl : IModBusTCPProtocolXmlReader
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /**
         * 将MODBUSTCP协议节点转化为MODBUS TCP协议视图
         */
        public JToken ToView(XmlNode protocolNode)
        {
            log.Debug("将MODBUSTCP协议节点转化为MODBUSTCP协议视图...");
            JToken modbustcpJToken = null;
            if(protocolNode != null)
            {
                modbustcpJToken = new JObject();
                //获取协议状态
                bool enable = true;
                XmlAttribute enableAttr = protocolNode.Attributes["Enable"];
                if (enableAttr != null)
                {
                    string value = enableAttr.Value;
                    enable = value == "1";
                }
                modbustcpJToken["Enable"] = enable;

                //获取协议端口
                string port = "502";
                XmlAttribute portAttr = protocolNode.Attributes["port"];
                if (portAttr != null)
                {
                    port = portAttr.Value;
                }
                modbustcpJToken["Port"] = port;

                //获取协议链接数
                string linkCount = "1";
                XmlAttribute linkCountAttr = protocolNode.Attributes["link_num"];
                if (linkCountAttr != null)
                {
                    linkCount = linkCountAttr.Value;
                }
                modbustcpJToken["LinkCount"] = linkCount;

                //获取协议心跳时间
                string hbTime = "1000";
                XmlAttribute hbTimeAttr = protocolNode.Attributes["keep_alive_time"];
                if (hbTimeAttr != null)
                {
                    hbTime = hbTimeAttr.Value;
                }
                modbustcpJToken["KeepAliveTime"] = hbTime;
            }
            log.Debug("转化完成");
            return modbustcpJToken;
        }
    }
}
