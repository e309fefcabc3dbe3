/*
 * Converts profile unit diag type item XML elements into JSON objects. The API and
 * UserStructureIdentifier attributes are copied, and the TextId attributes of the first gsd:Name
 * and gsd:Help children become NameTextId and HelpTextId. All gsd:Ref children are passed as one
 * list to a separate reader. The list overload calls the single-node one per node and returns null
 * instead of an empty array.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Xml;
using PelmeDor.Common.GSD;
using PelmeDor.Common.GSD.XML;

namespace PelmeDor.Common.GSD.XML.Impl
{
    [AppService(Name = "GSDProfileUnitDiagTypeItemXmlReader", Type = typeof(IGSDProfileUnitDiagTypeItemXmlReader))]
    public class GSDProfileUnitDiagTypeItemXmlReaderImpl : IGSDProfileUnitDiagTypeItemXmlReader
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Never assigned in this class. It must be set before an item with any gsd:Ref child is
        /// converted, or ToView throws NullReferenceException.
        /// </summary>
        [AppResource("GSDDiagReferenceXmlReader")]
        public IGSDDiagReferenceXmlReader ReferenceXmlReader;

        /// <summary>
        /// Gives null rather than an empty JArray when the input is null or empty or no views
        /// result. Example: two item nodes yield a two-element array in document order.
        /// </summary>
        public JArray ToView(XmlNodeList itemNodeList, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将简要单元诊断类型项节点列表转化为简要单元诊断类型项视图列表...");

            JArray itemViewList = null;

            if (itemNodeList != null && itemNodeList.Count > 0)
            {
                itemViewList = new JArray();
                foreach (XmlNode itemNode in itemNodeList)
                {
                    JToken itemView = ToView(itemNode, namespaceManager);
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

            return null;
        }

        /// <summary>
        /// Always returns a new JObject. The four text keys are always written, null when missing,
        /// while ReferenceList appears only for a non-empty result.
        /// </summary>
        public JToken ToView(XmlNode itemNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将单元诊断类型项节点转化为单元诊断类型项视图...");

            JToken itemView = new JObject();

            string? apiValue = null;
            XmlAttribute? apiAttribute = itemNode.Attributes["API"];
            if (apiAttribute != null)
            {
                apiValue = apiAttribute.Value;
            }
            itemView["API"] = apiValue;

            string? userStructureIdentifierValue = null;
            XmlAttribute? userStructureIdentifierAttribute = itemNode.Attributes["UserStructureIdentifier"];
            if (userStructureIdentifierAttribute != null)
            {
                userStructureIdentifierValue = userStructureIdentifierAttribute.Value;
            }
            itemView["UserStructureIdentifier"] = userStructureIdentifierValue;

            string? nameTextIdValue = null;
            // A Name child without a TextId attribute is treated like a missing Name, so the key
            // holds null.
            XmlNode? nameNode = itemNode.SelectSingleNode("gsd:Name", namespaceManager);
            if (nameNode != null)
            {
                XmlAttribute? nameTextIdAttribute = nameNode.Attributes["TextId"];
                if (nameTextIdAttribute != null)
                {
                    nameTextIdValue = nameTextIdAttribute.Value;
                }
            }
            itemView["NameTextId"] = nameTextIdValue;

            string? helpTextIdValue = null;
            XmlNode? helpNode = itemNode.SelectSingleNode("gsd:Help", namespaceManager);
            if (helpNode != null)
            {
                XmlAttribute? helpTextIdAttribute = helpNode.Attributes["TextId"];
                if (helpTextIdAttribute != null)
                {
                    helpTextIdValue = helpTextIdAttribute.Value;
                }
            }
            itemView["HelpTextId"] = helpTextIdValue;

            // SelectNodes gathers every gsd:Ref child in document order, unlike the single-child
            // lookups above.
            XmlNodeList refNodeList = itemNode.SelectNodes("gsd:Ref", namespaceManager);
            if (refNodeList != null && refNodeList.Count > 0)
            {
                // The result is kept only when non-null and non-empty, so ReferenceList never
                // appears as an empty array.
                JArray? referenceList = ReferenceXmlReader.ToView(refNodeList, namespaceManager);
                if (referenceList != null && referenceList.Count > 0)
                {
                    itemView["ReferenceList"] = referenceList;
                }
            }

            log.Debug("转化完成");

            return itemView;
        }
    }
}
