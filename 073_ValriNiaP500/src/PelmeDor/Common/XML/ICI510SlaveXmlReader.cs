/*
 * Declares ToView, which maps a CI510 slave XML node to a JSON token.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.Common.XML
{
    public interface ICI510SlaveXmlReader
    {
        JToken ToView(XmlNode cI510SlaveNode);
    }
}
