/*
 * Turns an iParCRC node into a JSON object of four fields read from its attributes. DefaultValue
 * and AllowedValues are copied as text, while Changeable and Visible are set by an exact
 * comparison with "true". Fixed fallbacks fill in any attribute the node lacks.
 */
using System;
using System.Xml;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;

using Newtonsoft.Json.Linq;

using NLog;

namespace PelmeDor.Common.GSD.XML.Impl
{
    [AppService(Name = "GSDFiParCRCXmlReader", Type = typeof(IGSDFiParCRCXmlReader))]
    public class GSDFiParCRCXmlReaderImpl : IGSDFiParCRCXmlReader
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        public JToken ToView(XmlNode crcNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将参数CRC校验2节点转化为参数CRC校验2视图...");
            JToken view = new JObject();

            //DefaultValue
            String defaultValue = "0";//缺省值
            XmlAttribute defaultValueAttribute = crcNode.Attributes["DefaultValue"];
            if (defaultValueAttribute != null)
            {
                defaultValue = defaultValueAttribute.Value;
            }
            view["DefaultValue"] = defaultValue;

            //AllowedValues
            String allowedValues = "0..4294967295";
            // The fallback range "0..4294967295" stays a string, so its upper end is never
            // converted to a number and cannot overflow here.
            XmlAttribute allowedValuesAttribute = crcNode.Attributes["AllowedValues"];
            if (allowedValuesAttribute != null)
            {
                allowedValues = allowedValuesAttribute.Value;
            }
            view["AllowedValues"] = allowedValues;

            //Changeable  
            bool changeable = false;
            // A missing Changeable attribute gives false and a missing Visible attribute gives
            // true, so by default the value is shown but cannot be changed.
            XmlAttribute changeableAttribute = crcNode.Attributes["Changeable"];
            if (changeableAttribute != null)
            {
                string changeableText = changeableAttribute.Value;
                // The comparison is case-sensitive, so Changeable="True" gives false.
                changeable = changeableText.Equals("true");
            }
            view["Changeable"] = changeable;

            //visible
            bool visible = true;
            XmlAttribute visibleAttribute = crcNode.Attributes["Visible"];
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
