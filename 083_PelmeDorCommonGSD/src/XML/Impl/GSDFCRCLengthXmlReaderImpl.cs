/*
 * Builds a JSON view of a CRCLength node from its XML attributes. DefaultValue and AllowedValues
 * are copied as text, and Changeable and Visible become booleans. Absent attributes fall back to
 * fixed values, and the XML node itself is only read, never changed.
 */
using System;
using System.Xml;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;

using Newtonsoft.Json.Linq;

using NLog;

namespace PelmeDor.Common.GSD.XML.Impl
{
    [AppService(Name = "GSDFCRCLengthXmlReader", Type = typeof(IGSDFCRCLengthXmlReader))]
    public class GSDFCRCLengthXmlReaderImpl : IGSDFCRCLengthXmlReader
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        public JToken ToView(XmlNode crcNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将参数CRC长度节点转化为参数CRC长度视图...");
            JToken view = new JObject();

            //DefaultValue
            String defaultValue = "3-Byte-CRC";//缺省值
            // Both text keys fall back to "3-Byte-CRC", so a node without attributes reports a
            // single allowed value equal to its default.
            XmlAttribute defaultAttribute = crcNode.Attributes["DefaultValue"];
            if (defaultAttribute != null)
            {
                defaultValue = defaultAttribute.Value;
            }
            view["DefaultValue"] = defaultValue;

            //AllowedValues
            String allowedValues = "3-Byte-CRC";
            XmlAttribute allowedValuesAttribute = crcNode.Attributes["AllowedValues"];
            if (allowedValuesAttribute != null)
            {
                allowedValues = allowedValuesAttribute.Value;
            }
            view["AllowedValues"] = allowedValues;

            //Changeable  
            bool changeable = false;
            XmlAttribute changeableAttribute = crcNode.Attributes["Changeable"];
            if (changeableAttribute != null)
            {
                string changeableText = changeableAttribute.Value;
                // String.Equals here is ordinal and case-sensitive, so "TRUE" or "yes" gives
                // false.
                changeable = changeableText.Equals("true");
            }
            view["Changeable"] = changeable;

            //visible
            bool visible = false;
            // Unlike the FBlockID reader, Visible starts as false, so a node with no Visible
            // attribute is hidden in the view.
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
