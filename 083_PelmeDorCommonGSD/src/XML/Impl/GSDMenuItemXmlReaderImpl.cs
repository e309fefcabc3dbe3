/*
 * Converts GSD menu items into JSON views. The list overload calls the single-node overload for
 * each node and collects the results. The single-node overload reads the ID attribute and the
 * TextId of a child gsd:Name element. It then passes the gsd:MenuRef and gsd:ParameterRef children
 * to the two injected reference readers and nests the arrays they return. The gsd prefix must be
 * registered in the namespace manager that the caller passes in.
 */
using System;
using System.Xml;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;

using Newtonsoft.Json.Linq;

using NLog;

namespace PelmeDor.Common.GSD.XML.Impl
{
    [AppService(Name = "GSDMenuItemXmlReader", Type = typeof(IGSDMenuItemXmlReader))]
    public class GSDMenuItemXmlReaderImpl : IGSDMenuItemXmlReader
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// This reader is used only when an item has gsd:MenuRef children. It is called without a
        /// null check, so it must be set before such an item is converted.
        /// </summary>
        [AppResource("GSDMenuReferenceXmlReader")]
        public IGSDMenuReferenceXmlReader MenuReferenceXmlReader;

        [AppResource("GSDParameterReferenceXmlReader")]
        public IGSDParameterReferenceXmlReader ParameterReferenceXmlReader;

        /// <summary>
        /// Returns null rather than an empty array when the list is null, is empty, or yields no
        /// views, so callers test for null, not Count.
        /// </summary>
        public JArray ToView(XmlNodeList itemNodeList, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将菜单项节点列表转化为菜单项视图列表...");
            JArray itemViewList = null;
            if (itemNodeList != null && itemNodeList.Count > 0)
            {
                itemViewList = new JArray();
                foreach (XmlNode itemNode in itemNodeList)
                {
                    JToken itemView = this.ToView(itemNode, namespaceManager);
                    if (itemView != null)
                    {
                        itemViewList.Add(itemView);
                    }
                }
            }
            log.Debug("转化完成");
            if (itemViewList != null && itemViewList.Count > 0)
            {
                return itemViewList;
            }
            else
            {
                return null;
            }
        }

        public JToken ToView(XmlNode itemNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将菜单项节点转化为菜单项视图...");
            JToken view = new JObject();

            //ID
            String id = null;
            // A missing ID attribute stores JSON null under GSDId.
            XmlAttribute idAttribute = itemNode.Attributes["ID"];
            if (idAttribute != null)
            {
                id = idAttribute.Value;
            }
            view["GSDId"] = id;

            //Name/TextId
            String nameTextId = null;
            // Only the first gsd:Name child is read. If there is no such child, or it has no
            // TextId, NameTextId is null.
            XmlNode nameNode = itemNode.SelectSingleNode("gsd:Name", namespaceManager);
            if (nameNode != null)
            {
                XmlAttribute nameTextAttribute = nameNode.Attributes["TextId"];
                if (nameTextAttribute != null)
                {
                    nameTextId = nameTextAttribute.Value;
                }
            }
            view["NameTextId"] = nameTextId;

            //菜单的参考
            XmlNodeList menuReferenceList = itemNode.SelectNodes("gsd:MenuRef", namespaceManager);
            if (menuReferenceList != null && menuReferenceList.Count > 0)
            {
                // The reference reader returns null when it has nothing to return, so
                // MenuReferenceList is added only when there are actual references. An item
                // without menu references has no such key at all, rather than an empty array.
                JArray menuReferenceViewList = this.MenuReferenceXmlReader.ToView(menuReferenceList, namespaceManager);
                if (menuReferenceViewList != null && menuReferenceList.Count > 0)
                {
                    view["MenuReferenceList"] = menuReferenceViewList;
                }
            }

            //参数的参考
            XmlNodeList paramterReferenceList = itemNode.SelectNodes("gsd:ParameterRef", namespaceManager);
            if (paramterReferenceList != null && paramterReferenceList.Count > 0)
            {
                // ParameterReferenceList follows the same rule: the key is absent when no
                // gsd:ParameterRef child produces a view.
                JArray parameterReferenceViewList = this.ParameterReferenceXmlReader.ToView(paramterReferenceList, namespaceManager);
                if (parameterReferenceViewList != null && parameterReferenceViewList.Count > 0)
                {
                    view["ParameterReferenceList"] = parameterReferenceViewList;
                }
            }

            log.Debug("转化完成");
            return view;
        }
    }
}
