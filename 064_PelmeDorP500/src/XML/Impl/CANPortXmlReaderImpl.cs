/*
 * Turns CAN port XML elements into JSON views. The list overload calls the single-node overload
 * for each node and collects the results. Each view always carries PortType, PortTypeName, Path,
 * Enable and OrderNumber, taken from the type, mode, path, enable and slot attributes. A missing
 * attribute is logged as a warning and leaves null, false or 0 in its place.
 */
using System.Xml;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.XML.Impl
{
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.Bus.Local;
    using NLog;

    /// <summary>
    /// CAN端口XML读取器实现类
    /// </summary>
    [AppService(Name = "CANPortXmlReader", Type = typeof(ICANPortXmlReader))]
    public class CANPortXmlReaderImpl : ICANPortXmlReader
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 将XML中CAN端口节点列表转化为CAN端口视图列表
        /// </summary>
        /// <param name="portNodeList"></param>
        /// <returns></returns>
        public JArray ToView(XmlNodeList portNodeList)
        {
            log.Debug("将控制器域网端口节点列表转化未控制器域网端口视图列表...");
            JArray result = new JArray();

            // 参数解析
            foreach (XmlNode portNode in portNodeList)
            {
                JToken jToken = ToView(portNode);
                if (jToken != null)
                {
                    result.Add(jToken);
                }
            }

            log.Debug("转化完成");
            // The single-node overload never returns null, so the array is empty only when the
            // node list is, and in that case callers get null instead of an empty array.
            if (result.Count > 0)
            {
                return result;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 将XML中CAN端口节点转化为CAN端口视图
        /// </summary>
        /// <returns></returns>
        public JToken ToView(XmlNode portNode)
        {
            log.Debug("将控制器域网端口节点转化为控制器域网端口视图...");
            JToken result = new JObject();

            // 端口类型
            string canPortTypeText = null;
            // Attributes is null for non-element nodes, so portNode must be an element or this
            // indexing throws.
            XmlAttribute typeAttr = portNode.Attributes["type"];
            if (typeAttr != null)
            {
                canPortTypeText = typeAttr.Value;
            }
            else
            {
                log.Warn("无法获取控制器域网端口节点的type属性");
            }
            // The key is written even when the attribute is missing, holding a JSON null.
            result["PortType"] = canPortTypeText;

            // 端口类别
            string portTypeNameText = null;
            XmlAttribute portTypeNameAttr = portNode.Attributes["mode"];
            if (portTypeNameAttr != null)
            {
                portTypeNameText = portTypeNameAttr.Value;
            }
            else
            {
                log.Warn("无法获取控制器域网端口节点的mode属性");
            }
            result["PortTypeName"] = portTypeNameText;
            
            // 端口绝对路径
            string canPortPath = null;
            XmlAttribute pathAttr = portNode.Attributes["path"];
            if (pathAttr != null)
            {
                canPortPath = pathAttr.Value;
            }
            else
            {
                log.Warn("无法获取控制器域网端口节点的path属性");
            }
            result["Path"] = canPortPath;

            // 启用状态
            bool enableBool = false;
            XmlAttribute enableAttr = portNode.Attributes["enable"];
            if (enableAttr != null)
            {
                // Only the exact text "1" counts as enabled; "0", "true" or any other value gives
                // false.
                enableBool = enableAttr.Value == "1";
            }
            else
            {
                log.Warn("无法获取控制器域网端口节点的enable属性");
            }
            result["Enable"] = enableBool;

            // 顺序号
            int slotInt = 0;
            XmlAttribute slotAttr = portNode.Attributes["slot"];
            if (slotAttr != null)
            {
                string slotValue = slotAttr.Value;
                // An empty slot value keeps 0 and logs a warning. Non-numeric text makes int.Parse
                // throw a FormatException, which this method does not catch. For example, slot="3"
                // gives OrderNumber 3.
                if (slotValue != null && slotValue.Length > 0)
                {
                    slotInt = int.Parse(slotValue);
                }
                else
                {
                    log.Warn("无法获取控制器域网端口节点的slot属性的值字符串");
                }
            }
            else
            {
                log.Warn("无法获取控制器域网端口节点的slot属性");
            }
            result["OrderNumber"] = slotInt;

            log.Debug("转化完成");
            return result;
        }

    }
}
