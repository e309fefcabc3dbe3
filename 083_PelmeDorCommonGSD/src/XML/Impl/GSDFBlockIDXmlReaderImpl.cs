/*
 * Turns one FBlockID node of a GSD file into a JSON object with four keys. DefaultValue and
 * AllowedValues are kept as text, and Changeable and Visible become booleans. Each key is read
 * from the XML attribute of the same name, and a fixed fallback is used when that attribute is
 * absent.
 */
using System;
using System.Xml;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;

using Newtonsoft.Json.Linq;

using NLog;

namespace PelmeDor.Common.GSD.XML.Impl
{
    [AppService(Name = "GSDFBlockIDXmlReader", Type = typeof(IGSDFBlockIDXmlReader))]
    public class GSDFBlockIDXmlReaderImpl : IGSDFBlockIDXmlReader
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        public JToken ToView(XmlNode blockNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将参数块ID节点转化为参数块ID视图...");
            JToken view = new JObject();

            //DefaultValue
            String defaultValue = "0";//缺省值
            // The node must be an element, because for other node kinds Attributes is null and
            // this indexer throws. A missing DefaultValue attribute leaves the fallback "0".
            XmlAttribute dataTypeAttribute = blockNode.Attributes["DefaultValue"];
            if (dataTypeAttribute != null)
            {
                defaultValue = dataTypeAttribute.Value;
            }
            view["DefaultValue"] = defaultValue;

            //AllowedValues
            String allowedValues = "0..7";
            // AllowedValues is copied as raw text, so the fallback range "0..7" is neither parsed
            // nor checked against DefaultValue.
            XmlAttribute compatibilityAttribute = blockNode.Attributes["AllowedValues"];
            if (compatibilityAttribute != null)
            {
                allowedValues = compatibilityAttribute.Value;
            }
            view["AllowedValues"] = allowedValues;

            //Changeable  
            bool changeable = false;
            XmlAttribute changeableAttribute = blockNode.Attributes["Changeable"];
            if (changeableAttribute != null)
            {
                string changeableText = changeableAttribute.Value;
                // Only the exact lowercase text "true" gives true; "True", "1" or an empty value
                // all give false.
                changeable = changeableText.Equals("true");
            }
            view["Changeable"] = changeable;

            //visible
            bool visible = true;
            XmlAttribute visibleAttribute = blockNode.Attributes["Visible"];
            if (visibleAttribute != null)
            {
                string visibleText = visibleAttribute.Value;
                visible = visibleText.Equals("true");
            }
            view["Visible"] = visible;

            log.Debug("转化完成");
            return view;
        }
    }
}
