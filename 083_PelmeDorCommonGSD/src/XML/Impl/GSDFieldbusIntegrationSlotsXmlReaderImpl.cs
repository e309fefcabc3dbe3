/*
 * Copies the MaxSupported and Range attributes of a fieldbus integration slots element into a new
 * JSON object of strings, which it always returns.
 */
using System;
using Mimevan.Tools.Bus.Local;
using NLog;
using System.Xml;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.XML.Impl
{
    /// <summary>
    /// GSD现场总线集成槽XML读取器实现类。
    /// </summary>
    /// <version>2014-10-21</version>
    [AppService(Name = "GSDFieldbusIntegrationSlotsXmlReader", Type = typeof(IGSDFieldbusIntegrationSlotsXmlReader))]
    public class GSDFieldbusIntegrationSlotsXmlReaderImpl : IGSDFieldbusIntegrationSlotsXmlReader
    {
        /// <summary>
        /// 日志输出对象。
        /// </summary>
        /// <version>2014-10-21</version>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 将源节点转化为目标视图。
        /// </summary>
        /// <param name="slotsNode">表示现场总线集成槽节点。</param>
        /// <param name="namespaceManager">XML命名空间管理器对象。</param>
        /// <return>返回转化后的现场总线集成槽视图。</return>
        /// <version>2014-10-21</version>
        public JToken ToView(XmlNode slotsNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将现场总线集成槽节点转化为线程总线集成槽视图...");
            //day1.200 初始化现场总线集成槽RAW数据。
            JToken slots = new JObject();

            //day1.300 如果XML节点属性值存在，则直接转化为视图属性值。
            string maxSupported = null;
            // The lookup is an exact, case-sensitive attribute name. An absent attribute stores
            // null under the key and is not dropped.
            XmlAttribute maxSupportedAttribute = slotsNode.Attributes["MaxSupported"];
            if (maxSupportedAttribute != null)
            {
                maxSupported = maxSupportedAttribute.Value;
            }
            slots["MaxSupported"] = maxSupported;
            string range = null;
            // Range is kept as raw text and is not parsed into bounds or checked against
            // MaxSupported.
            XmlAttribute rangeAttribute = slotsNode.Attributes["Range"];
            if (rangeAttribute != null)
            {
                range = rangeAttribute.Value;
            }
            slots["Range"] = range;
            log.Debug("转化完成");
            // Because an object always comes back, the device access point item reader always sets
            // its FieldbusIntegrationSlots key when the element exists.
            return slots;
        }
    }
}
