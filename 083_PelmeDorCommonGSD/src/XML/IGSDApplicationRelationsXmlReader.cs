/*
 * Turns an application relations XML node into a JSON view.
 */
using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  public interface IGSDApplicationRelationsXmlReader
  {
    JToken ToView(XmlNode relationsNode, XmlNamespaceManager namespaceManager);
  }
}
