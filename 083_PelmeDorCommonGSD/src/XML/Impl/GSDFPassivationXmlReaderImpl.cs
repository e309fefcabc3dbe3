/*
 * Converts one passivation element into a JSON object with DefaultValue, AllowedValues, Changeable
 * and Visible, supplying a fixed value for each attribute the element leaves out. The F parameter
 * record data item reader calls it through PassivationXmlReader for gsd:F_Passivation.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Xml;

namespace PelmeDor.Common.GSD.XML.Impl
{
    [AppService(Name = "GSDFPassivationXmlReader", Type = typeof(IGSDFPassivationXmlReader))]
    public class GSDFPassivationXmlReaderImpl : IGSDFPassivationXmlReader
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        public JToken ToView(XmlNode passivationNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将参数钝化节点转化为参数钝化视图...");
            JToken item = new JObject();

            // The default and the allowed values both fall back to the same text, Device/Module,
            // kept as one string; a slash-separated value is not split into choices here.
            String defaultValue = "Device/Module";
            XmlAttribute defaultValueAtt = passivationNode.Attributes["DefaultValue"];
            if (defaultValueAtt != null)
            {
                defaultValue = defaultValueAtt.Value;
            }
            item["DefaultValue"] = defaultValue;

            String allowedValues = "Device/Module";
            XmlAttribute allowedValuesAtt = passivationNode.Attributes["AllowedValues"];
            if (allowedValuesAtt != null)
            {
                allowedValues = allowedValuesAtt.Value;
            }
            item["AllowedValues"] = allowedValues;

            // Unlike the SIL, source address and watchdog readers, this one starts Changeable at
            // false, and only exact lowercase true switches it on.
            bool changeable = false;
            XmlAttribute changeableAtt = passivationNode.Attributes["Changeable"];
            if (changeableAtt != null)
            {
                String strChangeable = changeableAtt.Value;
                if (strChangeable == "true")
                {
                    changeable = true;
                }
            }
            item["Changeable"] = changeable;

            // Defaults to visible; any present value except exact true, such as False or yes,
            // produces false.
            bool visible = true;
            XmlAttribute visibleAtt = passivationNode.Attributes["Visible"];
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
