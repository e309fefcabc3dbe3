/*
 * Declares ToView, which reads a device node into JSON, given a device type string.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace ValriNia.P500.XML
{
    public interface IDeviceXmlReader
    {
        JToken ToView(XmlNode param, string deviceType);
    }
}
