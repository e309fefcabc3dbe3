/*
 * Declares writing user variable JSON as XML nodes, given the owning XmlDocument and a parent
 * node, either for a whole array or for one variable token.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Xml;

namespace PelmeDor.P700.XML
{
    /// <summary>
    /// 用户自定义变量XML文件写入器。
    /// </summary>
    public interface IUserVariableXmlWriter
    {
        List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray variableJArray);

        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken variableJToken);
    }
}
