/*
 * Converts one XML node into a JSON token through its single ToView method.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.P600.XML
{
    public interface ICPUXmlReader
    {
        JToken ToView(XmlNode deviceNode);

    }
}
