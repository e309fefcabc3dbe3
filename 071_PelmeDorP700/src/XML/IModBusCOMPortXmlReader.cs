/*
 * Declares reading ModBus COM port XML into JSON views, either from a node list or from one port
 * node.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.P700.XML
{
    /// <summary>
    /// ModBus协议的COM口XML文件读取器。
    /// </summary>
    public interface IModBusCOMPortXmlReader
    {
        JArray ToView(XmlNodeList portNodeList);
        JToken ToView(XmlNode portNode);
    }
}
