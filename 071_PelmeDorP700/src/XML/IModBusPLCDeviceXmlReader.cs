using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.P700.XML
{
    /// <summary>
    /// ModBus协议的PLC设备XML文件读取器。
    /// </summary>
    public interface IModBusPLCDeviceXmlReader
    {
        /// <summary>
        /// Converts a list of PLC device nodes into a JArray.
        /// </summary>
        JArray ToView(XmlNodeList deviceNodeList);

        /// <summary>
        /// PLC设备。
        /// </summary>
        /// <param name="deviceNode"></param>
        /// <returns></returns>
        JToken ToView(XmlNode deviceNode);
    }
}
