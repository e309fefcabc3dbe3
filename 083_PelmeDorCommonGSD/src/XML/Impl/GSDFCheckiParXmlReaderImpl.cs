/*
 * Reads a CheckiPar node into a JSON view of four fields. The text fields DefaultValue and
 * AllowedValues and the flags Changeable and Visible come from node attributes of the same names.
 * A fixed fallback is used wherever an attribute is absent.
 */
using System;
using System.Xml;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;

using Newtonsoft.Json.Linq;

using NLog;

namespace PelmeDor.Common.GSD.XML.Impl
{
    [AppService(Name = "GSDFCheckiParXmlReader", Type = typeof(IGSDFCheckiParXmlReader))]
    public class GSDFCheckiParXmlReaderImpl : IGSDFCheckiParXmlReader
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        public JToken ToView(XmlNode checkNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将参数检查节点转化为参数检查视图...");
            JToken view = new JObject();

            //DefaultValue
            String defaultValue = "NoCheck";//缺省值
            // An absent DefaultValue attribute gives "NoCheck", which is one of the two words in
            // the fallback AllowedValues text.
            XmlAttribute dataTypeAttribute = checkNode.Attributes["DefaultValue"];
            if (dataTypeAttribute != null)
            {
                defaultValue = dataTypeAttribute.Value;
            }
            view["DefaultValue"] = defaultValue;

            //AllowedValues
            String allowedValues = "Check NoCheck";
            // AllowedValues is kept as a single space-separated string, "Check NoCheck" by
            // fallback, and is not split into an array.
            XmlAttribute compatibilityAttribute = checkNode.Attributes["AllowedValues"];
            if (compatibilityAttribute != null)
            {
                allowedValues = compatibilityAttribute.Value;
            }
            view["AllowedValues"] = allowedValues;

            //Changeable  
            bool changeable = false;
            // Changeable and Visible both start false here, so a node carrying neither attribute
            // appears in the view as fixed and hidden.
            XmlAttribute changeableAttribute = checkNode.Attributes["Changeable"];
            if (changeableAttribute != null)
            {
                string changeableText = changeableAttribute.Value;
                changeable = changeableText.Equals("true");
            }
            view["Changeable"] = changeable;

            //visible
            bool visible = false;
            XmlAttribute visibleAttribute = checkNode.Attributes["Visible"];
            if (visibleAttribute != null)
            {
                string visibleText = visibleAttribute.Value;
                visible = visibleText.Equals("true");
            }
            view["Visible"] = visible;

            log.Debug("检查完成");
            return view;
        }
    }
}
