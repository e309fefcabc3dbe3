/*
 * Converts a device function XML node into a JSON view.
 */
using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  public interface IGSDDeviceFunctionXmlReader
  {
    JToken ToView(XmlNode functionNode, XmlNamespaceManager namespaceManager);
  }
}
