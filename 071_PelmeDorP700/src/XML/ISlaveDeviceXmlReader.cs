/*
 * Declares reading slave device XML into JSON views, either from a whole node list or from one
 * device node.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.P700.XML
{
    /// <summary>
    /// 从站设备XML数据文件读取器。
    /// </summary>
    public interface ISlaveDeviceXmlReader
    {
        JArray ToView(XmlNodeList deviceNodeList);

        JToken ToView(XmlNode deviceNode);
    }
}
