/*
 * Declares one conversion that turns a single XmlNode into a JToken.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.Common.XML
{
    public interface IProfiNetSlaveETHPortAXmlReader
    {
        JToken ToView(XmlNode portNode);
    }
}
