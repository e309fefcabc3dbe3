/*
 * Builds a JSON object from a GSD PROFIenergy element: three string attributes, two boolean flags
 * and up to two nested arrays. Energy-saving mode items are reached through an
 * EnergySavingModeList child, and measurement items through a MeasurementList child. Each set is
 * converted by its own injected reader, whose list overload returns null when there is nothing to
 * add. The wrapper elements are flattened, so each output key holds the item array directly. Both
 * readers must be injected before ToView runs on an element that contains the matching list.
 */
using System;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;

using Newtonsoft.Json.Linq;

using NLog;

using System.Xml;

namespace PelmeDor.Common.GSD.XML.Impl
{
    #region GSD PROFIenergy 节点转视图接口实现类

    /// <summary>
    /// GSD PROFIenergy 节点转视图接口实现类
    /// </summary>
    [AppService(Name="GSDPROFIenergyXmlReader",Type=typeof(IGSDPROFIenergyXmlReader))]
    public class GSDPROFIenergyXmlReaderImpl : IGSDPROFIenergyXmlReader
    {
        /// <summary>
        /// 日志记录器
        /// </summary>
        static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// GSD 节能模式项节点转视图接口
        /// </summary>
        [AppResource("GSDEnergySavingModeItemXmlReader")]
        public IGSDEnergySavingModeItemXmlReader EnergySavingModeItemXmlReader;

        /// <summary>
        /// GSD 测量项节点列表转视图接口
        /// </summary>
        [AppResource("GSDMeasurementItemXmlReader")]
        public IGSDMeasurementItemXmlReader MeasurementItemXmlReader;
        
        /// <summary>
        /// 将 GSD PROFIenergy 节点转化为 GSD PROFIenergy 视图
        /// </summary>
        /// <param name="energyNode">GSD PROFIenergy 节点</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>转换结果</returns>
        public JToken ToView(XmlNode energyNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将节能节点转化为节能视图...");

            // energyNode must be an element node, since its attributes are read without a null
            // check.
            JToken energyView = new JObject();

            string profileVersion = null;
            XmlAttribute versionAttribute = energyNode.Attributes["ProfileVersion"];
            if (versionAttribute != null)
                profileVersion = versionAttribute.Value;
            // The three attributes are kept as raw strings, null when absent, with no check of
            // version or class values.
            energyView["ProfileVersion"] = profileVersion;

            string entityClass = null;
            XmlAttribute classAttribute = energyNode.Attributes["EntityClass"];
            if (classAttribute != null)
                entityClass = classAttribute.Value;
            energyView["EntityClass"] = entityClass;

            string entitySubclass = null;
            XmlAttribute subclassAttribute = energyNode.Attributes["EntitySubclass"];
            if (subclassAttribute != null)
                entitySubclass = subclassAttribute.Value;
            energyView["EntitySubclass"] = entitySubclass;

            // The comparison is exact and case-sensitive: "true" yields true, while "True", "1" or
            // a missing attribute yield false.
            bool dynamicTimeAndEnergyValues = false;
            XmlAttribute dynamicAttribute = energyNode.Attributes["DynamicTimeAndEnergyValues"];
            if (dynamicAttribute != null)
            {
                string dynamicStr = dynamicAttribute.Value;
                dynamicTimeAndEnergyValues = (dynamicStr == "true");
            }
            energyView["DynamicTimeAndEnergyValues"] = dynamicTimeAndEnergyValues;

            bool pesapUsesPROFIenergyASE = false;
            XmlAttribute usesAttribute = energyNode.Attributes["PESAP_uses_PROFIenergyASE"];
            if (usesAttribute != null)
            {
                string usesStr = usesAttribute.Value;
                pesapUsesPROFIenergyASE = (usesStr == "true");
            }
            // The key drops the underscores of PESAP_uses_PROFIenergyASE and becomes
            // PesapUsesPROFIenergyASE.
            energyView["PesapUsesPROFIenergyASE"] = pesapUsesPROFIenergyASE;

            // Only the first direct EnergySavingModeList child is used. The "gsd" prefix must be
            // mapped in namespaceManager, or the selection throws.
            XmlNode energyModeListNode = energyNode.SelectSingleNode("gsd:EnergySavingModeList", namespaceManager);
            if (energyModeListNode != null)
            {
                XmlNodeList energyModeItemNodeList = energyModeListNode.SelectNodes("gsd:EnergySavingModeItem", namespaceManager);
                if ((energyModeItemNodeList != null) && (energyModeItemNodeList.Count > 0))
                {
                    JArray energyModeViewList = this.EnergySavingModeItemXmlReader.ToView(energyModeItemNodeList, namespaceManager);
                    // A missing list element, a list without items or a null result all leave the
                    // key out, so callers must treat the key as optional.
                    if ((energyModeViewList != null) && (energyModeViewList.Count > 0))
                        energyView["EnergySavingModeList"] = energyModeViewList;
                }
            }

            XmlNode measItemListNode = energyNode.SelectSingleNode("gsd:MeasurementList", namespaceManager);
            if (measItemListNode != null)
            {
                XmlNodeList measItemNodeList = measItemListNode.SelectNodes("gsd:MeasurementItem", namespaceManager);
                if ((measItemNodeList != null) && (measItemNodeList.Count > 0))
                {
                    // Measurements follow the same pattern: the MeasurementItem children of the
                    // first MeasurementList become an array stored under the key MeasurementList.
                    JArray measItemViewList = this.MeasurementItemXmlReader.ToView(measItemNodeList, namespaceManager);
                    if ((measItemViewList != null) && (measItemViewList.Count > 0))
                        energyView["MeasurementList"] = measItemViewList;
                }
            }

            log.Debug("转化完成");

            return energyView;
        }
    }

    #endregion
}
