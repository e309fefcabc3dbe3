/*
 * Turns JSON module views back into Module elements with gsd_id, fixed, id and slot attributes,
 * using the keys that the module A reader produces. Each single-module conversion hands the
 * SystemSubModuleHub part and the SubModuleList part to two injected writers, passing the new
 * Module element as their parent node. The list overload collects the Module elements without
 * attaching them, leaving that to the caller. The injected writer fields are called without null
 * checks, so they must be assigned before ToNode runs.
 */
using System.Collections.Generic;
using NLog;
using System.Xml;


using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

using Newtonsoft.Json.Linq;

using PelmeDor.Common.XML.Impl;


namespace PelmeDor.Common.XML.Impl {

    /// <summary>
    /// PROFINET模块XML节点写入器实现类
    /// </summary>
    [AppService(
        Name = "ProfiNetModuleAXmlWriter",
        Type = typeof(IProfiNetModuleAXmlWriter)
    )]
    public class ProfiNetModuleAXmlWriterImpl : IProfiNetModuleAXmlWriter {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 注入事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 注入PROFINET系统子模块插槽XML节点写入器
        /// </summary>
        [AppResource("ProfiNetSystemSubModuleHubAXmlWriter")]
        public IProfiNetSystemSubModuleHubAXmlWriter SystemSubModuleHubXmlWriter;

        /// <summary>
        /// 注入PROFINET子模块XML节点写入器
        /// </summary>
        [AppResource("ProfiNetSubModuleAXmlWriter")]
        public IProfiNetSubModuleAXmlWriter SubModuleXmlWriter;

        /// <summary>
        /// 将PROFINET模块视图列表转化为PROFINET模块节点列表
        /// </summary>
        /// <param name="doc">XML文档</param>
        /// <param name="parentNode">父节点（也可以是XML文档）</param>
        /// <param name="moduleJArray">PROFINET模块视图列表</param>
        /// <returns>PROFINET模块节点列表</returns>
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray moduleJArray) {

            log.Debug("将PROFINET模块视图列表转化为PROFINET模块节点列表...");

            List<XmlNode> nodeList = null;

            if (moduleJArray != null) {//如果PROFINET模块视图列表不为空

                if (moduleJArray.Count >= 1) {//如果PROFINET模块视图列表中的元素数量大于等于1

                    nodeList = new List<XmlNode>();

                    //遍历PROFINET模块视图列表
                    foreach (JToken moduleJToken in moduleJArray) {
                        // The single-view overload returns an element whenever it returns, so each
                        // view adds one node, in array order.
                        XmlNode node = ToNode(doc, parentNode, moduleJToken);//将PROFINET模块视图转化为PROFINET模块节点
                        if (node != null) {//如果PROFINET模块节点不为空
                            nodeList.Add(node);//添加到PROFINET模块节点列表中
                        }
                    }
                }
            }

            log.Debug("转化完成");

            // Null is returned for a null or empty array as well as for an array that produced no
            // nodes.
            if (nodeList != null && nodeList.Count > 0) {
                return nodeList;
            } else {
                return null;
            }
        }


        /// <summary>
        /// 将PROFIENT模块视图转化为PROFINET模块节点
        /// </summary>
        /// <param name="doc">XML文档</param>
        /// <param name="parentNode">父节点（也可以是XML文档）</param>
        /// <param name="moduleJToken">PROFINET模块视图</param>
        /// <returns>PROFINET模块节点</returns>
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken moduleJToken) {
            log.Debug("将PROFIENT模块视图转化为PROFINET模块节点...");

            // IsFixed is a JSON boolean in the reader's output and is written back as "1" or "0",
            // so fixed="1" survives a read followed by a write.
            string gsdId = moduleJToken.Value<string>("GSDId");
            bool isFixed = moduleJToken.Value<bool>("IsFixed");
            string positionName = moduleJToken.Value<string>("PositionName");
            // OrderNumber is a JSON integer in the view; reading it as a string turns a defaulted
            // 0 into slot="0".
            string orderNumber = moduleJToken.Value<string>("OrderNumber");

            JToken systemSubModuleHubJToken = moduleJToken["SystemSubModuleHub"];

            // The as cast gives null when SubModuleList is missing or is not an array, and either
            // case skips the submodule step.
            JArray subModuleJArray = moduleJToken["SubModuleList"] as JArray;

            // The attributes are appended in the order gsd_id, fixed, id, slot, and the child
            // elements follow after them.
            XmlNode moduleNode = doc.CreateElement("Module");

            XmlAttribute gsdIdAttribute = doc.CreateAttribute("gsd_id");
            gsdIdAttribute.Value = gsdId;
            moduleNode.Attributes.Append(gsdIdAttribute);

            XmlAttribute fixedAttribute = doc.CreateAttribute("fixed");
            fixedAttribute.Value = isFixed ? "1" : "0";
            moduleNode.Attributes.Append(fixedAttribute);

            XmlAttribute idAttribute = doc.CreateAttribute("id");
            idAttribute.Value = positionName;
            moduleNode.Attributes.Append(idAttribute);

            XmlAttribute orderNumberAttribute = doc.CreateAttribute("slot");
            orderNumberAttribute.Value = orderNumber;
            moduleNode.Attributes.Append(orderNumberAttribute);

            //将PROFINET系统子模块插槽视图转化为PROFINET系统子模块插槽节点
            if (systemSubModuleHubJToken != null) {
                // This call runs only when the view has a SystemSubModuleHub key, and it receives
                // moduleNode as the parent node.
                this.SystemSubModuleHubXmlWriter.ToNode(doc, moduleNode, systemSubModuleHubJToken);
            }

            //将PROFINET子模块视图列表转化为PROFINET子模块节点列表
            if (subModuleJArray != null && subModuleJArray.Count > 0) {
                // The submodule writer returns its elements unattached, or null when there are
                // none, so this loop appends them as children of moduleNode in array order.
                List<XmlNode> subModuleNodeList = this.SubModuleXmlWriter.ToNode(doc, moduleNode, subModuleJArray);
                if (subModuleNodeList != null && subModuleNodeList.Count > 0) {
                    foreach (XmlNode subModuleNode in subModuleNodeList) {
                        moduleNode.AppendChild(subModuleNode);
                    }
                }
            }

            log.Debug("转化完成");

            return moduleNode;
        }

    }
}
