/*
 * Declares one conversion from a single XmlNode to a JToken view.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.Common.XML
{
    public interface IProfiNetCPURealTimeSettingAXmlReader
    {
        JToken ToView(XmlNode settingNode);
    }
}
