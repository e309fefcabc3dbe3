/*
 * Builds XML nodes in a given document for P500 PLC devices from JSON, under a parent node: one
 * node for a token, or a list for an array.
 */
using System.Collections.Generic;
using System.Xml;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.XML;

namespace PelmeDor.P500.XML
{
    public interface IP500PLCDeviceXmlWriter
    {
        List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray deviceJArray);
        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken deviceJToken);
    }
}
