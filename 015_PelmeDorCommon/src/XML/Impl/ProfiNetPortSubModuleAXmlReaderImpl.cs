/*
 * Reads PROFINET port submodule XML elements into JSON views with the keys PositionName, GSDId,
 * MAUType, TransmissionRate, Monitor, EnableAutonegotiation, IsVirtual, IsFixed and OrderNumber.
 * The list overload passes each node to the single-node overload, gathers the results and returns
 * null when nothing was produced. A missing attribute does not stop the conversion: required
 * attributes are logged and take null, false or 0, and optional ones take their defaults. Every
 * flag attribute is true only when its text is exactly "1".
 */
using System;
using System.Xml;

using Mimevan.Tools.Bus.Local;
using NLog;

using Newtonsoft.Json.Linq;

using PelmeDor.Common.XML.Impl;


namespace PelmeDor.Common.XML.Impl {
    /// <summary>
    /// PROFINET端口子模块XML节点读取器实现类
    /// </summary>
    [AppService(
        Name = "ProfiNetPortSubModuleAXmlReader",
        Type = typeof(IProfiNetPortSubModuleAXmlReader)
    )]
    public class ProfiNetPortSubModuleAXmlReaderImpl : IProfiNetPortSubModuleAXmlReader {

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 将PROFINET端口子模块节点列表转化为PROFINET端口子模块视图列表
        /// </summary>
        /// <param name="moduleNodeList">PROFINET端口子模块节点列表</param>
        /// <returns>PROFINET端口子模块视图列表</returns>
        public JArray ToView(XmlNodeList moduleNodeList) {
            log.Debug("将PROFINET端口子模块节点列表转化为PROFINET端口子模块视图列表...");

            JArray moduleJArray = null;

            if (moduleNodeList != null) {//如果PROFINET端口子模块节点列表不为空

                if (moduleNodeList.Count >= 1) {//如果PROFINET端口子模块节点列表中的元素数量大于等于1

                    moduleJArray = new JArray();

                    //遍历PROFINET端口子模块节点列表
                    foreach (XmlNode moduleNode in moduleNodeList) {
                        // The single-node overload returns an object whenever it returns, so each
                        // node adds one view, in node-list order.
                        JToken moduleJToken = ToView(moduleNode);//将PROFINET端口子模块节点转化为PROFINET端口子模块视图
                        if (moduleJToken != null) {//如果PROFINET端口子模块视图不为空
                            moduleJArray.Add(moduleJToken);//添加到PROFINET端口子模块视图列表中
                        }
                    }
                }
            }

            log.Debug("转化完成");

            // Null is returned for a null or empty list as well as for a list that produced no
            // views.
            if (moduleJArray != null && moduleJArray.Count > 0) {
                return moduleJArray;
            } else {
                return null;
            }
        }

