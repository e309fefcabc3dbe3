/*
 * Maps one source address element to a JSON object with DefaultValue, AllowedValues, Changeable
 * and Visible, falling back to 1 and the range 1..65534 when attributes are missing. The F
 * parameter record data item reader uses it for gsd:F_Source_Add.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Xml;

namespace PelmeDor.Common.GSD.XML.Impl
{
    [AppService(Name = "GSDFSourceAddXmlReader", Type = typeof(IGSDFSourceAddXmlReader))]
    public class GSDFSourceAddXmlReaderImpl : IGSDFSourceAddXmlReader
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        public JToken ToView(XmlNode sourceNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将参数源添加节点转化为参数源添加视图...");
            JToken item = new JObject();

            String defaultValue = "1";
            XmlAttribute defaultValueAtt = sourceNode.Attributes["DefaultValue"];
            if (defaultValueAtt != null)
            {
                defaultValue = defaultValueAtt.Value;
            }
            item["DefaultValue"] = defaultValue;

            // The range text is stored as written and is not parsed, so a DefaultValue outside it
            // is not rejected here.
            String allowedValues = "1..65534";
            XmlAttribute allowedValuesAtt = sourceNode.Attributes["AllowedValues"];
            if (allowedValuesAtt != null)
            {
                allowedValues = allowedValuesAtt.Value;
            }
            item["AllowedValues"] = allowedValues;

            // Changeable unless the attribute exists and differs from exact true; for example
            // Changeable="false" or "TRUE" both give false.
            bool changeable = true;
            XmlAttribute changeableAtt = sourceNode.Attributes["Changeable"];
            if (changeableAtt != null)
            {
                String strChangeable = changeableAtt.Value;
                changeable = strChangeable == "true";
            }
            item["Changeable"] = changeable;

            // Visible by default; a present attribute with any value other than exact true gives
            // false.
            bool visible = true;
            XmlAttribute visibleAtt = sourceNode.Attributes["Visible"];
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
