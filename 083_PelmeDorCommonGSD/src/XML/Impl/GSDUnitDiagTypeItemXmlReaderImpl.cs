/*
 * Maps gsd:UnitDiagTypeItem elements to JSON, one at a time or as a whole list. The overload is
 * picked by static type: an XmlNodeList reaches the list form and an XmlNode the item form. The
 * list form calls the item form for each element and collects the results. It returns null instead
 * of an empty array when the list is null or empty, or when every element yielded null. The item
 * form always writes UserStructureIdentifier, NameTextId and HelpTextId, null when missing. It
 * hands the gsd:Ref children to ReferenceXmlReader and adds ReferenceList only when that reader
 * returns a non-empty array. For example, an item with two Ref children and no Help gets
 * HelpTextId null, plus a two-entry ReferenceList if the reader keeps both.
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
    /// GSD单元诊断类型项XML读取器实现
    /// </summary>
    [AppService(Name = "GSDUnitDiagTypeItemXmlReader", Type = typeof(IGSDUnitDiagTypeItemXmlReader))]
    public class GSDUnitDiagTypeItemXmlReaderImpl: IGSDUnitDiagTypeItemXmlReader
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Used only when the item has at least one gsd:Ref child, so items without references
        /// convert even if this field is unset.
        /// </summary>
        [AppResource("GSDDiagReferenceXmlReader")]
        public IGSDDiagReferenceXmlReader ReferenceXmlReader;

        /// <summary>
        /// 将单元诊断类型项节点列表转换为单元诊断类型项视图列表
        /// </summary>
        /// <param name="itemNodeList">单元诊断类型项节点列表</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>单元诊断类型项视图列表</returns>
        public JArray ToView(XmlNodeList itemNodeList, XmlNamespaceManager namespaceManager)
        {
            //记录日志
            log.Debug("将单元诊断类型项节点列表转化为单元诊断类型项视图列表...");
            //定义一个单元诊断类型项视图数组
            JArray itemViewArray = null;
            //如果单元诊断类型项节点列表不为空且大于0
            if(itemNodeList != null && itemNodeList.Count > 0)
            {
                //实例化一个单元诊断类型项视图数组
                itemViewArray = new JArray();
                //遍历单元诊断类型项节点
                foreach(XmlNode itemNode in itemNodeList)
                {
                    //将单元诊断类型项转化为单元诊断类型项视图
                    JToken view = this.ToView(itemNode, namespaceManager);
                    //如果单元诊断类型项视图不为空
                    if(view != null)
                    {
                        //将单元诊断类型项视图加到单元诊断类型视图数组
                        itemViewArray.Add(view);
                    }
                }
            }
            //记录日志
            log.Debug("转化完成");
            //如果单元诊断类型项视图数组不为空且大于0
            if(itemViewArray != null && itemViewArray.Count > 0)
            {
                //则返回单元诊断类型项视图数组
                return itemViewArray;
            }
            //否则
            else
            {
                //返回空
                return null;
            }
        }

        /// <summary>
        /// 将单元诊断类型项节点转换为单元诊断类型项视图
        /// </summary>
        /// <param name="itemNode">单元诊断类型项节点</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>单元诊断类型项视图</returns>
        public JToken ToView(XmlNode itemNode, XmlNamespaceManager namespaceManager)
        {
            //记录日志
            log.Debug("将单元诊断类型项节点转化为单元诊断类型项视图...");
            //实例化一个单元诊断类型项视图
            JToken itemView = new JObject();
            //声明一个用户结构标识符
            String userStructIdent = null;
            //读取用户结构标识符特性
            XmlAttribute userSIAttr = itemNode.Attributes["UserStructureIdentifier"];
            //如果用户结构标识符特性不为空
            if(userSIAttr != null)
            {
                //则读取用户结构标识符
                userStructIdent = userSIAttr.Value;
            }
            //写入用户结构标识符
            itemView["UserStructureIdentifier"] = userStructIdent;

            //声明一个名称文本标识符
            String nameTextId = null;
            //读取名称节点
            XmlNode nameNode = itemNode.SelectSingleNode("gsd:Name", namespaceManager);
            //如果名称节点不为空
            if(nameNode != null)
            {
                //读取文本标识符
                XmlAttribute nameTextIdAttr = nameNode.Attributes["TextId"];
                //如果文本标识符不为空
                if(nameTextIdAttr != null)
                {
                    // A Name element with no TextId attribute leaves nameTextId null, the same as
                    // having no Name element at all, so the view cannot tell these two cases
                    // apart. The Help element below is read the same way.
                    nameTextId = nameTextIdAttr.Value;
                }
            }
            //写入名称文本标识符
            itemView["NameTextId"] = nameTextId;

            //声明一个帮助文本标识符
            String helpTextId = null;
            //读取帮助节点
            XmlNode helpNode = itemNode.SelectSingleNode("gsd:Help", namespaceManager);
            //如果帮助节点不为空
            if(helpNode != null)
            {
                //读取文本标识符特性
                XmlAttribute helpTextIdAttr = helpNode.Attributes["TextId"];
                //如果文本标识符特性不为空
                if(helpTextIdAttr != null)
                {
                    //读取文本标识符
                    helpTextId = helpTextIdAttr.Value;
                }
            }
            //写入帮助文本标识符
            itemView["HelpTextId"] = helpTextId;

            //读取引用节点列表
            XmlNodeList referenceNodeList = itemNode.SelectNodes("gsd:Ref", namespaceManager);
            //如果引用节点列表不为空且大于0
            if(referenceNodeList != null && referenceNodeList.Count > 0)
            {
                //将引用节点转化为引用视图列表
                JArray referenceList = this.ReferenceXmlReader.ToView(referenceNodeList, namespaceManager);
                //如果引用视图列表不为空且大于0
                if(referenceList != null && referenceList.Count > 0)
                {
                    //写入引用视图列表
                    itemView["ReferenceList"] = referenceList;
                }
            }

            //记录日志
            log.Debug("转化完成");
            //返回单元诊断类型项视图
            return itemView;
        }
    }
}
