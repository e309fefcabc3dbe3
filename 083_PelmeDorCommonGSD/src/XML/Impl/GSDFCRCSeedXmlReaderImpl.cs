/*
 * Maps a CRCSeed node to a JSON object with DefaultValue, AllowedValues, Changeable and Visible,
 * each taken from the attribute of that name. The text keys are copied verbatim. The two flags are
 * true only when the attribute text is exactly "true".
 */
using System;
using System.Xml;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;

using Newtonsoft.Json.Linq;

using NLog;

namespace PelmeDor.Common.GSD.XML.Impl
{
    [AppService(Name = "GSDFCRCSeedXmlReader", Type = typeof(IGSDFCRCSeedXmlReader))]
    public class GSDFCRCSeedXmlReaderImpl : IGSDFCRCSeedXmlReader
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        public JToken ToView(XmlNode seedNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将参数CRC种子节点转化为参数CRC种子视图...");
            JToken view = new JObject();

            //DefaultValue
            String defaultValue = "CRC-Seed24/32";//缺省值
            // With no attributes at all, the view has DefaultValue and AllowedValues
            // "CRC-Seed24/32", Changeable false and Visible true.
            XmlAttribute defaultAttribute = seedNode.Attributes["DefaultValue"];
            if (defaultAttribute != null)
            {
                defaultValue = defaultAttribute.Value;
            }
            view["DefaultValue"] = defaultValue;

            //AllowedValues
            String allowedValues = "CRC-Seed24/32";
            XmlAttribute allowedValuesAttribute = seedNode.Attributes["AllowedValues"];
            if (allowedValuesAttribute != null)
            {
                allowedValues = allowedValuesAttribute.Value;
            }
            view["AllowedValues"] = allowedValues;

            //Changeable  
            bool changeable = false;
            XmlAttribute changeableAttribute = seedNode.Attributes["Changeable"];
            if (changeableAttribute != null)
            {
                string changeableText = changeableAttribute.Value;
                // A present but empty Changeable attribute is not skipped: "".Equals("true") is
                // false, which is the same result as the missing-attribute fallback.
                changeable = changeableText.Equals("true");
            }
            view["Changeable"] = changeable;

            //visible
            bool visible = true;
            // Visible defaults to true here, so only an explicit value other than "true" hides the
            // node; both Visible="false" and Visible="False" do so.
            XmlAttribute visibleAttribute = seedNode.Attributes["Visible"];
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
