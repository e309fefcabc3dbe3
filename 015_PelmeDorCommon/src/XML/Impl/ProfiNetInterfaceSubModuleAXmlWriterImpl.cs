/*
 * Builds InterfaceSubModule XML elements from JSON interface submodule views, using the same keys
 * that the interface submodule A reader produces and writing them back under the same attribute
 * names. The list overload walks a JArray, calls the single-view overload for each element and
 * collects the created elements. The elements are created in doc but not attached to any parent
 * here; the caller appends them where needed.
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
        Name = "ProfiNetInterfaceSubModuleAXmlWriter",
        Type = typeof(IProfiNetInterfaceSubModuleAXmlWriter)
    )]
    public class ProfiNetInterfaceSubModuleAXmlWriterImpl : IProfiNetInterfaceSubModuleAXmlWriter {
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
                        // The single-view overload returns an element whenever it returns, so each
                        // view adds one node, in array order.
                        XmlNode node = ToNode(doc, parentNode, moduleJToken);//将PROFINET接口子模块视图转化为PROFINET接口子模块节点
                        if (node != null) {//如果PROFINET接口子模块节点不为空
                            nodeList.Add(node);//添加到PROFINET接口子模块节点列表中
                        }
                    }
                }
            }

            log.Debug("转化完成");

            // Null is returned both for a null or empty array and for an array that produced no
            // nodes, so callers must test for null.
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

            // CreateElement makes the element belong to doc, so it can only be appended into that
            // same document.
            XmlNode moduleNode = doc.CreateElement("InterfaceSubModule");

            // Value<string> gives null when the key is missing from the view.
            string positionName = moduleJToken.Value<string>("PositionName");
            XmlAttribute idAttribute = doc.CreateAttribute("id");
            idAttribute.Value = positionName;
            // The attributes are appended in the order id, gsd_id, send_clock, update_time_mode,
            // update_time_value, slot, and they serialize in that order.
            moduleNode.Attributes.Append(idAttribute);

            string gsdId = moduleJToken.Value<string>("GSDId");
            XmlAttribute gsdIdAttribute = doc.CreateAttribute("gsd_id");
            gsdIdAttribute.Value = gsdId;
            moduleNode.Attributes.Append(gsdIdAttribute);

            // Defaults filled in by the reader are written back explicitly, so an element read
            // without send_clock comes out with send_clock="2".
            string sendClock = moduleJToken.Value<string>("SendClock");
            XmlAttribute sendClockAttribute = doc.CreateAttribute("send_clock");
            sendClockAttribute.Value = sendClock;
            moduleNode.Attributes.Append(sendClockAttribute);

            string updateTimeMode = moduleJToken.Value<string>("UpdateTimeMode");
            XmlAttribute updateTimeModeAttribute = doc.CreateAttribute("update_time_mode");
            updateTimeModeAttribute.Value = updateTimeMode;
            moduleNode.Attributes.Append(updateTimeModeAttribute);

            string updateTimeValue = moduleJToken.Value<string>("UpdateTimeValue");
            XmlAttribute updateTimeValueAttribute = doc.CreateAttribute("update_time_value");
            updateTimeValueAttribute.Value = updateTimeValue;
            moduleNode.Attributes.Append(updateTimeValueAttribute);

            // The reader stores OrderNumber as a JSON integer; Value<string> converts it to text,
            // so 4 is written as slot="4" and a defaulted 0 as slot="0".
            string orderNumber = moduleJToken.Value<string>("OrderNumber");
            XmlAttribute orderNumberAttribute = doc.CreateAttribute("slot");
            orderNumberAttribute.Value = orderNumber;
            moduleNode.Attributes.Append(orderNumberAttribute);

            log.Debug("转化完成");

            return moduleNode;
        }

    }
}
