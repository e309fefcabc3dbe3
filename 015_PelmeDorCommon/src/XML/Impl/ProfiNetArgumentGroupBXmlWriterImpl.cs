/*
 * Builds ParameterRecordDataItem XML elements from argument group JSON objects. Each element
 * carries GSDIndex as GSDRefIndex and has one child per ArgumentList entry, created by the
 * injected B argument writer as Ref elements. Unlike the A group writer, it writes no count
 * attribute and ignores Category. The list overload returns null for a null or empty array.
 * Created nodes are left for the caller to attach.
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
    /// PROFINET参数分组B的XML编写器的实现
    /// </summary>
    [AppService(Name = "ProfiNetArgumentGroupBXmlWriter", Type = typeof(IProfiNetArgumentGroupBXmlWriter))]
    public class ProfiNetArgumentGroupBXmlWriterImpl : IProfiNetArgumentGroupBXmlWriter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// PROFINET参数编写器
        /// </summary>
        [AppResource("ProfiNetArgumentBXmlWriter")]
        public IProfiNetArgumentBXmlWriter ArgumentXmlWriter;

        /// <summary>
        /// 将PROFINET参数分组视图列表转化为PROFINET参数分组节点列表
        /// </summary>
        /// <param name="doc">XML文档</param>
        /// <param name="parentNode">父节点</param>
        /// <param name="groupJArray">PROFINET参数分组视图列表</param>
        /// <returns>PROFINET参数分组节点列表</returns>
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray groupJArray)
        {
            log.Debug("将PROFINET参数分组视图列表转化为PROFINET参数分组节点列表...");

            List<XmlNode> nodeList = null;

            if (groupJArray != null && groupJArray.Count > 0)
            {
                nodeList = new List<XmlNode>();
                foreach (JToken groupJToken in groupJArray)
                {
                    XmlNode node = ToNode(doc, parentNode, groupJToken);
                    if (node != null)
                    {
                        nodeList.Add(node);
                    }
                }
            }

            log.Debug("转化完成");

            // A null or empty group array ends here with null rather than an empty list.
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
        /// 将PROFINET参数分组视图转化为PROFINET参数分组节点
        /// </summary>
        /// <param name="doc">XML文档</param>
        /// <param name="parentNode">父节点</param>
        /// <param name="groupJToken">PROFINET参数分组视图</param>
        /// <returns>PROFINET参数分组节点</returns>
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken groupJToken)
        {
            log.Debug("将PROFINET参数分组视图转化为PROFINET参数分组节点...");

            // 【PROFINET参数列表】
            XmlNode argumentNode = doc.CreateElement("ParameterRecordDataItem");

            // Value<string> turns an integer GSDIndex into text, e.g. 2 becomes "2", and yields
            // null when the property is missing.
            string gsdIndex = groupJToken.Value<string>("GSDIndex");

            // The attribute is named GSDRefIndex here, while the A format uses gsd_index for the
            // same value.
            XmlAttribute gsdIndexAttribute = doc.CreateAttribute("GSDRefIndex");
            gsdIndexAttribute.Value = gsdIndex;
            argumentNode.Attributes.Append(gsdIndexAttribute);

            // A missing or non-array ArgumentList gives null, and the element is then returned
            // with no children.
            JArray argumentJArray = groupJToken["ArgumentList"] as JArray;

            if (argumentJArray != null && argumentJArray.Count > 0)
            {
                List<XmlNode> argumentNodeList = ArgumentXmlWriter.ToNode(doc, argumentNode, argumentJArray);

                if (argumentNodeList != null && argumentNodeList.Count > 0)
                {
                    foreach (XmlNode argNode in argumentNodeList)
                    {
                        // Each Ref node is appended in array order, so the byte and bit offsets
                        // keep the order of the JSON view.
                        argumentNode.AppendChild(argNode);
                    }
                }
            }

            log.Debug("转化完成");

            return argumentNode;
        }
    }
}
