/*
 * Contract that reads one CM720 device XML node into a JSON token.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.P700.Remoter
{
    public interface ICM720SingleDeviceXmlReader
    {
        JToken ToView(XmlNode deviceNode);
    }
}
