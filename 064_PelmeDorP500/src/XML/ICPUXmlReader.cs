/*
 * Reader contract converting one XmlNode into a JToken.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.P500.XML
{
    public interface ICPUXmlReader
    {
        JToken ToView(XmlNode param);
    }
}
