/*
 * Reads a safety level element into a JSON object with DefaultValue, AllowedValues, Changeable and
 * Visible, using SIL3 and a space-separated level list as fallbacks. The F parameter record data
 * item reader calls it for gsd:F_SIL.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Xml;

namespace PelmeDor.Common.GSD.XML.Impl
{
    [AppService(Name = "GSDFSILXmlReader", Type = typeof(IGSDFSILXmlReader))]
    public class GSDFSILXmlReaderImpl : IGSDFSILXmlReader
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        public JToken ToView(XmlNode silNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将参数安全等级节点转化为参数安全等级视图...");
            JToken item = new JObject();

            String defaultValue = "SIL3";
            XmlAttribute defaultValueAtt = silNode.Attributes["DefaultValue"];
            if (defaultValueAtt != null)
            {
                defaultValue = defaultValueAtt.Value;
            }
            item["DefaultValue"] = defaultValue;

            // The allowed levels stay one space-separated string; splitting them into separate
            // choices is left to the consumer of the view.
            String allowedValues = "SIL1 SIL2 SIL3 NoSIL";
            XmlAttribute allowedValuesAtt = silNode.Attributes["AllowedValues"];
            if (allowedValuesAtt != null)
            {
                allowedValues = allowedValuesAtt.Value;
            }
            item["AllowedValues"] = allowedValues;

            // Starts true, so an absent attribute allows changes; once present, only exact true
            // keeps it, and True or 1 turn it off.
            bool changeable = true;
            XmlAttribute changeableAtt = silNode.Attributes["Changeable"];
            if (changeableAtt != null)
            {
                String strChangeable = changeableAtt.Value;
                changeable = strChangeable == "true";
            }
            item["Changeable"] = changeable;

            // Same rule as Changeable: absent means true, and any present value other than exact
            // true means false.
            bool visible = true;
            XmlAttribute visibleAtt = silNode.Attributes["Visible"];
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
