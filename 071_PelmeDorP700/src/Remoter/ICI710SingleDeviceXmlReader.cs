/*
 * Contract that reads one CI710 device XML node into a JSON token.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.P700.Remoter
{
    public interface ICI710SingleDeviceXmlReader
    {
        JToken ToView(XmlNode deviceNode);
    }
}
