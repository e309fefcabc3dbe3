/*
 * Converts a device identity XML node into a JSON view.
 */
using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  public interface IGSDDeviceIdentityXmlReader
  {
    JToken ToView(XmlNode identityNode, XmlNamespaceManager namespaceManager);
  }
}
