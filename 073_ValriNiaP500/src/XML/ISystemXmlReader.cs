/*
 * Declares WriteView, which fills a caller-created system token from a system node.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace ValriNia.P500.XML
{
    public interface ISystemXmlReader
    {
        // 参考ICPUXmlReader注释
        void WriteView(JToken sysJToken, XmlNode sysNode);
    }
}
