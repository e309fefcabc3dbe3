using System.Xml;
using System.Xml.XPath;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.XML.Slave.ModBus
{
    /// <summary>
    /// 从站设备ModBus的COM口XML文件读取器。
    /// </summary>
    public interface ICOMXmlReader
    {
        /// <summary>
        /// Converts a list of ModBus COM nodes into a JArray.
        /// </summary>
        JArray ToView(XmlNodeList comNodeList);

        /// <summary>
        /// Converts one ModBus COM node into its JSON view.
        /// </summary>
        JToken ToView(XmlNode comNode);

    }
}
