/*
 * Declares reading CPU ETH port XML into JSON views, either from a whole node list or from one ETH
 * node.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.P700.XML.CPU
{
    /// <summary>
    /// CPUETH口XML文件读取器。
    /// </summary>
    public interface IETHPortXmlReader
    {
        JArray ToView(XmlNodeList ethNodeList);

        JToken ToView(XmlNode ethNode);
    }
}
