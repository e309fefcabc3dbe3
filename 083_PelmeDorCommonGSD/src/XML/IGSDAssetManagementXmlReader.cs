/*
 * Converts an asset management XML node into a JSON view.
 */
using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  public interface IGSDAssetManagementXmlReader
  {
    JToken ToView(XmlNode managementNode, XmlNamespaceManager namespaceManager);
  }
}
