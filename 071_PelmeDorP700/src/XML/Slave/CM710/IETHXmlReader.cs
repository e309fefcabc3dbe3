/*
 * Declares reading CM710 slave ETH XML into JSON views, either from a whole node list or from one
 * ETH node.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.P700.XML.Slave.CM710
{
    /// <summary>
    /// 从站设备CM710ETH口XML文件读取器。
    /// </summary>
    public interface IETHXmlReader
    {
        JArray ToView(XmlNodeList ethNodeList);

        JToken ToView(XmlNode ethNode);

    }
}
