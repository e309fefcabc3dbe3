/*
 * Writes an RTU protocol view as an RTU element with id, tty_device, baud, data_bits, parity_bits,
 * stop_bits and keep_alive_time attributes, the inverse of ModBusRTUProtocolXmlReaderImpl. Only
 * Path has a fallback; the other settings are written from the view as they stand. When Enable is
 * false, or doc or the view is null, no element is produced and null is returned, which
 * ModBusIOXmlWriterImpl treats as leaving RTU out. The element is created on doc but not attached.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System.Xml;
using NLog;

namespace ValriNia.P600.XML.Impl
{
    /**
     * MODBUS RTU XML写工具实现
     */
    [AppService(Name = "ModBusRTUProtocolXmlWriter", Type = typeof(IModBusRTUProtocolXmlWriter))]
    public class ModBusRTUProtocolXmlWriterImpl : IModBusRTUProtocolXmlWriter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /**
         * 将MODBUSRTU协议视图转化为MODBUSRTU协议节点
         */
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken protocolJToken)
        {
            log.Debug("将MODBUSRTU协议视图转化MODBUSRTU协议节点...");
            XmlNode protocolNode = null;
            if (doc != null)
            {
                if (protocolJToken != null)
                {
                    bool enable = protocolJToken.Value<bool>("Enable");
                    // No Enable attribute is written, and the RTU reader treats its absence as
                    // enabled, so an element written here reads back with Enable true.
                    if (enable)
                    {
                        //创建RTU节点
                        protocolNode = doc.CreateElement("RTU");

                        //设置开机ID
                        string deviceId = protocolJToken.Value<string>("DevicePosition");
                        XmlAttribute deviceIdAttr = doc.CreateAttribute("id");
                        deviceIdAttr.Value = deviceId;
                        protocolNode.Attributes.Append(deviceIdAttr);
                        //设置设备路径
                        string path = protocolJToken.Value<string>("Path");
                        // A null or empty Path falls back to /dev/ttySTM1, the same default the
                        // reader uses, so tty_device is never empty.
                        if(string.IsNullOrEmpty(path))
                        {
                           path = "/dev/ttySTM1";
                        }
                        XmlAttribute pathAttr = doc.CreateAttribute("tty_device");
                        pathAttr.Value = path;
                        protocolNode.Attributes.Append(pathAttr);
                        //设置波特率
                        string baud = protocolJToken.Value<string>("BaudRate");
                        XmlAttribute baudAttr = doc.CreateAttribute("baud");
                        baudAttr.Value = baud;
                        protocolNode.Attributes.Append(baudAttr);
                        //设置数据位数
                        string dataBit = protocolJToken.Value<string>("DataBit");
                        XmlAttribute dataBitAttr = doc.CreateAttribute("data_bits");
                        dataBitAttr.Value = dataBit;
                        protocolNode.Attributes.Append(dataBitAttr);
                        //设置校验位数
                        string checkBit = protocolJToken.Value<string>("CheckBit");
                        XmlAttribute checkBitAttr = doc.CreateAttribute("parity_bits");
                        checkBitAttr.Value = checkBit;
                        protocolNode.Attributes.Append(checkBitAttr);
                        //设置停止位数
                        string stopBit = protocolJToken.Value<string>("StopBit");
                        XmlAttribute stopBitAttr = doc.CreateAttribute("stop_bits");
                        stopBitAttr.Value = stopBit;
                        protocolNode.Attributes.Append(stopBitAttr);
                        //设置心跳时间
                        string timeout = protocolJToken.Value<string>("Timeout");
                        XmlAttribute timeoutAttr = doc.CreateAttribute("keep_alive_time");
                        timeoutAttr.Value = timeout;
                        protocolNode.Attributes.Append(timeoutAttr);
                    }
                }
            }
            log.Debug("转化完成");
            return protocolNode;
        }
    }
}
