/*
 * Reads the attributes of one CRC element into a flat JSON object with the keys DefaultValue,
 * AllowedValues, Changeable and Visible. A fixed default fills in for each attribute that is
 * absent. The F parameter record data item reader in this document calls it through its
 * ParCRCXmlReader field for the gsd:F_Par_CRC child.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Xml;
using PelmeDor.Common.GSD.XML;

namespace PelmeDor.Common.GSD.XML.Impl
{
    [AppService(Name = "GSDFParCRCXmlReader", Type = typeof(IGSDFParCRCXmlReader))]
    public class GSDFParCRCXmlReaderImpl : IGSDFParCRCXmlReader
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        public JToken ToView(XmlNode crcNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将参数CRC校验节点转化为参数CRC校验视图...");
            JToken item = new JObject();

            // Both values stay strings exactly as written in the XML, so a range such as 0..65535
            // is passed on unparsed for the caller to interpret.
            String defaultValue = "53356";
            XmlAttribute defaultValueAtt = crcNode.Attributes["DefaultValue"];
            if (defaultValueAtt != null)
            {
                defaultValue = defaultValueAtt.Value;
            }
            item["DefaultValue"] = defaultValue;

            String allowedValues = "0..65535";
            XmlAttribute allowedValuesAtt = crcNode.Attributes["AllowedValues"];
            if (allowedValuesAtt != null)
            {
                allowedValues = allowedValuesAtt.Value;
            }
            item["AllowedValues"] = allowedValues;

            // Only the exact lowercase text true turns this on; True, 1 or any other value leaves
            // it false.
            bool changeable = false;
            XmlAttribute changeableAtt = crcNode.Attributes["Changeable"];
            if (changeableAtt != null)
            {
                String strChangeable = changeableAtt.Value;
                if (strChangeable == "true")
                {
                    changeable = true;
                }
            }
            item["Changeable"] = changeable;

            // Defaults to true when absent, but once the attribute exists anything other than
            // exact true, for example True, makes it false.
            bool visible = true;
            XmlAttribute visibleAtt = crcNode.Attributes["Visible"];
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
