/*
 * Turns one CI510 slave-device XML element into a flat JSON object for the view layer. It reads
 * attributes of the element itself, TCP settings from its ARG child and serial settings from its
 * COM child, and it passes each LOC child to the injected LOC reader. A missing or unparsable
 * value falls back to a hard-coded default and is logged rather than thrown, so a sparse node
 * still yields a complete object. The LOC reader field must be populated before ToView meets a
 * node that has LOC children.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Xml;

namespace PelmeDor.P500.XML.Impl
{
    /// <summary>
    /// CI510从站设备XML读取
    /// </summary>
    [AppService(Name = "CI510SlaveDeviceXmlReader", Type = typeof(ICI510SlaveDeviceXmlReader))]
    public class CI510SlaveDeviceXmlReaderImpl : ICI510SlaveDeviceXmlReader
    {
        /// <summary>
		/// 日志对象
		/// </summary>
		private static Logger log = LogManager.GetCurrentClassLogger();

        #region ICI510SlaveDeviceXmlReader

        /// <summary>
        /// LOC XML读取
        /// </summary>
        [AppResource("LOCXmlReader")]
        public ILOCXmlReader LOCXmlReader;

        /// <summary>
        /// 将从站设备节点转化为从站设备视图
        /// </summary>
        /// <param name="param">从站设备节点</param>
        /// <returns>从站设备视图</returns>
        public JToken ToView(XmlNode param)
        {
            log.Debug("将CI510从站设备节点转化为CI510从站设备视图...");

            // Device is typed as JToken but built as a JObject, so the string-keyed indexer
            // assignments below add properties; each key is assigned once, so none overwrites
            // another.
            JToken Device = new JObject();

            //CI510从站设备类型
            string DeviceType = SlaveDeviceTypeEnum.CI510;
            // Each top-level attribute follows the same pattern: start from a default, overwrite
            // it with the attribute text when the attribute exists, otherwise log a warning. A
            // present but empty attribute is copied as an empty string, because only absence
            // triggers the default.
            XmlAttribute typeAttribute = param.Attributes["type"];
            if (typeAttribute != null)
            {
                DeviceType = typeAttribute.Value;
            }
            else
            {
                log.Warn("无法获取从站设备节点的type属性");
            }
            // The type text is stored as read, with no check against the CI510 enum constant, so
            // any string the XML holds reaches the view.
            Device["DeviceType"] = DeviceType;

            //CI510从站设备类型名称
            string DeviceTypeName = "CI510";
            XmlAttribute nameAttribute = param.Attributes["name"];
            if (nameAttribute != null)
            {
                DeviceTypeName = nameAttribute.Value;
            }
            else
            {
                log.Warn("无法获取从站设备节点的name属性");
            }
            Device["DeviceTypeName"] = DeviceTypeName;

            //CI510从站设备通信协议
            string Protocol = "TRUBUS_TCP";
            XmlAttribute interfaceAttribute = param.Attributes["interface"];
            if (interfaceAttribute != null)
            {
                Protocol = interfaceAttribute.Value;
            }
            else
            {
                log.Warn("无法获取从站设备节点的interface属性");
            }
            Device["Protocol"] = Protocol;

            //CI510从站设备站号
            string PositionName = "0";
            // The station number from id is kept as a string and not parsed, so leading zeros or
            // non-numeric text pass through unchanged; the default is "0".
            XmlAttribute idAttribute = param.Attributes["id"];
            if (idAttribute != null)
            {
                PositionName = idAttribute.Value;
            }
            else
            {
                log.Warn("无法获取从站设备节点的id属性");
            }
            Device["PositionName"] = PositionName;

            //CI510从站设备序号
            int OrderNumber = 0;
            // slot is parsed to an int. Three cases keep the default 0: a missing attribute
            // (warning), empty text (warning), and text that int.Parse rejects, such as "abc" or
            // "99999999999", which overflows Int32 (error logged with the exception). For
            // slot="3", OrderNumber becomes 3.
            XmlAttribute slotAttribute = param.Attributes["slot"];
            if (slotAttribute != null)
            {
                string orderString = slotAttribute.Value;
                if (string.IsNullOrEmpty(orderString))
                {
                    log.Warn("无法获取从站设备的顺序的字符串");
                }
                else
                {
                    try
                    {
                        // int.Parse with its default style accepts a leading sign and surrounding
                        // whitespace, so " 3 " gives 3 and "-1" gives -1; neither is
                        // range-checked.
                        OrderNumber = int.Parse(orderString);
                    }
                    catch (System.Exception e)
                    {
                        log.Error(e, "无法将字符串转化为整数");
                    }
                }
            }
            else
            {
                log.Warn("无法获取从站设备节点的slot属性");
            }
            Device["OrderNumber"] = OrderNumber;

            //CI510从站设备LOC数量
            int Count = 0;
            // count follows the same parse-with-fallback rule as slot, so count="x" logs an error
            // and leaves 0, while count="-2" is accepted as -2.
            XmlAttribute countAttribute = param.Attributes["count"];
            if (countAttribute != null)
            {
                string countString = countAttribute.Value;
                if (string.IsNullOrEmpty(countString))
                {
                    log.Warn("无法获取从站设备的LOC数量的字符串");
                }
                else
                {
                    try
                    {
                        Count = int.Parse(countString);
                    }
                    catch (System.Exception e)
                    {
                        log.Error(e, "无法将字符串转化为整数");
                    }
                }
            }
            else
            {
                log.Warn("无法获取从站设备节点的count属性");
            }
            Device["Count"] = Count;

            //CI510从站设备通信参数
            XmlNode ARGNode = param.SelectSingleNode("ARG");
            // The TCP block runs only when an ARG child exists, and only the first ARG child is
            // used. Without it, none of TCPInterval, TCPTimeout, TCPPort, IPAddress or IPAddress2
            // is added to the view, unlike the serial fields below, which are always written.
            if (ARGNode != null)
            {
                //通信间隔时间
                int TCPInterval = 10;
                // interval and timeout use the same parse-with-fallback rule as slot, defaulting
                // to 10 and 1000. They are stored as JSON numbers, whereas the serial interval and
                // timeout further down stay strings.
                XmlAttribute intervalAttribute = ARGNode.Attributes["interval"];
                if (intervalAttribute != null)
                {
                    string intervalString = intervalAttribute.Value;
                    if (string.IsNullOrEmpty(intervalString))
                    {
                        log.Warn("无法获取从站设备的通信间隔时间的字符串");
                    }
                    else
                    {
                        try
                        {
                            TCPInterval = int.Parse(intervalString);
                        }
                        catch (System.Exception e)
                        {
                            log.Error(e, "无法将字符串转化为整数");
                        }
                    }
                }
                else
                {
                    log.Warn("无法获取从站设备节点的interval属性");
                }
                Device["TCPInterval"] = TCPInterval;

                //超时时间
                int TCPTimeout = 1000;
                XmlAttribute timeoutAttribute = ARGNode.Attributes["timeout"];
                if (timeoutAttribute != null)
                {
                    string timeoutString = timeoutAttribute.Value;
                    if (string.IsNullOrEmpty(timeoutString))
                    {
                        log.Warn("无法获取从站设备的超时时间的字符串");
                    }
                    else
                    {
                        try
                        {
                            TCPTimeout = int.Parse(timeoutString);
                        }
                        catch (System.Exception e)
                        {
                            log.Error(e, "无法将字符串转化为整数");
                        }
                    }
                }
                else
                {
                    log.Warn("无法获取从站设备节点的timeout属性");
                }
                Device["TCPTimeout"] = TCPTimeout;

                //TCP端口号
                string TCPPort = "502";
                // tcp_port is kept as text with default "502"; no numeric or range check is made
                // here.
                XmlAttribute tcpPortAttribute = ARGNode.Attributes["tcp_port"];
                if (tcpPortAttribute != null)
                {
                    TCPPort = tcpPortAttribute.Value;
                }
                else
                {
                    log.Warn("无法获取从站设备节点的tcp_port属性");
                }
                Device["TCPPort"] = TCPPort;

                //IP地址
                string IPAddress = "";
                // addr and addr2 default to empty strings, so when an ARG child lacks them the
                // view holds "" instead of omitting the key.
                XmlAttribute addrAttribute = ARGNode.Attributes["addr"];
                if (addrAttribute != null)
                {
                    IPAddress = addrAttribute.Value;
                }
                else
                {
                    log.Warn("无法获取从站设备节点的addr属性");
                }
                Device["IPAddress"] = IPAddress;

                //备用IP地址
                string IPAddress2 = "";
                XmlAttribute addr2Attribute = ARGNode.Attributes["addr2"];
                if (addr2Attribute != null)
                {
                    IPAddress2 = addr2Attribute.Value;
                }
                else
                {
                    log.Warn("无法获取从站设备节点的addr2属性");
                }
                Device["IPAddress2"] = IPAddress2;
            }

            // Only the first direct COM child is read. Its own ARG child carries the line settings
            // and is separate from the device-level ARG read above.
            XmlNode COMNode = param.SelectSingleNode("COM");
            
            //初始化参数
            string PortType = "0";
            string PortTypeName = "RS485";
            string Path = "ttymxc5";
            string PortEnable = "1";
            string RTUInterval = "10";
            string RTUTimeout = "1000";
            string BaudRate = "115200";
            string DataBit = "8";
            string CheckBit = "None";
            string StopBit = "1";

            // The serial defaults are set before this check, so the view gets every serial field
            // even when COM is absent. Missing COM attributes are not logged, unlike the other
            // sections. All serial values stay strings; for example, interval="20" is stored as
            // "20", not 20.
            if (COMNode != null)
            {
                XmlAttribute portTypeAttribute = COMNode.Attributes["type"];
                if (portTypeAttribute != null)
                {
                    PortType = portTypeAttribute.Value;
                }

                XmlAttribute portTypeNameAttribute = COMNode.Attributes["mode"];
                if (portTypeNameAttribute != null)
                {
                    PortTypeName = portTypeNameAttribute.Value;
                }

                XmlAttribute pathAttribute = COMNode.Attributes["path"];
                if (pathAttribute != null)
                {
                    Path = pathAttribute.Value;
                }

                XmlAttribute rtuEnableAttribute = COMNode.Attributes["enable"];
                if (rtuEnableAttribute != null)
                {
                    PortEnable = rtuEnableAttribute.Value;
                }

                XmlAttribute rectuIntervalAttribute = COMNode.Attributes["interval"];
                if (rectuIntervalAttribute != null)
                {
                    RTUInterval = rectuIntervalAttribute.Value;
                }

                XmlAttribute rtuTimeoutAttribute = COMNode.Attributes["timeout"];
                if (rtuTimeoutAttribute != null)
                {
                    RTUTimeout = rtuTimeoutAttribute.Value;
                }

                // BaudRate, DataBit, CheckBit and StopBit change only when COM has its own ARG
                // child; otherwise they keep 115200, 8, None and 1.
                XmlNode rtuArgumentNode = COMNode.SelectSingleNode("ARG");

                if (rtuArgumentNode != null)
                {
                    XmlAttribute baudrateAttribute = rtuArgumentNode.Attributes["baudrate"];
                    if (baudrateAttribute != null)
                    {
                        BaudRate = baudrateAttribute.Value;
                    }

                    XmlAttribute databitAttribute = rtuArgumentNode.Attributes["databit"];
                    if (databitAttribute != null)
                    {
                        DataBit = databitAttribute.Value;
                    }

                    XmlAttribute checkbitAttribute = rtuArgumentNode.Attributes["checkbit"];
                    if (checkbitAttribute != null)
                    {
                        CheckBit = checkbitAttribute.Value;
                    }

                    XmlAttribute stopbitAttribute = rtuArgumentNode.Attributes["stopbit"];
                    if (stopbitAttribute != null)
                    {
                        StopBit = stopbitAttribute.Value;
                    }
                }
            }

            Device["PortType"] = PortType;
            Device["PortTypeName"] = PortTypeName;
            Device["Path"] = Path;
            Device["RTUInterval"] = RTUInterval;
            Device["RTUTimeout"] = RTUTimeout;
            Device["BaudRate"] = BaudRate;
            Device["DataBit"] = DataBit;
            Device["CheckBit"] = CheckBit;
            Device["StopBit"] = StopBit;

            //CI510从站设备LOC列表
            XmlNodeList LOCNodeList = param.SelectNodes("LOC");
            // SelectNodes matches direct LOC children in document order and returns an empty list
            // when there are none, so the Count test is what skips this block.
            if (LOCNodeList != null && LOCNodeList.Count > 0)
            {
                JArray LOCJArray = new JArray();
                foreach (XmlNode LOCNode in LOCNodeList)
                {
                    // The injected reader handles each LOC node. If the field was never set, this
                    // call throws a NullReferenceException as soon as one LOC child exists.
                    JToken LOCJToken = LOCXmlReader.ToView(LOCNode);
                    if (LOCJToken != null)
                    {
                        LOCJArray.Add(LOCJToken);
                    }
                }

                // Null views from the LOC reader are dropped, and LOCList is added only when at
                // least one view remains. Consumers must treat a missing LOCList as having no LOCs
                // rather than expect an empty array.
                if (LOCJArray.Count > 0)
                {
                    Device["LOCList"] = LOCJArray;
                }
            }

            log.Debug("转化完成");

            // The object is returned even when every attribute was missing, so callers receive
            // defaults and never null from this method.
            return Device;
        }

        #endregion
    }
}
