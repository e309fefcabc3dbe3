/*
 * Turns one parameter version element into a JSON object holding DefaultValue, AllowedValues,
 * Changeable and Visible, with a built-in default for each missing attribute. The F parameter
 * record data item reader uses it, through ParVersionXmlReader, for the gsd:F_ParVersion child.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Xml;
using PelmeDor.Common.GSD.XML;

namespace PelmeDor.Common.GSD.XML.Impl
{
    [AppService(Name = "GSDFParVersionXmlReader", Type = typeof(IGSDFParVersionXmlReader))]
    public class GSDFParVersionXmlReaderImpl : IGSDFParVersionXmlReader
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        public JToken ToView(XmlNode versionNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将参数检查版本节点转化为参数检查版本视图...");
            JToken item = new JObject();

            // Both defaults are the text 1 and are stored as strings. An AllowedValues attribute
            // is copied verbatim, so a list or range in it is not checked or expanded here.
            String defaultValue = "1";
            XmlAttribute defaultValueAtt = versionNode.Attributes["DefaultValue"];
            if (defaultValueAtt != null)
            {
                defaultValue = defaultValueAtt.Value;
            }
            item["DefaultValue"] = defaultValue;

            String allowedValues = "1";
            XmlAttribute allowedValuesAtt = versionNode.Attributes["AllowedValues"];
            if (allowedValuesAtt != null)
            {
                allowedValues = allowedValuesAtt.Value;
            }
            item["AllowedValues"] = allowedValues;

            // Stays false unless the attribute reads exactly true; case matters, so True is
            // treated as false.
            bool changeable = false;
            XmlAttribute changeableAtt = versionNode.Attributes["Changeable"];
            if (changeableAtt != null)
            {
                String strChangeable = changeableAtt.Value;
                if (strChangeable == "true")
                {
                    changeable = true;
                }
            }
            item["Changeable"] = changeable;

            // Missing attribute means visible, but a present attribute with any value other than
            // exact true hides it.
            bool visible = true;
            XmlAttribute visibleAtt = versionNode.Attributes["Visible"];
            if (visibleAtt != null)
            {
                String strVisible = visibleAtt.Value;
                visible = strVisible == "true";
            }
            item["Visible"] = visible;

            log.Debug("转化完成");
            return item;
        }
    }
}
