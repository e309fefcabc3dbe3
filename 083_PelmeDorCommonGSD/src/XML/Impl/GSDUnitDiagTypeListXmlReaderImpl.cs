/*
 * Builds the view of a unit diagnostic type list. It selects the gsd:UnitDiagTypeItem and
 * gsd:ProfileUnitDiagTypeItem children and passes each group as a whole to its own list reader.
 * Each resulting array is stored under UnitDiagTypeItemList or ProfileUnitDiagTypeItemList, in
 * that order, and only when it is non-null and non-empty. With neither kind of child present the
 * method returns an empty object {}, never null. Other children of the list element are ignored.
 */
using System;
using System.Xml;

using NLog;

using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.XML.Impl
{
    /// <summary>
    /// GSD单元诊断类型列表XML读取器实现
    /// </summary>
    [AppService(Name = "GSDUnitDiagTypeListXmlReader", Type = typeof(IGSDUnitDiagTypeListXmlReader))]
    public class GSDUnitDiagTypeListXmlReaderImpl: IGSDUnitDiagTypeListXmlReader
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Reached only when at least one gsd:UnitDiagTypeItem child exists. The item reader
        /// implementation in this document returns null for input that yields no views, and the
        /// check below turns that into a missing key.
        /// </summary>
        [AppResource("GSDUnitDiagTypeItemXmlReader")]
        public IGSDUnitDiagTypeItemXmlReader UnitDiagTypeItemXmlReader;
        /// <summary>
        /// The profile variant follows the same rule: it is used only if a
        /// gsd:ProfileUnitDiagTypeItem child exists, and an empty or null result leaves its key
        /// out.
        /// </summary>
        [AppResource("GSDProfileUnitDiagTypeItemXmlReader")]
        public IGSDProfileUnitDiagTypeItemXmlReader ProfileUnitDiagTypeItemXmlReader;

        /// <summary>
        /// 将单元诊断类型列表节点转换为单元诊断类型列表视图
        /// </summary>
        /// <param name="listNode">单元诊断类型列表节点</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>单元诊断类型列表视图</returns>
        public JToken ToView(XmlNode listNode, XmlNamespaceManager namespaceManager)
        {
            //记录日志
            log.Debug("将单元诊断类型列表节点转化为单元诊断类型列表视图...");
            //实例化一个单元诊断类型列表视图
            JToken listView = new JObject();

            //读取单元诊断类型项节点列表
            XmlNodeList unitDiagTypeItemNodeList = listNode.SelectNodes("gsd:UnitDiagTypeItem", namespaceManager);
            //如果单元诊断类型项节点列表不为空且大于0
            if(unitDiagTypeItemNodeList != null && unitDiagTypeItemNodeList.Count > 0)
            {
                //将单元诊断类型项节点列表转化为单元诊断类型项视图列表
                JArray unitDiagTypeItemViewArray = this.UnitDiagTypeItemXmlReader.ToView(unitDiagTypeItemNodeList, namespaceManager);
                //如果单元诊断类型项视图列表不为空且大于0
                if(unitDiagTypeItemViewArray != null && unitDiagTypeItemViewArray.Count > 0)
                {
                    //写入单元诊断类型项视图列表
                    listView["UnitDiagTypeItemList"] = unitDiagTypeItemViewArray;
                }
            }

            //读取协议单元诊断类型项节点列表
            XmlNodeList profileUnitDiagTypeItemNodeList = listNode.SelectNodes("gsd:ProfileUnitDiagTypeItem", namespaceManager);
            //如果协议单元诊断类型项节点列表不为空且大于0
            if(profileUnitDiagTypeItemNodeList != null && profileUnitDiagTypeItemNodeList.Count > 0)
            {
                //将协议单元诊断类型项节点列表转化为协议单元诊断类型项视图列表
                JArray profileUnitDiagTypeItemViewArray = this.ProfileUnitDiagTypeItemXmlReader.ToView(profileUnitDiagTypeItemNodeList, namespaceManager);
                //如果协议单元诊断类型项视图列表不为空且大于0
                if(profileUnitDiagTypeItemViewArray != null && profileUnitDiagTypeItemViewArray.Count > 0)
                {
                    //写入协议单元诊断类型项视图列表
                    listView["ProfileUnitDiagTypeItemList"] = profileUnitDiagTypeItemViewArray;
                }
            }

            //记录日志
            log.Debug("转化完成");
            //返回单元诊断类型列表视图
            return listView;
        }
    }
}
