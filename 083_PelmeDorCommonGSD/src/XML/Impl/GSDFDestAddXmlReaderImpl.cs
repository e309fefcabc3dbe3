/*
 * Converts a DestAdd node into a JSON object with DefaultValue and AllowedValues as strings and
 * Changeable and Visible as booleans. Each value comes from the attribute of the same name, or
 * from a fixed fallback when that attribute is missing.
 */
using System;
using System.Xml;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;

using Newtonsoft.Json.Linq;

using NLog;

namespace PelmeDor.Common.GSD.XML.Impl
{
    [AppService(Name = "GSDFDestAddXmlReader", Type = typeof(IGSDFDestAddXmlReader))]
    public class GSDFDestAddXmlReaderImpl : IGSDFDestAddXmlReader
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        public JToken ToView(XmlNode destNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将参数目标添加节点转化为参数目标添加视图...");
            JToken view = new JObject();

            //DefaultValue
            String defaultValue = "1";//缺省值
            // Without attributes, the view holds DefaultValue "1" and AllowedValues "1..65534".
            // Neither value is parsed, so a default outside that range passes through unchanged.
            XmlAttribute defaultAttribute = destNode.Attributes["DefaultValue"];
            if (defaultAttribute != null)
            {
                defaultValue = defaultAttribute.Value;
            }
            view["DefaultValue"] = defaultValue;

            //AllowedValues
            String allowedValues = "1..65534";
            XmlAttribute allowedValuesAttribute = destNode.Attributes["AllowedValues"];
            if (allowedValuesAttribute != null)
            {
                allowedValues = allowedValuesAttribute.Value;
            }
            view["AllowedValues"] = allowedValues;

            //Changeable  
            bool changeable = true;
            // Among the F readers in this document, only this one starts Changeable as true, so
            // the value is editable unless the attribute says otherwise. Changeable="false", or
            // any text other than the exact "true", makes it fixed.
            XmlAttribute changeableAttribute = destNode.Attributes["Changeable"];
            if (changeableAttribute != null)
            {
                string changeableText = changeableAttribute.Value;
                changeable = changeableText.Equals("true");
            }
            view["Changeable"] = changeable;

            //visible
            bool visible = true;
            XmlAttribute visibleAttribute = destNode.Attributes["Visible"];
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