        /// <summary>
        /// 将PROFINET端口子模块节点转化为PROFINET端口子模块视图
        /// </summary>
        /// <param name="moduleNode">PROFINET端口子模块节点</param>
        /// <returns>PROFINET端口子模块视图</returns>
        public JToken ToView(XmlNode moduleNode) {
            log.Debug("将PROFINET端口子模块节点转化为PROFINET端口子模块视图");

            // Every returned object carries all nine keys in a fixed order, even when some
            // attributes are missing.
            JToken moduleJToken = new JObject();

            //获取id属性
            string positionName = null;
            // A present but empty id gives an empty string, which is not logged; only an absent id
            // is logged.
            XmlAttribute idAttribute = moduleNode.Attributes["id"];
            if (idAttribute != null) {
                positionName = idAttribute.Value;
            } else {
                log.Error("无法获取PROFINET端口子模块节点的id属性");
            }
            moduleJToken["PositionName"] = positionName;

            //获取gsd_id属性
            string gsdId = null;
            XmlAttribute gsdIdAttribute = moduleNode.Attributes["gsd_id"];
            if (gsdIdAttribute != null) {
                gsdId = gsdIdAttribute.Value;
            } else {
                log.Error("无法获取PROFINET端口子模块节点的gsd_id属性");
            }
            moduleJToken["GSDId"] = gsdId;

            //获取mau_type属性，此属性为可选
            string mauType = null;
            // mau_type is optional and has no default, so a missing attribute stores JSON null
            // instead of leaving the key out.
            XmlAttribute mauTypeAttribute = moduleNode.Attributes["mau_type"];
            if (mauTypeAttribute != null) {
                mauType = mauTypeAttribute.Value;
            }
            moduleJToken["MAUType"] = mauType;

            //获取transmission_rate属性，此属性为可选，默认值为Automatic
            string transmissionRate = "Automatic";
            // An absent transmission_rate gives "Automatic", while a present but empty value stays
            // empty.
            XmlAttribute transmissionRateAttribute = moduleNode.Attributes["transmission_rate"];
            if (transmissionRateAttribute != null) {
                transmissionRate = transmissionRateAttribute.Value;
            }
            moduleJToken["TransmissionRate"] = transmissionRate;

            //获取monitor属性
            bool monitor = false;
            // monitor is required. When it is absent the error is logged and false is stored, the
            // same value monitor="0" gives, so the view cannot tell these two cases apart.
            XmlAttribute monitorAttribute = moduleNode.Attributes["monitor"];
            if (monitorAttribute != null) {
                string monitorValueString = monitorAttribute.Value;
                monitor = (monitorValueString == "1");
            } else {
                log.Error("无法获取PROFINET端口子模块节点的monitor属性");
            }
            moduleJToken["Monitor"] = monitor;

            //获取enable_autonegotiation属性，此属性为可选，默认值为true
            bool enableAutonegotiation = true;
            // EnableAutonegotiation defaults to true only when the attribute is absent. When it is
            // present, any text other than "1", including "true", makes it false.
            XmlAttribute enableAutonegotiationAttribute = moduleNode.Attributes["enable_autonegotiation"];
            if (enableAutonegotiationAttribute != null) {
                string enableAutonegotiationValueString = enableAutonegotiationAttribute.Value;
                enableAutonegotiation = (enableAutonegotiationValueString == "1");
            }
            moduleJToken["EnableAutonegotiation"] = enableAutonegotiation;

            //获取is_virtual属性
            bool isVirtual = false;
            // A missing is_virtual is logged and stored as false.
            XmlAttribute isVirtualAttribute = moduleNode.Attributes["is_virtual"];
            if (isVirtualAttribute != null) {
                string isVirtualValueString = isVirtualAttribute.Value;
                isVirtual = (isVirtualValueString == "1");
            } else {
                log.Error("无法获取PROFINET端口子模块节点的is_virtual属性");
            }
            moduleJToken["IsVirtual"] = isVirtual;

            //获取is_fixed属性
            bool isFixed = false;
            // The port reader uses the attribute name is_fixed, whereas the module reader uses
            // fixed; a missing is_fixed is logged and stored as false.
            XmlAttribute isFixedAttribute = moduleNode.Attributes["is_fixed"];
            if (isFixedAttribute != null) {
                string isFixedValueString = isFixedAttribute.Value;
                isFixed = (isFixedValueString == "1");
            } else {
                log.Error("无法获取PROFINET端口子模块节点的is_fixed属性");
            }
            moduleJToken["IsFixed"] = isFixed;

            //获取slot属性
            int orderNumber = 0;
            // For example, slot="2" gives 2. A missing or empty slot, or text such as "p1" that
            // int.Parse rejects, is logged and leaves 0.
            XmlAttribute slotAttribute = moduleNode.Attributes["slot"];
            if (slotAttribute != null) {
                string slotValueString = slotAttribute.Value;
                if (string.IsNullOrEmpty(slotValueString)) {
                    log.Error("无法获取PROFINET端口子模块节点的slot属性的字符串");
                } else {
                    try {
                        orderNumber = int.Parse(slotValueString);
                    } catch (Exception ex) {
                        log.Error(ex, "无法将字符串转化为数字");
                    }
                }
            } else {
                log.Error("无法获取PROFINET端口子模块节点的slot属性");
            }
            // OrderNumber is stored as a JSON integer.
            moduleJToken["OrderNumber"] = orderNumber;

            log.Debug("转化完成");

            return moduleJToken;
        }

    }
}
