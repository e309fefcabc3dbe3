/*
 * Declares writing user variable group JSON as XML nodes, given the owning XmlDocument and a
 * parent node, either for a whole array or for one group token.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Xml;

namespace PelmeDor.P700.XML
{
    /// <summary>
    /// 用户自定义变量组XML文件写入器。
    /// </summary>
    public interface IUserVariableGroupXmlWriter
    {
        List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray groupJArray);

        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken groupJToken);
    }
}
