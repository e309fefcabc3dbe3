/*
 * Contract that reads a CI710 slave device XML node into a JSON token.
 */
using System.Xml;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Remoter
{
    public interface ICI710SlaveDeviceXmlReader
    {
        JToken ToView(XmlNode param);
    }
}
