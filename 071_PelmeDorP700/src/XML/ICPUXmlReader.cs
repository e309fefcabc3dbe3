using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.P700.XML
{
    /// <summary>
    /// CPUXml数据文件读取器。
    /// </summary>
    public interface ICPUXmlReader
    {
        /// <summary>
        /// Converts a CPU device XML node into its JSON view.
        /// </summary>
        JToken ToView(XmlNode deviceNode);
    }
}
