/*
 * Declares reading one CM720 slave device XML node into a JToken view.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.P700.XML
{
    /// <summary>
    /// 从站设备CM720XML文件读取器。
    /// </summary>
    public interface ICM720SlaveDeviceXmlReader
    {
        JToken ToView(XmlNode param);

    }
}
