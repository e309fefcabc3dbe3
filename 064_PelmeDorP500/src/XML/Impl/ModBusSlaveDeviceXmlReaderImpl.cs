/*
 * Turns a SLAVE element that describes a Modbus slave device into its JSON view. ToView reads
 * device attributes from the element, optional TCP settings from its first ARG child, and GROUP
 * children through the injected variable group reader. A missing attribute is logged as a warning
 * and replaced by a default. A numeric attribute that fails to parse is logged as an error and
 * keeps its default, so a missing or malformed attribute does not stop the conversion. The keys it
 * writes are the ones the Modbus writer reads, so a view read here can be written back.
 */
using System;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Xml;

using NLog;
using NLog.Fluent;

using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;

namespace PelmeDor.P500.XML.Impl
{
    [AppService(Name = "ModBusSlaveDeviceXmlReader", Type = typeof(IModBusSlaveDeviceXmlReader))]
    public class ModBusSlaveDeviceXmlReaderImpl : IModBusSlaveDeviceXmlReader
    {
        [AppResource("ModBusVariableGroupXmlReader")]
        public PelmeDor.Common.XML.IModBusVariableGroupXmlReader GroupService = null;

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The result always holds the device-level keys, DeviceType through WriteSingleHoldCode.
        /// The TCP keys appear only when an ARG child exists, and GroupList appears only when the
        /// group reader returns a non-empty array.
        /// </summary>
        public JToken ToView(XmlNode param)
        {
            log.Debug("将MODBUS从站设备节点转化为MODBUS从站设备视图...");
            JToken deviceJToken = new JObject();

            /**
             设备属性:设备类型
             */
            string type = SlaveDeviceTypeEnum.ModBus;
            // The default is SlaveDeviceTypeEnum.ModBus, so an element without a type attribute is
            // still labelled a Modbus device.
            XmlAttribute typeAttri = param.Attributes["type"];
            if (typeAttri != null)
            {
                type = typeAttri.Value;
            }
            else
            {
                log.Warn("无法获取从站设备节点的type属性");
            }
            deviceJToken["DeviceType"] = type;

            /**
             设备属性:设备类型名称
             */
            string typeName = "Modbus";
            XmlAttribute typeNameAttri = param.Attributes["name"];
            if (typeNameAttri != null)
            {
                typeName = typeNameAttri.Value;
            }
            else
            {
                log.Warn("无法获取从站设备节点的name属性");
            }
            deviceJToken["DeviceTypeName"] = typeName;

            /**
             设备属性:通信协议
             */
            string protocol = "MODBUS_TCP";
            // The protocol falls back to "MODBUS_TCP" when interface is absent. As with every
            // string attribute here, only a missing attribute triggers the fallback; an empty
            // attribute is kept as an empty string.
            XmlAttribute protocolAttri = param.Attributes["interface"];
            if (protocolAttri != null)
            {
                protocol = protocolAttri.Value;
            }
            else
            {
                log.Warn("无法获取从站设备节点的interface属性");
            }
            deviceJToken["Protocol"] = protocol;

            /**
            设备属性:位置全称
            */
            string positionName = "0";
            // PositionName is kept as the string from id, defaulting to "0", while slot and count
            // below are parsed to integers.
            XmlAttribute positionNameAttri = param.Attributes["id"];
            if (positionNameAttri != null)
            {
                positionName = positionNameAttri.Value;
            }
            else
            {
                log.Warn("无法获取从站设备节点的id属性");
            }
            deviceJToken["PositionName"] = positionName;

            /**
            设备属性:顺序 
            */
            int orderNumber = 0;
            // Slot has three failure paths: a missing attribute logs a warning, empty text logs a
            // warning, and text such as "abc" or the out-of-range "99999999999" throws in
            // int.Parse and is logged as an error. In each case OrderNumber stays 0, while "3" is
            // stored as the JSON integer 3.
            XmlAttribute orderNumberAttri = param.Attributes["slot"];
            if (orderNumberAttri != null)
            {
                string orderNumberStr = orderNumberAttri.Value;
                if (string.IsNullOrEmpty(orderNumberStr))
                {
                    log.Warn("无法获取从站设备的顺序的字符串");
                }
                else
                {
                    try
                    {
                        orderNumber = int.Parse(orderNumberStr);
                    }
                    catch (Exception e)
                    {
                        log.Error(e, "无法将字符串转化为整数");
                    }
                }
            }
            else
            {
                log.Warn("无法获取从站设备节点的slot属性");
            }
            deviceJToken["OrderNumber"] = orderNumber;

            /**
            设备属性:LOC的数量
            */
            int count = 0;
            // Count follows the same parse-or-zero rule as slot and is stored as a JSON integer;
            // the writer turns it back into text.
            XmlAttribute countAttri = param.Attributes["count"];
            if (countAttri != null)
            {
                string countStr = countAttri.Value;
                if (string.IsNullOrEmpty(countStr))
                {
                    log.Warn("无法获取从站设备的LOC数量的字符串");
                }
                else
                {
                    try
                    {
                        count = int.Parse(countStr);
                    }
                    catch (Exception e)
                    {
                        log.Error(e, "无法将字符串转化为整数");
                    }
                }
            }
            else
            {
                log.Warn("无法获取从站设备节点的count属性");
            }
            deviceJToken["Count"] = count;

            /**
             设备属性:浮点数传输顺序
             */
            string byte16Order = "1";
            string byte32Order = "1";
            string byte64Order = "1";
            string byteStringOrder = "1";
            string strCodec = "0";
            string writeCoilCode = "5";
            string writeHoldCode = "6";
            // Unlike the attributes above, these seven optional attributes fall back silently,
            // without a warning. The byte orders default to "1", str_codec to "0", and the write
            // codes to "5" and "6", the standard Modbus function codes for writing a single coil
            // and a single holding register.
            XmlAttribute byte16OrderAttri = param.Attributes["byte16_order"];
            XmlAttribute byte32OrderAttri = param.Attributes["byte32_order"];
            XmlAttribute byte64OrderAttri = param.Attributes["byte64_order"];
            XmlAttribute byteStringOrderAttri = param.Attributes["str_order"];
            XmlAttribute strCodecAttri = param.Attributes["str_codec"];//字符编码格式
            XmlAttribute writeCoilCodeAttri = param.Attributes["w_coil_fuc"];//写线圈功能码
            XmlAttribute writeHoldCodeAttri = param.Attributes["w_hold_fuc"];//写寄存器功能码
            if (byte16OrderAttri != null)
            {
                byte16Order = byte16OrderAttri.Value;
            }
            if (byte32OrderAttri != null)
            {
                byte32Order = byte32OrderAttri.Value;
            }
            if (byte64OrderAttri != null)
            {
                byte64Order = byte64OrderAttri.Value;
            }
            if (byteStringOrderAttri != null)
            {
                byteStringOrder = byteStringOrderAttri.Value;
            }
            if (strCodecAttri != null)
            {
                strCodec = strCodecAttri.Value;
            }
            if (writeCoilCodeAttri != null)
            {
                writeCoilCode = writeCoilCodeAttri.Value;
            }
            if (writeHoldCodeAttri != null)
            {
                writeHoldCode = writeHoldCodeAttri.Value;
            }
            // These seven values stay strings, not integers, and some JSON keys differ from the
            // XML names: str_order becomes StringOrder, str_codec becomes StringEncode, and
            // w_coil_fuc and w_hold_fuc become WriteSingleCoilCode and WriteSingleHoldCode.
            deviceJToken["Byte16Order"] = byte16Order;
            deviceJToken["Byte32Order"] = byte32Order;
            deviceJToken["Byte64Order"] = byte64Order;
            deviceJToken["StringOrder"] = byteStringOrder;
            deviceJToken["StringEncode"] = strCodec;
            deviceJToken["WriteSingleCoilCode"] = writeCoilCode;
            deviceJToken["WriteSingleHoldCode"] = writeHoldCode;

            /**
             TCP连接信息
             */
            XmlNode TCPNode = param.SelectSingleNode("ARG");
            // SelectSingleNode("ARG") is a relative XPath that takes only the first ARG child.
            // When there is none, the whole TCP block is skipped, and TCPInterval, TCPTimeout,
            // TCPPort, IPAddress and IPAddress2 are not set, not even to their defaults.
            if (TCPNode != null)
            {
                //通信间隔
                int periond = 10;
                // The interval defaults to 10 and the timeout to 1000. Both follow the same
                // missing, empty and unparsable handling as slot and are stored as JSON integers.
                XmlAttribute intervalAttri = TCPNode.Attributes["interval"];
                if (intervalAttri != null)
                {
                    string intervalStr = intervalAttri.Value;
                    if (string.IsNullOrEmpty(intervalStr))
                    {
                        log.Warn("无法获取从站设备的通信间隔时间的字符串");
                    }
                    else
                    {
                        try
                        {
                            periond = int.Parse(intervalStr);
                        }
                        catch (Exception e)
                        {
                            log.Error(e, "无法将字符串转化为整数");
                        }
                    }
                }
                else
                {
                    log.Warn("无法获取从站设备节点的interval属性");
                }
                deviceJToken["TCPInterval"] = periond;

                //超时
                int timeout = 1000;
                XmlAttribute timeoutAttri = TCPNode.Attributes["timeout"];
                if (timeoutAttri != null)
                {
                    string timeoutStr = timeoutAttri.Value;
                    if (string.IsNullOrEmpty(timeoutStr))
                    {
                        log.Warn("无法获取从站设备的超时时间的字符串");
                    }
                    else
                    {
                        try
                        {
                            timeout = int.Parse(timeoutStr);
                        }
                        catch (Exception e)
                        {
                            log.Error(e, "无法将字符串转化为整数");
                        }
                    }
                }
                else
                {
                    log.Warn("无法获取从站设备节点的timeout属性");
                }
                deviceJToken["TCPTimeout"] = timeout;

                //端口
                string port = "502";
                // The port is kept as text and not parsed, so a value like "abc" passes through.
                // The default is "502", the registered Modbus TCP port.
                XmlAttribute portAttri = TCPNode.Attributes["tcp_port"];
                if (portAttri != null)
                {
                    port = portAttri.Value;
                }
                else
                {
                    log.Warn("无法获取从站设备节点的tcp_port属性");
                }
                deviceJToken["TCPPort"] = port;

                //IP地址
                string IPaddress = "";
                // Both addresses, addr and addr2, default to an empty string when their attribute
                // is missing.
                XmlAttribute addrAttri = TCPNode.Attributes["addr"];
                if (addrAttri != null)
                {
                    IPaddress = addrAttri.Value;
                }
                else
                {
                    log.Warn("无法获取从站设备节点的addr属性");
                }
                deviceJToken["IPAddress"] = IPaddress;

                //IP地址备
                string IPaddress2 = "";
                XmlAttribute addr2Attri = TCPNode.Attributes["addr2"];
                if (addr2Attri != null)
                {
                    IPaddress2 = addr2Attri.Value;
                }
                else
                {
                    log.Warn("无法获取从站设备节点的addr2属性");
                }
                deviceJToken["IPAddress2"] = IPaddress2;
            }

            /***
            变量组列表
             */
            XmlNodeList groupNodeList = param.SelectNodes("GROUP");
            // All GROUP children go to the group reader in one call. GroupList is added only when
            // that reader returns a non-empty array, so an element with no groups yields a view
            // with no GroupList key rather than an empty array.
            if (groupNodeList != null && groupNodeList.Count > 0)
            {
                JArray JGrouopList = this.GroupService.ToView(groupNodeList);
                if (JGrouopList != null && JGrouopList.Count > 0)
                {
                    deviceJToken["GroupList"] = JGrouopList;
                }
            }

            log.Debug("转化完成");
            return deviceJToken;
        }
    }
}
