/*
 * Declares reading one CM710 slave device XML node into a JToken view.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.P700.XML
{
    /// <summary>
    /// 从站设备CM710XML文件读取器。
    /// </summary>
    public interface ICM710SlaveDeviceXmlReader
    {
        JToken ToView(XmlNode param);

    }
}
