/*
 * Converts GSD ModuleItem elements into JSON objects. Each object combines the item's own
 * attributes with views built by six injected readers for its module info, subslots, usable
 * submodules, virtual submodules, system defined submodule list and graphics. The list overload
 * applies the single-node overload to every node and returns null rather than an empty array.
 * Attribute keys are always written, some of them renamed, while each nested section appears only
 * when its XML element exists and yields a result. All XPath queries use the gsd prefix from the
 * caller's namespace manager and look only at direct children.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Xml;

namespace PelmeDor.Common.GSD.XML.Impl {
    /// <summary>
    /// GSD模块项XML文件读取器实现
    /// </summary>
    [AppService(Name = "GSDModuleItemXmlReader", Type = typeof(IGSDModuleItemXmlReader))]
    public class GSDModuleItemXmlReaderImpl : IGSDModuleItemXmlReader {
        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The six reader fields are dereferenced without null checks, so each must be set before
        /// ToView meets the matching child element; a module item that lacks that element never
        /// touches the field.
        /// </summary>
        [AppResource("GSDModuleInfoXmlReader")]
        public IGSDModuleInfoXmlReader ModuleInfoXmlReader;

        /// <summary>
        /// Its AppResource name is GSDSubslotItemXmlReader; it receives the gsd:SubslotItem nodes.
        /// </summary>
        [AppResource("GSDSubslotItemXmlReader")]
        public IGSDSubslotItemXmlReader SubslotXmlReader;

        [AppResource("GSDSubmoduleItemReferenceXmlReader")]
        public IGSDSubmoduleItemReferenceXmlReader SubmoduleItemReferenceXmlReader;

        [AppResource("GSDVirtualSubmoduleItemXmlReader")]
        public IGSDVirtualSubmoduleItemXmlReader VirtualSubmoduleItemXmlReader;

        [AppResource("GSDSystemDefinedSubmoduleListXmlReader")]
        public IGSDSystemDefinedSubmoduleListXmlReader SystemDefinedSubmoduleListXmlReader;

        [AppResource("GSDGraphicItemReferenceXmlReader")]
        public IGSDGraphicItemReferenceXmlReader GraphicItemReferenceXmlReader;
        

        /// <summary>
        /// 将模块项节点列表转化为模块项视图列表
        /// </summary>
        /// <param name="itemNodeList">模块项节点列表</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>模块项视图列表</returns>
        public JArray ToView(XmlNodeList itemNodeList, XmlNamespaceManager namespaceManager) {
            log.Debug("将模块项节点列表转化为模块项视图列表...");
            JArray itemList = null;
            // Null or empty input returns null; otherwise there is one entry per node, since the
            // single-node overload never returns null.
            if(itemNodeList != null && itemNodeList.Count > 0) {
                itemList = new JArray();
                foreach (XmlNode itemNode in itemNodeList) {
                    JToken item = this.ToView(itemNode, namespaceManager);
                    if (item != null) {
                        itemList.Add(item);
                    }
                }
            }
            log.Debug("转化完成");
            if(itemList != null && itemList.Count > 0) {
                return itemList;
            }
            return null;
        }

        /// <summary>
        /// 将模块项节点转化为模块项视图
        /// </summary>
        /// <param name="itemNode">模块项节点</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>模块项视图</returns>
        public JToken ToView(XmlNode itemNode, XmlNamespaceManager namespaceManager) {
            log.Debug("将模块项节点转化为模块项视图...");
            JToken itemView = new JObject();
            //ID属性
            string id = null;
            // The ID attribute is stored under GSDId, not ID, so consumers must use that key.
            XmlAttribute idAttr = itemNode.Attributes["ID"];
            if (idAttr != null) {
                id = idAttr.Value;
            }
            itemView["GSDId"] = id;
            //模块标识编号属性
            string moduleIdentNumber = null;
            XmlAttribute moduleIdentNumberAttr = itemNode.Attributes["ModuleIdentNumber"];
            if (moduleIdentNumberAttr != null) {
                moduleIdentNumber = moduleIdentNumberAttr.Value;
            }
            itemView["ModuleIdentNumber"] = moduleIdentNumber;
            //必需的类库GSD修订编号属性
            string requiredSchemaVersion = "V1.0";
            XmlAttribute requiredSchemaVersionAttr = itemNode.Attributes["RequiredSchemaVersion"];
            if (requiredSchemaVersionAttr != null) {
                requiredSchemaVersion = requiredSchemaVersionAttr.Value;
            }
            itemView["RequiredSchemaVersion"] = requiredSchemaVersion;
            //物理子槽属性
            string physicalSubslots = null;
            XmlAttribute physicalSubslotsAttr = itemNode.Attributes["PhysicalSubslots"];
            if (physicalSubslotsAttr != null) {
                physicalSubslots = physicalSubslotsAttr.Value;
            }
            // The key is spelled PhysicalSubSlots with a capital S, unlike the XML attribute
            // PhysicalSubslots; the value stays an unparsed string.
            itemView["PhysicalSubSlots"] = physicalSubslots;
            //现场总线类型属性
            string fieldbusType = null;
            XmlAttribute fieldbusTypeAttr = itemNode.Attributes["FieldbusType"];
            if (fieldbusTypeAttr != null) {
                fieldbusType = fieldbusTypeAttr.Value;
            }
            itemView["FieldbusType"] = fieldbusType;
            //模块信息节点
            XmlNode infoNode = itemNode.SelectSingleNode("gsd:ModuleInfo", namespaceManager);
            if (infoNode != null) {
                JToken info = this.ModuleInfoXmlReader.ToView(infoNode, namespaceManager);
                if (info != null) {
                    itemView["ModuleInfo"] = info;
                }
            }
            //子槽节点列表节点
            XmlNode subslotListNode = itemNode.SelectSingleNode("gsd:SubslotList", namespaceManager);
            if(subslotListNode != null) {
                XmlNodeList subslotNodeList = subslotListNode.SelectNodes("gsd:SubslotItem", namespaceManager);
                if(subslotNodeList != null && subslotNodeList.Count > 0) {
                    JArray subslotItemList = this.SubslotXmlReader.ToView(subslotNodeList, namespaceManager);
                    if(subslotItemList != null && subslotItemList.Count > 0) {
                        itemView["SubslotList"] = subslotItemList;
                    }
                }
            }
            //可用子模块节点
            XmlNode useableSubmodulesNode = itemNode.SelectSingleNode("gsd:UseableSubmodules", namespaceManager);
            if(useableSubmodulesNode != null) {
                // The gsd:SubmoduleItemRef nodes go straight to the reference reader, so
                // UseableSubmodules holds the array itself, not the wrapping object that
                // GSDUseableSubmodulesXmlReaderImpl produces.
                XmlNodeList submoduleItemReferenceNodeList = useableSubmodulesNode.SelectNodes("gsd:SubmoduleItemRef", namespaceManager);
                if(submoduleItemReferenceNodeList != null && submoduleItemReferenceNodeList.Count > 0) {
                    JArray submoduleItemReferenceList = this.SubmoduleItemReferenceXmlReader.ToView(submoduleItemReferenceNodeList, namespaceManager);
                    if(submoduleItemReferenceList != null && submoduleItemReferenceList.Count > 0) {
                        itemView["UseableSubmodules"] = submoduleItemReferenceList;
                    }
                }
            }
            //虚拟子模块节点列表节点
            XmlNode virtualSubmoduleListNode = itemNode.SelectSingleNode("gsd:VirtualSubmoduleList", namespaceManager);
            if(virtualSubmoduleListNode != null) {
                XmlNodeList virtualSubmoduleNodeList = virtualSubmoduleListNode.SelectNodes("gsd:VirtualSubmoduleItem", namespaceManager);
                if(virtualSubmoduleNodeList != null && virtualSubmoduleNodeList.Count > 0) {
                    // The list overload is reached through IGSDSubmoduleItemXmlReader; if the
                    // object in VirtualSubmoduleItemXmlReader does not implement that interface,
                    // the cast throws InvalidCastException.
                    JArray virtualSubmoduleItemList = ((IGSDSubmoduleItemXmlReader)this.VirtualSubmoduleItemXmlReader).ToView(virtualSubmoduleNodeList, namespaceManager);
                    if(virtualSubmoduleItemList != null && virtualSubmoduleItemList.Count > 0) {
                        itemView["VirtualSubmoduleList"] = virtualSubmoduleItemList;
                    }
                }
            }
            //系统定义子模块列表节点
            XmlNode systemDefinedSubmoduleListNode = itemNode.SelectSingleNode("gsd:SystemDefinedSubmoduleList", namespaceManager);
            if(systemDefinedSubmoduleListNode != null) {
                // Unlike the other sections, the whole gsd:SystemDefinedSubmoduleList element is
                // handed over, and the result may be any JToken, stored whenever it is not null.
                JToken systemDefinedSubmoduleList = this.SystemDefinedSubmoduleListXmlReader.ToView(systemDefinedSubmoduleListNode, namespaceManager);
                if(systemDefinedSubmoduleList != null) {
                    itemView["SystemDefinedSubmoduleList"] = systemDefinedSubmoduleList;
                }
            }
            //图形节点
            XmlNode graphicsNode = itemNode.SelectSingleNode("gsd:Graphics", namespaceManager);
            if(graphicsNode != null) {
                // Graphic references are selected inside gsd:Graphics and stored as an array under
                // the Graphics key.
                XmlNodeList graphicItemRefList = graphicsNode.SelectNodes("gsd:GraphicItemRef", namespaceManager);
                if(graphicItemRefList != null && graphicItemRefList.Count > 0) {
                    JArray graphicItemReferenceList = this.GraphicItemReferenceXmlReader.ToView(graphicItemRefList, namespaceManager);
                    if(graphicItemReferenceList != null && graphicItemReferenceList.Count > 0) {
                        itemView["Graphics"] = graphicItemReferenceList;
                    }
                }
            }
            log.Debug("转化完成");
            // JObject keeps insertion order, so attribute keys come first, followed by ModuleInfo,
            // SubslotList, UseableSubmodules, VirtualSubmoduleList, SystemDefinedSubmoduleList and
            // Graphics in that order.
            return itemView;
        }
    }
}
