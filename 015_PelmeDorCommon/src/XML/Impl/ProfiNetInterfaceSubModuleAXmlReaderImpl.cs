/*
 * Turns PROFINET interface submodule XML elements into JSON objects. It reads the attributes id,
 * gsd_id, send_clock, update_time_mode, update_time_value and slot into the keys PositionName,
 * GSDId, SendClock, UpdateTimeMode, UpdateTimeValue and OrderNumber. The list overload loops over
 * a node list, hands each node to the single-node overload and collects the results. A missing
 * required attribute is logged but still yields its key with a null or zero value, while the three
 * optional timing attributes fall back to fixed string defaults. The key names are the ones the
 * interface submodule A writer reads back.
 */
using System;
using System.Xml;

using Mimevan.Tools.Bus.Local;
using NLog;

using Newtonsoft.Json.Linq;

using PelmeDor.Common.XML.Impl;


namespace PelmeDor.Common.XML.Impl {
    /// <summary>
    /// PROFINET接口子模块XML节点读取器实现类
    /// </summary>
    [AppService(
        Name = "ProfiNetInterfaceSubModuleAXmlReader",
        Type = typeof(IProfiNetInterfaceSubModuleAXmlReader)
    )]
    public class ProfiNetInterfaceSubModuleAXmlReaderImpl : IProfiNetInterfaceSubModuleAXmlReader {

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 将PROFINET接口子模块节点列表转化为PROFINET接口子模块视图列表
        /// </summary>
        /// <param name="moduleNodeList">PROFINET接口子模块节点列表</param>
        /// <returns>PROFINET接口子模块视图列表</returns>
        public JArray ToView(XmlNodeList moduleNodeList) {
            log.Debug("将PROFINET接口子模块节点列表转化为PROFINET接口子模块视图列表...");

            JArray moduleJArray = null;

            if (moduleNodeList != null) {//如果PROFINET接口子模块节点列表不为空

                if (moduleNodeList.Count >= 1) {//如果PROFINET接口子模块节点列表中的元素数量大于等于1

                    moduleJArray = new JArray();

                    //遍历PROFINET接口子模块节点列表
                    foreach (XmlNode moduleNode in moduleNodeList) {
                        JToken moduleJToken = ToView(moduleNode);//将PROFINET接口子模块节点转化为PROFINET接口子模块视图
                        // The single-node overload returns a new object whenever it returns, so in
                        // practice each node adds one element, in node-list order.
                        if (moduleJToken != null) {//如果PROFINET接口子模块视图不为空
                            moduleJArray.Add(moduleJToken);//添加到PROFINET接口子模块视图列表中
                        }
                    }
                }
            }

            log.Debug("转化完成");

            // Null is returned both for a null or empty input list and for a list that produced no
            // views, so callers must test for null rather than for Count == 0.
            if (moduleJArray != null && moduleJArray.Count > 0) {
                return moduleJArray;
            } else {
                return null;
            }
        }

        /// <summary>
        /// 将PROFINET接口子模块节点转化为PROFINET接口子模块视图
        /// </summary>
        /// <param name="moduleNode">PROFINET接口子模块节点</param>
        /// <returns>PROFINET接口子模块视图</returns>
        public JToken ToView(XmlNode moduleNode) {
            log.Debug("将PROFINET接口子模块节点转化为PROFINET接口子模块视图");

            // Every returned object carries all six keys in a fixed order, because a missing
            // required attribute is logged and its key is set to JSON null rather than skipped.
            JToken moduleJToken = new JObject();

            //获取id属性
            string positionName = null;
            // The attribute indexer gives null only when the attribute is absent; an attribute
            // that is present but empty gives an empty string and is not logged.
            XmlAttribute idAttribute = moduleNode.Attributes["id"];
            if (idAttribute != null) {
                positionName = idAttribute.Value;
            } else {
                log.Error("无法获取PROFINET接口子模块节点的id属性");
            }
            moduleJToken["PositionName"] = positionName;

            //获取gsd_id属性
            string gsdId = null;
            XmlAttribute gsdIdAttribute = moduleNode.Attributes["gsd_id"];
            if (gsdIdAttribute != null) {
                gsdId = gsdIdAttribute.Value;
            } else {
                log.Error("无法获取PROFINET接口子模块节点的gsd_id属性");
            }
            moduleJToken["GSDId"] = gsdId;

            //获取send_clock属性，此属性为可选
            string sendClock = "2";
            XmlAttribute sendClockAttribute = moduleNode.Attributes["send_clock"];
            if (sendClockAttribute != null) {
                sendClock = sendClockAttribute.Value;
            }
            moduleJToken["SendClock"] = sendClock;

            //获取update_time_mode属性，此属性为可选
            string updateTimeMode = "Manual";
            XmlAttribute updateTimeModeAttribute = moduleNode.Attributes["update_time_mode"];
            if (updateTimeModeAttribute != null) {
                updateTimeMode = updateTimeModeAttribute.Value;
            }
            moduleJToken["UpdateTimeMode"] = updateTimeMode;

            //获取update_time_value属性，此属性为可选
            string updateTimeValue = "3";
            XmlAttribute updateTimeValueAttribute = moduleNode.Attributes["update_time_value"];
            if (updateTimeValueAttribute != null) {
                updateTimeValue = updateTimeValueAttribute.Value;
            }
            moduleJToken["UpdateTimeValue"] = updateTimeValue;

            //获取slot属性
            int orderNumber = 0;
            XmlAttribute slotAttribute = moduleNode.Attributes["slot"];
            if (slotAttribute != null) {
                string slotValueString = slotAttribute.Value;
                if (string.IsNullOrEmpty(slotValueString)) {
                    log.Error("无法获取PROFINET接口子模块节点的slot属性的字符串");
                } else {
                    try {
                        orderNumber = int.Parse(slotValueString);
                    } catch (Exception ex) {
                        log.Error(ex, "无法将字符串转化为数字");
                    }
                }
            } else {
                log.Error("无法获取PROFINET接口子模块节点的slot属性");
            }
            // OrderNumber is stored as a JSON integer, unlike the timing values, which stay
            // strings.
            moduleJToken["OrderNumber"] = orderNumber;

            log.Debug("转化完成");

            return moduleJToken;
        }
    }
}
