/*
 * Reader contract converting one XmlNode into a JToken.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.P500.XML
{
    public interface IModBusSlaveDeviceXmlReader
    {
        JToken ToView(XmlNode param);
    }
}
