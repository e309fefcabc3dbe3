using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.P700.XML.Slave.CM720
{
    /// <summary>
    /// 从站设备CM720ETH口XML文件读取器。
    /// </summary>
    public interface IETHXmlReader
    {
        /// <summary>
        /// Converts a list of CM720 ETH nodes into a JArray.
        /// </summary>
        JArray ToView(XmlNodeList ethNodeList);

        /// <summary>
        /// Converts one CM720 ETH node into its JSON view.
        /// </summary>
        JToken ToView(XmlNode ethNode);

        /// <summary>
        /// The keys of the JSON view, one property a key (read through nameof).
        /// </summary>
        public class ViewModel
        {
            public string Name { get; set; }
            public string Path { get; set; }
            public string IPAddress { get; set; }
            public bool Enable { get; set; }
            public int OrderNumber { get; set; }
        }
    }
}
