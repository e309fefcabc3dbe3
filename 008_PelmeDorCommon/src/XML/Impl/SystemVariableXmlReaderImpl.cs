/*
 * Turns system variable XML elements into JSON view objects. The list overload calls the
 * single-node overload on each node. Attributes are read one by one, and each missing attribute is
 * logged as a warning and replaced by a default. The defaults are null for text, None for the
 * storage area, 0 for numbers and false for opc. The slot attribute becomes OrderNumber.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Xml;

namespace PelmeDor.Common.XML.Impl
{
    [AppService(Name = "SystemVariableXmlReader", Type = typeof(ISystemVariableXmlReader))]
    public class SystemVariableXmlReaderImpl : ISystemVariableXmlReader
    {
        #region 内部成员

        private static Logger log = LogManager.GetCurrentClassLogger();

        #endregion

        /// <summary>
        /// The param list must not be null, because foreach over null throws.
        /// </summary>
        public JArray ToView(XmlNodeList param)
        {
            log.Debug("将系统变量节点列表转化为系统变量视图列表...");
            JArray result = new JArray();
            foreach (XmlNode item in param)
            {
                JToken subResult = ToView(item);
                if (item != null) result.Add(subResult);
            }
            log.Debug("转化完成");
            // An empty input, or a list that yields nothing, returns null rather than an empty
            // array, so callers must check for null.
            if (result.Count > 0) return result;
            return null;
        }

        public JToken ToView(XmlNode param)
        {
            log.Debug("将系统变量节点转化为系统变量视图...");
            JToken result = new JObject();
            //变量名
            string name = null;
            // Attributes is null for nodes that are not elements, such as text nodes, so param
            // must be an element.
            XmlAttribute nameAttribute = param.Attributes["name"];
            if (nameAttribute != null) name = nameAttribute.Value;
            else log.Warn("无法获取系统变量节点的name属性");
            result["Name"] = name;
            //数据类型
            string dataType = null;
            XmlAttribute dataTypeAttribute = param.Attributes["data_type"];
            if (dataTypeAttribute != null) dataType = dataTypeAttribute.Value;
            else log.Warn("无法获取系统变量节点的data_type属性");
            result["DataType"] = dataType;
            //存储区
            string storageArea = "None";
            // The storage area defaults to the string None, not null, when the attribute is
            // absent.
            XmlAttribute storageAreaAttribute = param.Attributes["storage_area"];
            if (storageAreaAttribute != null) storageArea = storageAreaAttribute.Value;
            else log.Warn("无法获取系统变量节点的storage_area属性");
            result["StorageArea"] = storageArea;
            //地址偏移
            int addrOffset = 0;
            XmlAttribute addrOffsetAttribute = param.Attributes["addr_offset"];
            if (addrOffsetAttribute != null)
            {
                string addrOffsetStr = addrOffsetAttribute.Value;
                // int.Parse throws a FormatException on non-numeric text such as 3a, and the
                // exception leaves this method. An empty value keeps 0 and only logs a warning.
                if (addrOffsetStr != null && addrOffsetStr.Length > 0) addrOffset = int.Parse(addrOffsetStr);
                else log.Warn("无法获取系统变量节点的addr_offset属性的字符串");
            }
            else log.Warn("无法获取系统变量节点的addr_offset属性");
            result["AddrOffset"] = addrOffset;
            //位偏移
            int bitOffset = 0;
            XmlAttribute bitOffsetAttribute = param.Attributes["bit_offset"];
            if (bitOffsetAttribute != null)
            {
                string bitOffsetStr = bitOffsetAttribute.Value;
                if (bitOffsetStr != null && bitOffsetStr.Length > 0) bitOffset = int.Parse(bitOffsetStr);
                else log.Warn("无法获取系统变量节点的bit_offset属性的字符串");
            }
            else log.Warn("无法获取系统变量节点的bit_offset属性");
            result["BitOffset"] = bitOffset;
            //使用OPC
            bool opc = false;
            XmlAttribute opcAttribute = param.Attributes["opc"];
            if (opcAttribute != null)
            {
                string opcStr = opcAttribute.Value;
                // Only the exact text 1 counts as true; true, yes or 01 all give false.
                opc = opcStr == "1";
            }
            else log.Warn("无法获取系统变量节点的opc属性");
            result["OPC"] = opc;
            //序号
            int orderNumber = 0;
            // The XML slot attribute is stored under the view key OrderNumber.
            XmlAttribute slotAttribute = param.Attributes["slot"];
            if (slotAttribute != null)
            {
                string slotStr = slotAttribute.Value;
                if (slotStr != null && slotStr.Length > 0) orderNumber = int.Parse(slotStr);
                else log.Warn("无法获取系统变量节点的slot属性的字符串");
            }
            else log.Warn("无法获取系统变量节点的slot属性");
            result["OrderNumber"] = orderNumber;
            //描述
            string desc = null;
            // A missing description leaves Description null in the view.
            XmlAttribute descAttribute = param.Attributes["description"];
            if (descAttribute != null) desc = descAttribute.Value;
            else log.Warn("无法获取系统变量节点的description属性");
            result["Description"] = desc;
            log.Debug("转化完成");
            return result;
        }
    }
}
