/*
 * Turns gsd:MenuRef nodes into JSON objects with a single key, MenuTarget, copied from the
 * attribute of that name. The list overload runs the single-node overload over each node. The
 * menu-item reader then nests the resulting array in its own view.
 */
using System;
using System.Xml;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;

using Newtonsoft.Json.Linq;

using NLog;

namespace PelmeDor.Common.GSD.XML.Impl
{
    [AppService(Name = "GSDMenuReferenceXmlReader", Type = typeof(IGSDMenuReferenceXmlReader))]
    public class GSDMenuReferenceXmlReaderImpl : IGSDMenuReferenceXmlReader
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        public JArray ToView(XmlNodeList referenceNodeList, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将菜单参考节点列表转化为菜单参考视图列表...");
            // A null or empty list, or one that yields no views, returns null instead of an empty
            // JArray. The menu-item reader relies on that null to leave out its MenuReferenceList
            // key.
            JArray referenceViewList = null;
            if (referenceNodeList != null && referenceNodeList.Count > 0)
            {
                referenceViewList = new JArray();
                foreach (XmlNode referenceNode in referenceNodeList)
                {
                    JToken referenceView = this.ToView(referenceNode, namespaceManager);
                    if (referenceView != null)
                    {
                        referenceViewList.Add(referenceView);
                    }
                }
            }
            log.Debug("转化完成");
            if (referenceViewList != null && referenceViewList.Count > 0)
            {
                return referenceViewList;
            }
            else
            {
                return null;
            }
        }

        public JToken ToView(XmlNode referenceNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将菜单参考节点转化为菜单参考视图...");
            JToken view = new JObject();

            //MenuTarget   允许修改
            String menuTarget = null;
            // A node without a MenuTarget attribute still produces an object, with MenuTarget set
            // to JSON null, so each input node gives one array element.
            XmlAttribute menuTargetAttribute = referenceNode.Attributes["MenuTarget"];
            if (menuTargetAttribute != null)
            {
                menuTarget = menuTargetAttribute.Value;
            }
            view["MenuTarget"] = menuTarget;

            log.Debug("转化完成");
            return view;
        }
    }
}
