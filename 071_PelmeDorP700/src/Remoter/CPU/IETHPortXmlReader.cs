/*
 * Declares conversion of ETH port XML into JSON views, with one overload for a node list and one
 * for a single node.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Remoter.CPU
{
    /// <summary>
    /// ETH口CPU XML读取器
    /// </summary>
    public interface IETHPortXmlReader
    {
        JArray ToView(System.Xml.XmlNodeList ethNodeList);

        JToken ToView(System.Xml.XmlNode ethNode);

    }
}
