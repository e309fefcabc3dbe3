/*
 * Declares ToView, which turns a single module XML node into a JSON token.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace ValriNia.P500.XML
{
    /// <summary>
    /// 本接口作用为从MODULE节点中反射出对象
    /// </summary>
    public interface IModuleXmlReader
    {
        JToken ToView(XmlNode param);
    }
}
