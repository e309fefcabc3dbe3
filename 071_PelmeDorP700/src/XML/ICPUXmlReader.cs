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

        /// <summary>
        /// The keys of the JSON view, one property a key (read through nameof).
        /// </summary>
        public class ViewModel
        {
            public string DeviceType { get; set; }
            public string Name { get; set; }
            public string Description { get; set; }
            public bool Redundance { get; set; }
            public bool OPCUAEnable { get; set; }
            public int OPCUAPort { get; set; }
            public JArray ETHList { get; set; }
            public JArray COMList { get; set; }
            public JToken MBS { get; set; }
            public JToken ProfiNet { get; set; }
            public JArray SlaveList { get; set; }
        }
    }
}
