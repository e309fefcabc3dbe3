/*
 * Turns one slave-device XML element into a flat JSON view. It reads the slave_id and mode
 * attributes, an optional TCP child and the first enabled COM child, and uses fixed defaults for
 * anything that is absent. Both the TCP and the serial settings are written to the view whatever
 * the Protocol value says, so a consumer always finds every field. Timeouts and intervals become
 * JSON integers, while ports, speed and the other serial values stay strings.
 */
using System;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.P500.Remoter.Impl
{
    [AppService(Names = new string[] { "RemoteCI510SingleDeviceXmlReader" },
               Types = new Type[] { typeof(ICI510SingleDeviceXmlReader) })]
    public class CI510SingleDeviceXmlReaderImpl : ICI510SingleDeviceXmlReader
    {
        public JToken ToView(XmlNode cI510SlaveNode)
        {
            JToken view = new JObject();

            // 支持的参数：
            // slave_id：从站ID（TCP和COM模式）
            // mode：工作模式，TRUBUS_TCP表示是TCP模式，TRUBUS_COM或TRUBUS_RTU表示是COM模式

            // 从站ID
            string slave_id = null;
            XmlAttribute attrSlaveId = cI510SlaveNode.Attributes["slave_id"];
            if (attrSlaveId != null)
            {
                slave_id = attrSlaveId.Value;
            }

            // When slave_id is missing, Position is stored as a JSON null rather than being left
            // out.
            view["Position"] = slave_id;

            // Protocol defaults to TRUBUS_TCP when there is no mode attribute. Any mode text is
            // copied through as it is, without being checked against the known names.
            string protocal = "TRUBUS_TCP";
            // 读取通讯模式
            XmlAttribute attrMode = cI510SlaveNode.Attributes["mode"];
            if (attrMode != null)
            {
                protocal = attrMode.Value;
            }

            view["Protocol"] = protocal;

            // 读取顺序TCP, RTU, COM
            int tcp_opt_timeout = 1000;
            int tcp_opt_interval = 10;
            string tcp_port = "502";
            // SelectSingleNode("TCP") matches only a direct child named TCP. If there is none, the
            // defaults of 1000, 10 and "502" stay in place.
            XmlNode tcpNode = cI510SlaveNode.SelectSingleNode("TCP");
            if (tcpNode != null)
            {
                // TCP的超时时间
                XmlAttribute attrTimeout = tcpNode.Attributes["timeout"];
                if (attrTimeout != null)
                {
                    string text = attrTimeout.Value;
                    // An empty attribute keeps the default. Text that is not a number makes
                    // int.Parse throw a FormatException, which leaves ToView without returning a
                    // view; the serial timeout and delay_time below behave the same way.
                    if (text != null && text.Length > 0)
                    {
                        tcp_opt_timeout = int.Parse(text);
                    }
                }

                // TCP的空闲等待时间
                XmlAttribute attrIdle = tcpNode.Attributes["interval"];
                if (attrIdle != null)
                {
                    string text = attrIdle.Value;
                    if (text != null && text.Length > 0)
                    {
                        tcp_opt_interval = int.Parse(text);
                    }
                }

                // TCP的端口
                XmlAttribute attrTcpPort = tcpNode.Attributes["tcp_port"];
                if (attrTcpPort != null)
                {
                    // The TCP port is kept as raw text, with no parsing and no trimming, unlike
                    // the COM port below.
                    tcp_port = attrTcpPort.Value;
                }
            }

            // 串口参数
            string com = "COM1";             // COM1
            string speed = "9600";           // 9600
            string databits = "8";           // 8
            string parity = "None";          // None
            string stopbits = "1";           // 1    
            int rtu_opt_timeout = 1000;   // 1000
            int rtu_opt_interval = 10;   // 10
            XmlNodeList COMNodes = cI510SlaveNode.SelectNodes("COM");
            // Several COM children may be present, but only the first whose enable attribute is
            // exactly "1" is used. If none matches, every serial field keeps its default: COM1,
            // 9600, 8, None, 1, 1000 and 10.
            if (COMNodes != null && COMNodes.Count > 0)
            {
                // 查找激活的那一个
                XmlNode COMNode = null;
                foreach (XmlNode comNode in COMNodes)
                {
                    if (comNode.Attributes["enable"].Value == "1")
                    {
                        COMNode = comNode;
                        break;
                    }
                }

                // 获取激活的设置
                if (COMNode != null)
                {
                    XmlAttribute attrToComPort = COMNode.Attributes["port"];
                    if (attrToComPort != null)
                    {
                        // The port number is trimmed and then prefixed, so port=" 3" becomes
                        // "COM3".
                        com = "COM" + attrToComPort.Value.Trim();
                    }

                    XmlAttribute attrComSpeed = COMNode.Attributes["speed"];
                    if (attrComSpeed != null)
                    {
                        speed = attrComSpeed.Value;
                    }

                    XmlAttribute attrComDataBit = COMNode.Attributes["databits"];
                    if (attrComDataBit != null)
                    {
                        databits = attrComDataBit.Value;
                    }

                    XmlAttribute attrComCheckBit = COMNode.Attributes["parity"];
                    if (attrComCheckBit != null)
                    {
                        parity = attrComCheckBit.Value;
                    }

                    XmlAttribute attrComStopBit = COMNode.Attributes["stopbits"];
                    if (attrComStopBit != null)
                    {
                        stopbits = attrComStopBit.Value;
                    }

                    XmlAttribute attrComTimeout = COMNode.Attributes["timeout"];
                    if (attrComTimeout != null)
                    {
                        string text = attrComTimeout.Value;
                        if (text != null && text.Length > 0)
                        {
                            rtu_opt_timeout = int.Parse(text);
                        }
                    }

                    // The serial interval is read from delay_time, not from interval as on the TCP
                    // node, and it is published as RTUInterval.
                    XmlAttribute attrComInterval = COMNode.Attributes["delay_time"];
                    if (attrComInterval != null)
                    {
                        string text = attrComInterval.Value;
                        if (text != null && text.Length > 0)
                        {
                            rtu_opt_interval = int.Parse(text);
                        }
                    }
                }
            }

            // TCP
            view["TCPPort"] = tcp_port;
            view["TCPTimeout"] = tcp_opt_timeout;
            // The TCP interval is published under the plain key Interval, alongside RTUInterval
            // for the serial side.
            view["Interval"] = tcp_opt_interval;

            // COM
            view["COMPort"] = com;
            view["BaudRate"] = speed;
            view["DataBit"] = databits;
            view["CheckBit"] = parity;
            view["StopBit"] = stopbits;
            view["RTUTimeout"] = rtu_opt_timeout;
            view["RTUInterval"] = rtu_opt_interval;

            return view;
        }
    }
}
