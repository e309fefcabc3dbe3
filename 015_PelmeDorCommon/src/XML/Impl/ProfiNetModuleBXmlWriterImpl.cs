/*
 * Builds Module elements in a second XML layout from JSON module views. Each element carries
 * ModuleID, SlotNumber and GSDRefID attributes, followed by a General child, an optional system
 * submodule hub child and any submodule children. The hub and submodule children come from two
 * injected writers, and each child is appended here only when its writer returns something. The
 * list overload calls the single-view overload for each element and returns the elements
 * unattached, or null when none were made.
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
        Name = "ProfiNetModuleBXmlWriter",
        Type = typeof(IProfiNetModuleBXmlWriter)
    )]
    public class ProfiNetModuleBXmlWriterImpl : IProfiNetModuleBXmlWriter {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 注入事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 注入PROFINET系统子模块插槽XML节点写入器
        /// </summary>
        [AppResource("ProfiNetSystemSubModuleHubBXmlWriter")]
        public IProfiNetSystemSubModuleHubBXmlWriter SystemSubModuleHubXmlWriter;

        /// <summary>
        /// 注入PROFINET子模块XML节点写入器
        /// </summary>
        [AppResource("ProfiNetSubModuleBXmlWriter")]
        public IProfiNetSubModuleBXmlWriter SubModuleXmlWriter;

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
                        // Each view produces one Module element, in array order.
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

            // The Name value is used twice: once as the ModuleID attribute and once as the Name
            // attribute of the General child.
            string name = moduleJToken.Value<string>("Name");
            string description = moduleJToken.Value<string>("Description");
            string gsdRefId = moduleJToken.Value<string>("GSDId");
            // The PositionName value is written as SlotNumber; the OrderNumber key is not read by
            // this writer.
            string slotNumber = moduleJToken.Value<string>("PositionName");

            JToken systemSubModuleHubJToken = moduleJToken["SystemSubModuleHub"];

            JArray subModuleJArray = moduleJToken["SubModuleList"] as JArray;

            XmlNode moduleNode = doc.CreateElement("Module");

            // The attributes are appended in the order ModuleID, SlotNumber, GSDRefID.
            XmlAttribute moduleIDAttribute = doc.CreateAttribute("ModuleID");
            moduleIDAttribute.Value = name;
            moduleNode.Attributes.Append(moduleIDAttribute);

            XmlAttribute slotNumberAttribute = doc.CreateAttribute("SlotNumber");
            slotNumberAttribute.Value = slotNumber;
            moduleNode.Attributes.Append(slotNumberAttribute);

            XmlAttribute gsdRefIDAttribute = doc.CreateAttribute("GSDRefID");
            gsdRefIDAttribute.Value = gsdRefId;
            moduleNode.Attributes.Append(gsdRefIDAttribute);

            // General holds Name, Author and Comment, where Comment takes the view's Description.
            // Because General is appended first, it is always the first child of the module.
            XmlNode generalNode = doc.CreateElement("General");

            XmlAttribute nameAttribute = doc.CreateAttribute("Name");
            nameAttribute.Value = name;
            generalNode.Attributes.Append(nameAttribute);

            XmlAttribute authorAttribute = doc.CreateAttribute("Author");
            // The Author value is a constant string and does not depend on the view.
            authorAttribute.Value = "Sytavik";
            generalNode.Attributes.Append(authorAttribute);

            XmlAttribute commentAttribute = doc.CreateAttribute("Comment");
            commentAttribute.Value = description;
            generalNode.Attributes.Append(commentAttribute);

            moduleNode.AppendChild(generalNode);

            //将PROFINET系统子模块插槽视图转化为PROFINET系统子模块插槽节点
            if (systemSubModuleHubJToken != null) {
                // A null return from the hub writer adds no child, and the General child stays in
                // place.
                XmlNode systemSubModuleHubNode = this.SystemSubModuleHubXmlWriter.ToNode(doc, moduleNode, systemSubModuleHubJToken);
                if (systemSubModuleHubNode != null) {
                    moduleNode.AppendChild(systemSubModuleHubNode);
                }
            }

            //将PROFINET子模块视图列表转化为PROFINET子模块节点列表
            if (subModuleJArray != null && subModuleJArray.Count > 0) {
                // Submodule elements are appended after General and after the optional hub, in
                // array order. An array that yields null from the writer adds nothing.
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
