/*
 * Takes a document, a parent node and a JToken but returns nothing, unlike the other writers.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace PelmeDor.Common.XML
{
    public interface IProfiNetSystemSubModuleHubAXmlWriter
    {
        void ToNode(XmlDocument doc, XmlNode parentNode, JToken hubJToken);
    }
}
