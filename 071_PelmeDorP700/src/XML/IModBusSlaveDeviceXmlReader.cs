/*
 * Declares reading one ModBus slave device XML node into a JToken view.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.P700.XML
{
    /// <summary>
    /// 从站设备ModBusXML文件读取器。
    /// </summary>
    public interface IModBusSlaveDeviceXmlReader
    {
        JToken ToView(XmlNode param);

    }
}
