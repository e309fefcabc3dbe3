/*
 * Contract converting one XmlNode into a JToken through ToView.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.P500.Remoter
{
    public interface ICI510SingleDeviceXmlReader
    {
        JToken ToView(XmlNode param);
    }
}
