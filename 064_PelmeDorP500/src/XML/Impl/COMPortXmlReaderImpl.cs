/*
 * Converts COM serial-port XML elements into JSON view objects, one per element. Each port's
 * devices are nested by passing its DEV children to the injected P500 PLC device reader. The list
 * overload loops over the single-node overload and collapses an empty result to null. Unlike the
 * CI510 reader, a missing text attribute becomes a JSON null instead of a default, while Enable
 * and OrderNumber fall back to false and 0. Port parameters from the ARG child are added only when
 * that child exists.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Xml;

namespace PelmeDor.P500.XML.Impl
{
    /// <summary>
    /// 串行端口XML读取服务接口实现类
    /// </summary>
    [AppService(Name = "COMPortXmlReader", Type = typeof(ICOMPortXmlReader))]
    public class COMPortXmlReaderImpl : ICOMPortXmlReader
    {
        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region ICOMPortXmlReader

        /// <summary>
        /// P500PLC设备XML读取
        /// </summary>
        [AppResource("P500PLCDeviceXmlReader")]
        public IP500PLCDeviceXmlReader DeviceXmlReader;

        /// <summary>
        /// 根据XML节点列表获取串行端口视图列表
        /// </summary>
        /// <param name="param">XML节点列表</param>
        /// <returns>串行端口视图列表</returns>
        public JArray ToView(XmlNodeList param)
        {
            log.Debug("将串行端口节点列表转化为串行端口视图列表...");

            JArray portJArray = new JArray();

            // Each node goes through the single-node overload, which always returns an object, so
            // a null result from this method means the input list held no nodes. The list itself
            // must not be null, or the foreach throws.
            foreach (XmlNode node in param)
            {
                JToken portJToken = ToView(node);
                if (portJToken != null)
                {
                    portJArray.Add(portJToken);
                }
            }

            log.Debug("转化完成");

            // An empty result comes back as null rather than an empty array, so callers must check
            // for null before iterating.
            return portJArray.Count > 0 ? portJArray : null;
        }

        /// <summary>
        /// 根据XML节点获取串行端口视图
        /// </summary>
        /// <param name="param">XML节点</param>
        /// <returns>串行端口视图</returns>
        public JToken ToView(XmlNode param)
        {
            log.Debug("将串行端口节点转化为串行端口视图...");

            JToken Port = new JObject();

            //串行端口类型
            string PortType = null;
            // type, mode and path are copied as text. A missing one is assigned a null string,
            // which produces a JSON null value, so the key is present in the view with null.
            XmlAttribute typeAttribute = param.Attributes["type"];
            if (typeAttribute != null)
            {
                PortType = typeAttribute.Value;
            }
            else
            {
                log.Warn("无法获取串行端口节点的type属性");
            }
            Port["PortType"] = PortType;

            //串行端口类型名称
            string PortTypeName = null;
            XmlAttribute modeAttribute = param.Attributes["mode"];
            if (modeAttribute != null)
            {
                PortTypeName = modeAttribute.Value;
            }
            else
            {
                log.Warn("无法获取串行端口节点的mode属性");
            }
            Port["PortTypeName"] = PortTypeName;

            //串行端口路径
            string Path = null;
            XmlAttribute pathAttribute = param.Attributes["path"];
            if (pathAttribute != null)
            {
                Path = pathAttribute.Value;
            }
            else
            {
                log.Warn("无法获取串行端口节点的path属性");
            }
            Port["Path"] = Path;

            //串行端口使能状态
            bool Enable = false;
            XmlAttribute enableAttribute = param.Attributes["enable"];
            if (enableAttribute != null)
            {
                // Enable is true only for the exact text "1"; "0", "true", "yes" or an empty value
                // all give false, and a missing attribute gives false with a warning. The writer
                // encodes the flag back as "1" or "0", so the two round-trip.
                Enable = enableAttribute.Value == "1";
            }
            else
            {
                log.Warn("无法获取串行端口节点的enable属性");
            }
            Port["Enable"] = Enable;

            //串行端口序号
            int OrderNumber = 0;
            // slot is parsed without a try block, so text that int.Parse rejects, such as "x1",
            // throws out of this method and aborts the whole list conversion. Empty or missing
            // slot text leaves 0 with a warning.
            XmlAttribute slotAttribute = param.Attributes["slot"];
            if (slotAttribute != null)
            {
                String orderString = slotAttribute.Value;
                if (orderString != null && orderString.Length > 0)
                {
                    OrderNumber = int.Parse(orderString);
                }
                else
                {
                    log.Warn("无法获取串行端口节点的slot属性的值字符串");
                }
            }
            else
            {
                log.Warn("无法获取串行端口节点的slot属性");
            }
            Port["OrderNumber"] = OrderNumber;

            //串行端口参数
            XmlNode ARGNode = param.SelectSingleNode("ARG");
            // All port parameters come from the first ARG child. If ARG is absent, none of these
            // keys is added, so they are missing from the view rather than null; the writer later
            // reads missing keys as null as well.
            if (ARGNode != null)
            {
                //串行端口波特率
                string BaudRate = null;
                XmlAttribute baudRateAttribute = ARGNode.Attributes["baudrate"];
                if (baudRateAttribute != null)
                {
                    BaudRate = baudRateAttribute.Value;
                }
                else
                {
                    log.Warn("无法获取串行端口参数节点的baudrate属性");
                }
                Port["BaudRate"] = BaudRate;

                //串行端口数据位
                string DataBit = null;
                XmlAttribute dataBitAttribute = ARGNode.Attributes["databit"];
                if (dataBitAttribute != null)
                {
                    DataBit = dataBitAttribute.Value;
                }
                else
                {
                    log.Warn("无法获取串行端口参数节点的databit属性");
                }
                Port["DataBit"] = DataBit;

                //串行端口校验位
                string CheckBit = null;
                XmlAttribute checkBitAttribute = ARGNode.Attributes["checkbit"];
                if (checkBitAttribute != null)
                {
                    CheckBit = checkBitAttribute.Value;
                }
                else
                {
                    log.Warn("无法获取串行端口参数节点的checkbit属性");
                }
                Port["CheckBit"] = CheckBit;

                //串行端口停止位
                string StopBit = null;
                XmlAttribute stopBitAttribute = ARGNode.Attributes["stopbit"];
                if (stopBitAttribute != null)
                {
                    StopBit = stopBitAttribute.Value;
                }
                else
                {
                    log.Warn("无法获取串行端口参数节点的stopbit属性");
                }
                Port["StopBit"] = StopBit;

                //串行端口设备品牌
                string Brand = null;
                XmlAttribute brandAttribute = ARGNode.Attributes["brand"];
                if (brandAttribute != null)
                {
                    Brand = brandAttribute.Value;
                }
                else
                {
                    log.Warn("无法获取串行端口参数节点的brand属性");
                }
                Port["Brand"] = Brand;

                //串行端口设备型号
                string DeviceType = null;
                XmlAttribute modelAttribute = ARGNode.Attributes["model"];
                if (modelAttribute != null)
                {
                    DeviceType = modelAttribute.Value;
                }
                else
                {
                    log.Warn("无法获取串行端口参数节点的model属性");
                }
                Port["DeviceType"] = DeviceType;

                //串行端口主站站号
                string MasterId = null;
                // The master station number is read from master_id and kept as text under
                // MasterId, without parsing.
                XmlAttribute idAttribute = ARGNode.Attributes["master_id"];
                if (idAttribute != null)
                {
                    MasterId = idAttribute.Value;
                }
                else
                {
                    log.Warn("无法获取串行端口参数节点的master_id属性");
                }
                Port["MasterId"] = MasterId;
            }
            else
            {
                log.Warn("无法获取串行端口参数节点");
            }

            //串行端口设备列表
            XmlNodeList deviceNodeList = param.SelectNodes("DEV");
            // Devices come from direct DEV children. The device reader gets the whole list at
            // once, and DeviceList is set only when that reader returns a non-empty array, so a
            // port without devices has no DeviceList key at all.
            if (deviceNodeList != null && deviceNodeList.Count > 0)
            {
                JArray DeviceJArray = DeviceXmlReader.ToView(deviceNodeList);
                if (DeviceJArray != null && DeviceJArray.Count > 0)
                {
                    Port["DeviceList"] = DeviceJArray;
                }
            }
            else
            {
                log.Warn("无法获取串行端口设备列表");
            }

            log.Debug("转化完成");

            // The port object is returned even when the node had no attributes or children; only a
            // throwing slot parse stops it.
            return Port;
        }

        #endregion
    }
}
