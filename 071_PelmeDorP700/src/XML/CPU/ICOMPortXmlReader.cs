/*
 * Declares reading CPU COM port XML into JSON views, either from a whole node list or from one
 * port node.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.P700.XML.CPU
{
    /// <summary>
    /// CPUCOM口XML文件读取器。
    /// </summary>
    public interface ICOMPortXmlReader
    {
        JArray ToView(XmlNodeList param);

        JToken ToView(XmlNode portNode);
    }
}
