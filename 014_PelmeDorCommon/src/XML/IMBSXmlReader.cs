/*
 * Declares converting one MBS XML node into a JToken.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.Common.XML
{
    public interface IMBSXmlReader
    {
        JToken ToView(XmlNode mbsNode);
    }
}
