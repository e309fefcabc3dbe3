/*
 * Converts JSON interface submodule views into an IOCycle element with a nested UpdateTime child,
 * a different XML layout built from the same view keys that the A writer uses. Only SendClock,
 * UpdateTimeMode and UpdateTimeValue are read; the identity keys and OrderNumber do not appear in
 * this layout. The list overload calls the single-view overload for each element and returns the
 * new elements unattached, or null when there are none.
 */
using System.Collections.Generic;
using NLog;
using System.Xml;


using Mimevan.Tools.Bus.Local;

using Newtonsoft.Json.Linq;

using PelmeDor.Common.XML.Impl;


namespace PelmeDor.Common.XML.Impl {

    /// <summary>
    /// PROFINET接口子模块XML节点写入器实现类
    /// </summary>
    [AppService(
        Name = "ProfiNetInterfaceSubModuleBXmlWriter",
        Type = typeof(IProfiNetInterfaceSubModuleBXmlWriter)
    )]
    public class ProfiNetInterfaceSubModuleBXmlWriterImpl : IProfiNetInterfaceSubModuleBXmlWriter {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 将PROFINET接口子模块视图列表转化为PROFINET接口子模块节点列表
        /// </summary>
        /// <param name="doc">XML文档</param>
        /// <param name="parentNode">父节点（也可以是XML文档）</param>
        /// <param name="moduleJArray">PROFINET接口子模块视图列表</param>
        /// <returns>PROFINET接口子模块节点列表</returns>
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray moduleJArray) {
            log.Debug("将PROFINET接口子模块视图列表转化为PROFINET接口子模块节点列表");

            List<XmlNode> nodeList = null;

            if (moduleJArray != null) {//如果PROFINET接口子模块视图列表不为空

                if (moduleJArray.Count >= 1) {//如果PROFINET接口子模块视图列表中的元素数量大于等于1

                    nodeList = new List<XmlNode>();

                    //遍历PROFINET接口子模块视图列表
                    foreach (JToken moduleJToken in moduleJArray) {
                        // Each view produces one IOCycle element, in array order.
                        XmlNode node = ToNode(doc, parentNode, moduleJToken);//将PROFINET接口子模块视图转化为PROFINET接口子模块节点
                        if (node != null) {//如果PROFINET接口子模块节点不为空
                            nodeList.Add(node);//添加到PROFINET接口子模块节点列表中
                        }
                    }
                }
            }

            log.Debug("转化完成");

            // Null is returned for a null or empty array as well as for an array that produced
            // nothing.
            if (nodeList != null && nodeList.Count > 0) {
                return nodeList;
            } else {
                return null;
            }
        }

        /// <summary>
        /// 将PROFINET接口子模块视图转化为PROFINET接口子模块节点
        /// </summary>
        /// <param name="doc">XML文档</param>
        /// <param name="parentNode">父节点（也可以是XML文档）</param>
        /// <param name="moduleJToken">PROFINET接口子模块视图</param>
        /// <returns>PROFINET接口子模块节点</returns>
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken moduleJToken) {
            log.Debug("将PROFINET接口子模块视图转化为PROFINET接口子模块节点...");

            // The outer element is IOCycle, and UpdateTime becomes its only child.
            XmlNode moduleNode = doc.CreateElement("IOCycle");

            // The SendClock value is written under the attribute name
            // AcceptedUpdateCyclesWithoutIOData; with the reader's default this gives
            // AcceptedUpdateCyclesWithoutIOData="2".
            string sendClock = moduleJToken.Value<string>("SendClock");
            XmlAttribute sendClockAttribute = doc.CreateAttribute("AcceptedUpdateCyclesWithoutIOData");
            sendClockAttribute.Value = sendClock;
            moduleNode.Attributes.Append(sendClockAttribute);

            // UpdateTime is filled with its Mode and Value attributes before it is appended. For
            // example, view values Manual and 3 give <UpdateTime Mode="Manual" Value="3"/>.
            XmlNode updateTimeNode = doc.CreateElement("UpdateTime");

            string updateTimeMode = moduleJToken.Value<string>("UpdateTimeMode");
            XmlAttribute updateTimeModeAttribute = doc.CreateAttribute("Mode");
            updateTimeModeAttribute.Value = updateTimeMode;
            updateTimeNode.Attributes.Append(updateTimeModeAttribute);

            string updateTimeValue = moduleJToken.Value<string>("UpdateTimeValue");
            XmlAttribute updateTimeValueAttribute = doc.CreateAttribute("Value");
            updateTimeValueAttribute.Value = updateTimeValue;
            updateTimeNode.Attributes.Append(updateTimeValueAttribute);

            // UpdateTime is appended only after both of its attributes are set, so the returned
            // IOCycle is complete.
            moduleNode.AppendChild(updateTimeNode);

            log.Debug("转化完成");

            return moduleNode;
        }

    }
}
