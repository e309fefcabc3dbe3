/*
 * Builds Ref XML elements from JSON argument objects carrying ByteOffset, BitOffset and Value. The
 * attribute names here match the JSON property names, unlike the snake_case names used by the A
 * writer. The list overload maps each token through the single-token overload. It returns the
 * created nodes, or null for a null or empty array. Nodes belong to doc but are left unattached
 * for the caller to append.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Mimevan.Tools.Bus;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.XML.Impl
{
    /// <summary>
    /// PROFINET参数B的XML编写器的实现
    /// </summary>
    [AppService(Name = "ProfiNetArgumentBXmlWriter", Type = typeof(IProfiNetArgumentBXmlWriter))]
    public class ProfiNetArgumentBXmlWriterImpl : IProfiNetArgumentBXmlWriter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 将PROFINET参数视图列表转化为PROFINET参数节点列表
        /// </summary>
        /// <param name="doc">XML文档</param>
        /// <param name="parentNode">父节点</param>
        /// <param name="argJArray">PROFINET参数视图列表</param>
        /// <returns>PROFINET参数节点列表列表</returns>
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray argJArray)
        {
            log.Debug("将PROFINET参数视图列表转化为PROFINET参数节点列表...");

            List<XmlNode> nodeList = null;

            if (argJArray != null && argJArray.Count > 0)
            {
                nodeList = new List<XmlNode>();
                foreach (JToken argJToken in argJArray)
                {
                    XmlNode node = ToNode(doc, parentNode, argJToken);
                    if (node != null)
                    {
                        nodeList.Add(node);
                    }
                }
            }

            log.Debug("转化完成");

            // A null or empty input array ends here with null rather than an empty list.
            if (nodeList != null && nodeList.Count > 0)
            {
                return nodeList;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 将PROFINET参数视图转化为PROFINET参数节点
        /// </summary>
        /// <param name="doc">XML文档</param>
        /// <param name="parentNode">父节点</param>
        /// <param name="argJToken">PROFINET参数视图</param>
        /// <returns>PROFINET参数节点</returns>
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken argJToken)
        {
            log.Debug("将PROFINET参数视图转化为PROFINET参数节点...");

            // 【PROFINET参数节点】
            XmlNode argNode = doc.CreateElement("Ref");

            // 【属性】
            // ~ 字节偏移
            string byteOffset = argJToken.Value<string>("ByteOffset");

            // A ByteOffset of 12 in the view becomes ByteOffset="12"; a missing property yields a
            // null string from Value<string>.
            XmlAttribute byteOffsetAttribute = doc.CreateAttribute("ByteOffset");
            byteOffsetAttribute.Value = byteOffset;
            // Append order fixes the serialized attribute order: ByteOffset, BitOffset, then
            // Value.
            argNode.Attributes.Append(byteOffsetAttribute);

            // ~ 位偏移
            string bitOffset = argJToken.Value<string>("BitOffset");

            // The bit offset is taken the same way as the byte offset, e.g. BitOffset 3 becomes
            // BitOffset="3".
            XmlAttribute bitOffsetAttribute = doc.CreateAttribute("BitOffset");
            bitOffsetAttribute.Value = bitOffset;
            argNode.Attributes.Append(bitOffsetAttribute);

            // ~ 补偿值
            string value = argJToken.Value<string>("Value");

            // Value is copied as text without validation, so whatever string the view holds is
            // written verbatim.
            XmlAttribute valueAttribute = doc.CreateAttribute("Value");
            valueAttribute.Value = value;
            argNode.Attributes.Append(valueAttribute);

            log.Debug("转化完成");

            // The returned Ref element has no parent; the group B writer appends it under its
            // ParameterRecordDataItem node.
            return argNode;
        }
    }
}
