/*
 * Builds Args XML elements from argument group JSON objects. GSDIndex becomes gsd_index, Count
 * becomes count, and each ArgumentList entry becomes a child element created by the injected
 * ArgumentXmlWriter. The element name is always Args, so the Category read by the group reader is
 * not written back. The list overload returns null for a null or empty array. Created nodes are
 * left unattached for the caller to insert.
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
    /// PROFINET参数分组A的XML编写器的实现
    /// </summary>
    [AppService(Name = "ProfiNetArgumentGroupAXmlWriter", Type = typeof(IProfiNetArgumentGroupAXmlWriter))]
    public class ProfiNetArgumentGroupAXmlWriterImpl : IProfiNetArgumentGroupAXmlWriter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// PROFINET参数编写器
        /// </summary>
        [AppResource("ProfiNetArgumentAXmlWriter")]
        public IProfiNetArgumentAXmlWriter ArgumentXmlWriter;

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

            // Returns null rather than an empty list when no group array, or an empty one, was
            // given.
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

            // 【PROFINET参数分组节点】
            XmlNode groupNode = doc.CreateElement("Args");

            // 【属性】
            // ~ GSD参数索引
            string gsdIndex = groupJToken.Value<string>("GSDIndex");

            // GSDIndex is written as decimal text, e.g. 2 becomes gsd_index="2".
            XmlAttribute gsdIndexAttribute = doc.CreateAttribute("gsd_index");
            gsdIndexAttribute.Value = gsdIndex;
            groupNode.Attributes.Append(gsdIndexAttribute);

            // ~ 个数
            string count = groupJToken.Value<string>("Count");

            // count is copied from the view's Count as given, not computed from the ArgumentList
            // length; the group reader does not produce Count, so a view taken from it gives null
            // here.
            XmlAttribute countAttribute = doc.CreateAttribute("count");
            countAttribute.Value = count;
            groupNode.Attributes.Append(countAttribute);

            // 【参数列表】
            JArray argumentJArray = groupJToken["ArgumentList"] as JArray;

            // The as-cast yields null when ArgumentList is missing or not an array, and the group
            // is then written with attributes only.
            if (argumentJArray != null && argumentJArray.Count > 0)
            {
                // groupNode is passed as the parent, but the returned ARG nodes are still
                // unattached until the loop below appends them.
                List<XmlNode> argumentNodeList = ArgumentXmlWriter.ToNode(doc, groupNode, argumentJArray);

                if (argumentNodeList != null && argumentNodeList.Count > 0)
                {
                    foreach (XmlNode argumentNode in argumentNodeList)
                    {
                        // Appending in list order keeps the argument order of the JSON array in
                        // the XML.
                        groupNode.AppendChild(argumentNode);
                    }
                }
            }

            log.Debug("转化完成");

            return groupNode;
        }
    }
}
