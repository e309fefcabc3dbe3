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

        /// <summary>
        /// The keys of the JSON view, one property a key (read through nameof).
        /// </summary>
        public class ViewModel
        {
            public string PortType { get; set; }
            public string PortTypeName { get; set; }
            public string Path { get; set; }
            public bool Enable { get; set; }
            public int OrderNumber { get; set; }
            public string BaudRate { get; set; }
            public string DataBit { get; set; }
            public string StopBit { get; set; }
            public string CheckBit { get; set; }
            public string Timeout { get; set; }
        }
    }
}
