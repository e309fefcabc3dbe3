/*
 * Declares conversion of CI710 slave COM XML into JSON, either per node list or per node.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Remoter.Slave.CI710
{
    public interface ICOMXmlReader
    {
        JArray ToView(System.Xml.XmlNodeList comNodeList);

        JToken ToView(System.Xml.XmlNode comNode);
    }
}
