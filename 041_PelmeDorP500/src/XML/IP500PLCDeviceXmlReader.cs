/*
 * Converts P500 PLC device XML into JSON views: a node list into an array, or one node into a
 * token.
 */
using System.Xml;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.XML;

namespace PelmeDor.P500.XML
{
    public interface IP500PLCDeviceXmlReader
    {
        JArray ToView(XmlNodeList param);
        JToken ToView(XmlNode param);
    }
}
