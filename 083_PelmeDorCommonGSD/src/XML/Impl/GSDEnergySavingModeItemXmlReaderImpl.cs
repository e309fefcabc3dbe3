/*
 * Converts GSD energy-saving mode item XML elements into JSON objects, one per element, and
 * collects several of them into a JSON array. The list overload walks the node list in order and
 * hands each node to the single-node overload, so both paths share one attribute mapping. Every
 * attribute is copied as a string. A missing identifier or timing attribute becomes a null value,
 * while the three consumption attributes fall back to the text "0.0". The class keeps no per-call
 * state, only a static logger.
 */
using System;

using Mimevan.Tools.Bus.Local;

using Newtonsoft.Json.Linq;

using NLog;

using System.Xml;

namespace PelmeDor.Common.GSD.XML.Impl
{
    #region GSD 节能模式项节点转视图接口实现类

    /// <summary>
    /// GSD 节能模式项节点转视图接口实现类
    /// </summary>
    [AppService(Name="GSDEnergySavingModeItemXmlReader",Type=typeof(IGSDEnergySavingModeItemXmlReader))]
    public class GSDEnergySavingModeItemXmlReaderImpl : IGSDEnergySavingModeItemXmlReader
    {
        /// <summary>
        /// 日志记录器
        /// </summary>
        static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 将 GSD 节能模式项节点列表转化为 GSD 节能模式项视图列表
        /// </summary>
        /// <param name="modeNodeList">GSD 节能模式项节点列表</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>转换结果</returns>
        public JArray ToView(XmlNodeList modeNodeList, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将节能模式项节点列表转化为节能模式项视图列表...");

            // The array is created only when the input has at least one node, so a null or empty
            // list yields null rather than an empty array, and callers check for null before
            // storing the result.
            JArray modeItemArray = null;
            if ((modeNodeList != null) && (modeNodeList.Count > 0))
            {
                modeItemArray = new JArray();
                foreach (XmlNode modeNode in modeNodeList)
                {
                    // The single-node overload builds a new object on every call, so each node
                    // adds exactly one entry and the array keeps the document order of the list.
                    JToken energyMode = this.ToView(modeNode, namespaceManager);
                    if (energyMode != null)
                        modeItemArray.Add(energyMode);
                }
            }

            log.Debug("转化完成");

            // Returning null instead of an empty array lets callers leave the key out altogether.
            if ((modeItemArray != null) && (modeItemArray.Count > 0))
                return modeItemArray;
            else
                return null;
        }

        /// <summary>
        /// 将 GSD 节能模式项节点转化为 GSD 节能模式项视图
        /// </summary>
        /// <param name="modeNode">GSD 节能模式项节点</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>转换结果</returns>
        public JToken ToView(XmlNode modeNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将节能模式项节点转化为节能模式项视图...");

            // modeNode must be an element node, because its Attributes collection is indexed
            // without a null check.
            JToken modeItemView = new JObject();

            string gsdId = null;
            XmlAttribute idAttribute = modeNode.Attributes["ID"];
            if (idAttribute != null)
                gsdId = idAttribute.Value;
            // The key is written even when the attribute is missing, so every view has the same
            // set of keys; the XML "ID" is stored under the key "GSDId".
            modeItemView["GSDId"] = gsdId;

            string timeToPause = null;
            XmlAttribute pauseAttribute = modeNode.Attributes["TimeToPause"];
            if (pauseAttribute != null)
                timeToPause = pauseAttribute.Value;
            modeItemView["TimeToPause"] = timeToPause;

            string rtto = null;
            XmlAttribute rttoAttribute = modeNode.Attributes["RTTO"];
            if (rttoAttribute != null)
                rtto = rttoAttribute.Value;
            modeItemView["RTTO"] = rtto;

            string timeMinLengthOfStay = null;
            XmlAttribute staylengthAttribute = modeNode.Attributes["TimeMinLengthOfStay"];
            if (staylengthAttribute != null)
                timeMinLengthOfStay = staylengthAttribute.Value;
            modeItemView["TimeMinLengthOfStay"] = timeMinLengthOfStay;

            // Unlike the attributes above, a missing PowerConsumption becomes the text "0.0"
            // rather than null. The value is never parsed: "12.5" is stored as the string "12.5",
            // not as a number.
            string powerConsumption = "0.0";
            XmlAttribute powerAttribute = modeNode.Attributes["PowerConsumption"];
            if (powerAttribute != null)
                powerConsumption = powerAttribute.Value;
            modeItemView["PowerConsumption"] = powerConsumption;

            string energyConsumptionToDestination = "0.0";
            XmlAttribute destinationAttribute = modeNode.Attributes["EnergyConsumptionToDestination"];
            if (destinationAttribute != null)
                energyConsumptionToDestination = destinationAttribute.Value;
            modeItemView["EnergyConsumptionToDestination"] = energyConsumptionToDestination;

            string energyConsumptionToOperation = "0.0";
            XmlAttribute operationAttribute = modeNode.Attributes["EnergyConsumptionToOperation"];
            if (operationAttribute != null)
                energyConsumptionToOperation = operationAttribute.Value;
            modeItemView["EnergyConsumptionToOperation"] = energyConsumptionToOperation;

            log.Debug("转化完成");

            return modeItemView;
        }
    }

    #endregion
}
