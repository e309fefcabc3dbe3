/*
 * Declares conversion of COM port XML into JSON views, with one overload for a node list and one
 * for a single node.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Remoter.CPU
{
    /// <summary>
    /// COM口CPU XML读取器
    /// </summary>
    public interface ICOMPortXmlReader
    {
        JArray ToView(System.Xml.XmlNodeList comNodeList);

        JToken ToView(System.Xml.XmlNode comNode);

    }
}
