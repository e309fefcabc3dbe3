/*
 * Reads an RTU element into a JSON view. The Enable, id, tty_device, baud, data_bits, parity_bits,
 * stop_bits and keep_alive_time attributes map to Enable, DevicePosition, Path, BaudRate, DataBit,
 * CheckBit, StopBit and Timeout. Every setting except DevicePosition has a default that is used
 * when the attribute is missing, so a bare RTU element still yields a complete view. All values
 * except Enable stay strings. A null node gives null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System.Xml;
using NLog;

namespace ValriNia.P600.XML.Impl
{
    /**
     * MODBUS RTU XML读工具实现
     */
    [AppService(Name = "ModBusRTUProtocolXmlReader", Type = typeof(IModBusRTUProtocolXmlReader))]
    public class ModBusRTUProtocolXmlReaderImpl : IModBusRTUProtocolXmlReader
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /**
         * 将MODBUSRTU协议节点转化为MODBUS RTU协议视图
         */
        public JToken ToView(XmlNode protocolNode)
        {
            log.Debug("将MODBUSRTU协议节点转化为MODBUSRTU协议视图...");
            JToken modbusrtuJToken = null;
            if(protocolNode != null)
            {
                modbusrtuJToken = new JObject();
                //获取协议状态
                bool enable = true;
                XmlAttribute enableAttr = protocolNode.Attributes["Enable"];
                if (enableAttr != null)
                {
                    string value = enableAttr.Value;
                    enable = value == "1";
                }
                modbusrtuJToken["Enable"] = enable;

                //获取RTU协议开机ID
                string id = null;
                XmlAttribute idAttr = protocolNode.Attributes["id"];
                if (idAttr != null)
                {
                    id = idAttr.Value;
                }
                modbusrtuJToken["DevicePosition"] = id;
                //获取RTU协议设备路径
                string path = "/dev/ttySTM1";
                XmlAttribute pathAttr = protocolNode.Attributes["tty_device"];
                if (pathAttr != null)
                {
                    path = pathAttr.Value;
                }
                modbusrtuJToken["Path"] = path;
                //获取RTU协议波特率
                string baud = "4800";
                XmlAttribute baudAttr = protocolNode.Attributes["baud"];
                if (baudAttr != null)
                {
                    baud = baudAttr.Value;
                }
                modbusrtuJToken["BaudRate"] = baud;
                //获取RTU协议数据位
                string dataBit = "7";
                XmlAttribute dataBitAttr = protocolNode.Attributes["data_bits"];
                if (dataBitAttr != null)
                {
                    dataBit = dataBitAttr.Value;
                }
                modbusrtuJToken["DataBit"] = dataBit;
                //获取RTU协议校验位
                string checkBit = "None";
                XmlAttribute checkBitAttr = protocolNode.Attributes["parity_bits"];
                if (checkBitAttr != null)
                {
                    checkBit = checkBitAttr.Value;
                }
                modbusrtuJToken["CheckBit"] = checkBit;
                //获取RTU协议停止位
                string stopBit = "1";
                XmlAttribute stopBitAttr = protocolNode.Attributes["stop_bits"];
                if (stopBitAttr != null)
                {
                    stopBit = stopBitAttr.Value;
                }
                modbusrtuJToken["StopBit"] = stopBit;
                //获取RTU协议心跳时间
                string timeout = "1000";
                // keep_alive_time is exposed as Timeout here, and the RTU writer reads Timeout
                // back into keep_alive_time, so both names refer to the same setting.
                XmlAttribute timeoutAttr = protocolNode.Attributes["keep_alive_time"];
                if (timeoutAttr != null)
                {
                    timeout = timeoutAttr.Value;
                }
                modbusrtuJToken["Timeout"] = timeout;
            }

            log.Debug("转化完成");
            return modbusrtuJToken;
        }
    }
}
