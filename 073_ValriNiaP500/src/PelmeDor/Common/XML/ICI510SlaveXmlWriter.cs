/*
 * Declares ToNode, producing an XmlNode from a CI510 slave token under a parent.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.Common.XML
{
    public interface ICI510SlaveXmlWriter
    {
        XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken cI510SlaveJToken);
    }
}
