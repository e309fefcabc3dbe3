/*
 * Reads PROFINET Module XML elements into JSON views. Each view combines the module's own
 * attributes with the output of two injected readers: one for the system submodule hub and one for
 * the SubModule children. The list overload sends each node to the single-node overload and drops
 * nodes that come back null. Unlike the submodule readers, this reader rejects a module outright
 * when gsd_id, fixed or id is missing or when fixed is empty, while slot stays optional. Both
 * injected reader fields are dereferenced without checks, so they must be assigned before ToView
 * runs.
 */
using System;
using System.Xml;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;

using Newtonsoft.Json.Linq;

using PelmeDor.Common.XML.Impl;


namespace PelmeDor.Common.XML.Impl {
    /// <summary>
    /// PROFINET模块XML节点读取器实现类
    /// </summary>
    [AppService(
        Name = "ProfiNetModuleAXmlReader",
        Type = typeof(IProfiNetModuleAXmlReader)
    )]
    public class ProfiNetModuleAXmlReaderImpl : IProfiNetModuleAXmlReader {

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 注入PROFINET系统子模块插槽XML节点读取器
        /// </summary>
        [AppResource("ProfiNetSystemSubModuleHubAXmlReader")]
        public IProfiNetSystemSubModuleHubAXmlReader SystemSubModuleHubXmlReader;

        /// <summary>
        /// 注入PROFINET子模块XML节点读取器
        /// </summary>
        [AppResource("ProfiNetSubModuleAXmlReader")]
        public IProfiNetSubModuleAXmlReader SubModuleXmlReader;

        /// <summary>
        /// 将PROFIENT模块节点列表转化为PROFINET模块视图列表
        /// </summary>
        /// <param name="moduleNodeList">PROFIENT模块节点列表</param>
        /// <returns>PROFINET模块视图列表</returns>
        public JArray ToView(XmlNodeList moduleNodeList) {
            log.Debug("将PROFINET模块节点列表转化为PROFINET模块视图...");

            JArray moduleJArray = null;

            if (moduleNodeList != null) {//如果PROFINET模块节点列表不为空

                if (moduleNodeList.Count >= 1) {//如果PROFINET模块节点列表中的元素数量大于等于1

                    moduleJArray = new JArray();

                    //遍历PROFIENT模块节点列表
                    foreach (XmlNode moduleNode in moduleNodeList) {
                        // A node rejected by the single-node overload comes back null and is
                        // skipped, so the result can be shorter than the node list.
                        JToken moduleJToken = ToView(moduleNode);//将PROFINET模块节点转化为PROFINET模块视图
                        if (moduleJToken != null) {//如果PROFINET模块视图不为空
                            moduleJArray.Add(moduleJToken);//添加到PROFINET模块视图列表中
                        }
                    }
                }
            }

            log.Debug("转化完成");

            // If every node is rejected, or the input list is null or empty, the method returns
            // null rather than an empty array.
            if (moduleJArray != null && moduleJArray.Count > 0) {
                return moduleJArray;
            } else {
                return null;
            }
        }

        /// <summary>
        /// 将PROFIENT模块节点转化为PROFINET模块视图
        /// </summary>
        /// <param name="moduleNode">PROFINET模块节点</param>
        /// <returns>PROFINET模块视图</returns>
        public JToken ToView(XmlNode moduleNode) {
            log.Debug("将PROFIENT模块节点转化为PROFINET模块视图...");

            // The view object is created only after all required attributes pass their checks, so
            // an early return never leaves a partly filled view.
            JToken moduleJToken = null;

            //获取gsd_id属性
            string gsdId = null;
            // The checks run in the order gsd_id, fixed, id. The first failing check logs one
            // error and ends the conversion with null, so later attributes are not checked or
            // logged.
            XmlAttribute gsdIdAttribute = moduleNode.Attributes["gsd_id"];
            if (gsdIdAttribute != null) {
                gsdId = gsdIdAttribute.Value;
            } else {
                log.Error("无法获取PROFINET模块节点的gsd_id属性");
                log.Debug("转化完成");
                return null;
            }

            //获取fixed属性
            bool isFixed = false;
            XmlAttribute fixedAttribute = moduleNode.Attributes["fixed"];
            if (fixedAttribute != null) {
                string fixedValueString = fixedAttribute.Value;
                if (string.IsNullOrEmpty(fixedValueString)) {
                    log.Error("无法获取PROFINET模块节点的fixed属性值的字符串");
                    log.Debug("转化完成");
                    return null;
                }
                // Only the exact text "1" means fixed. "0", "true" and any other text give false.
                isFixed = (fixedValueString == "1");
            } else {
                log.Error("无法获取PROFINET模块节点的fixed属性");
                log.Debug("转化完成");
                return null;
            }

            //获取id属性
            string positionName = null;
            XmlAttribute idAttribute = moduleNode.Attributes["id"];
            if (idAttribute != null) {
                positionName = idAttribute.Value;
            } else {
                log.Error("无法获取PROFINET模块节点的id属性");
                log.Debug("转化完成");
                return null;
            }

            //获取slot属性
            int orderNumber = 0;
            // slot is optional here. A missing or empty slot leaves 0 without logging, and an
            // unparsable value such as "2a" logs the exception and also leaves 0.
            XmlAttribute slotAttribute = moduleNode.Attributes["slot"];
            if (slotAttribute != null) {
                string slotValueString = slotAttribute.Value;
                if (!string.IsNullOrEmpty(slotValueString)) {
                    try {
                        orderNumber = int.Parse(slotValueString);
                    } catch (Exception ex) {
                        log.Error(ex, "无法将字符串转化为数字");
                    }
                }
            }

            // The view's keys are GSDId, IsFixed, PositionName and OrderNumber, followed by the
            // optional SystemSubModuleHub and SubModuleList.
            moduleJToken = new JObject();
            moduleJToken["GSDId"] = gsdId;
            moduleJToken["IsFixed"] = isFixed;
            moduleJToken["PositionName"] = positionName;
            moduleJToken["OrderNumber"] = orderNumber;

            //将PROFINET系统子模块插槽节点转化为PROFINET系统子模块插槽视图
            //获取PROFINET系统子模块插槽节点
            JToken systemSubModuleHubJToken = this.SystemSubModuleHubXmlReader.ToView(moduleNode);
            // The hub reader receives the whole module node. Its key is added only when it returns
            // a view, so otherwise the key is absent rather than null.
            if (systemSubModuleHubJToken != null) {//如果PROFINET系统子模块插槽视图不为空
                moduleJToken["SystemSubModuleHub"] = systemSubModuleHubJToken;//记录到PROFINET模块视图中
            }

            //将PROFINET模块中的所有子模块节点转化为PROFINET子模块视图列表
            //获取PROFINET模块中的所有子模块节点
            XmlNodeList subModuleNodeList = moduleNode.SelectNodes("SubModule");
            // The relative path "SubModule" matches only direct child elements with that name;
            // SubModule elements nested deeper are not included.
            if (subModuleNodeList != null && subModuleNodeList.Count > 0) {//如果PROFINET模块子节点列表不为空
                JArray subModuleJArray = this.SubModuleXmlReader.ToView(subModuleNodeList);
                // A null or empty result leaves SubModuleList absent, and both module writers skip
                // their submodule step in that case.
                if (subModuleJArray != null && subModuleJArray.Count > 0) {//如果PROFINET子模块视图列表不为空
                    moduleJToken["SubModuleList"] = subModuleJArray;//记录到PROFINET模块视图中
                }
            }

            log.Debug("转化完成");
            return moduleJToken;
        }
    }
}
