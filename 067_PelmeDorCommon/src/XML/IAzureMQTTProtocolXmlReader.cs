/*
 * Declares conversion of a protocol XML node into its JSON view.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.Common.XML
{
    public interface IAzureMQTTProtocolXmlReader
    {
        JToken ToView(XmlNode param);
    }
}
