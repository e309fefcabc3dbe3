/*
 * Turns one watchdog time element into a JSON object with DefaultValue, AllowedValues, Changeable
 * and Visible, defaulting to 150 and the range 1..65535. The F parameter record data item reader
 * calls it for gsd:F_WD_Time.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Xml;

namespace PelmeDor.Common.GSD.XML.Impl
{
    [AppService(Name = "GSDFWDTimeXmlReader", Type = typeof(IGSDFWDTimeXmlReader))]
    public class GSDFWDTimeXmlReaderImpl : IGSDFWDTimeXmlReader
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        public JToken ToView(XmlNode timeNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将参数WD时间节点转化为参数WD时间视图...");
            JToken item = new JObject();

            // The time stays a string even though it is numeric, so a value such as 150ms or an
            // empty attribute is passed through unchecked.
            String defaultValue = "150";
            XmlAttribute defaultValueAtt = timeNode.Attributes["DefaultValue"];
            if (defaultValueAtt != null)
            {
                defaultValue = defaultValueAtt.Value;
            }
            item["DefaultValue"] = defaultValue;

            String allowedValues = "1..65535";
            XmlAttribute allowedValuesAtt = timeNode.Attributes["AllowedValues"];
            if (allowedValuesAtt != null)
            {
                allowedValues = allowedValuesAtt.Value;
            }
            item["AllowedValues"] = allowedValues;

            // Defaults to true; a present attribute keeps it true only when it reads exactly true.
            bool changeable = true;
            XmlAttribute changeableAtt = timeNode.Attributes["Changeable"];
            if (changeableAtt != null)
            {
                String strChangeable = changeableAtt.Value;
                changeable = strChangeable == "true";
            }
            item["Changeable"] = changeable;

            // Absent means visible; any other present text than exact true hides it.
            bool visible = true;
            XmlAttribute visibleAtt = timeNode.Attributes["Visible"];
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
