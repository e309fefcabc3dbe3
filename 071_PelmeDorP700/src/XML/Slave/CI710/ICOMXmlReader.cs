/*
 * Declares reading CI710 slave COM XML into JSON views, either from a whole node list or from one
 * COM node.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.P700.XML.Slave.CI710
{
    /// <summary>
    /// 从站设备CI710COM口XML文件读取器。
    /// </summary>
    public interface ICOMXmlReader
    {
        JArray ToView(XmlNodeList comNodeList);

        JToken ToView(XmlNode comNode);
    }
}
