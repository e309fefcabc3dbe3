/*
 * Declares reading one CPU XML node into a JToken view.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.P700.Remoter
{
    /// <summary>
    /// cpu XML读取器接口
    /// </summary>
    public interface ICPUXmlReader
    {
        JToken ToView(XmlNode param);
    }
}
