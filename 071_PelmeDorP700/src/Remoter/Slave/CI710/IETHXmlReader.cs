/*
 * Declares conversion of CI710 slave ETH XML into JSON, either per node list or per node.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Remoter.Slave.CI710
{
    public interface IETHXmlReader
    {
        JArray ToView(System.Xml.XmlNodeList ethNodeList);

        JToken ToView(System.Xml.XmlNode ethNode);
    }
}
