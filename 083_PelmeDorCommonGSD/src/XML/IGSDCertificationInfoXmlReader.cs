/*
 * Converts a certification info XML node into a JSON view.
 */
using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  public interface IGSDCertificationInfoXmlReader
  {
    JToken ToView(XmlNode infoNode, XmlNamespaceManager namespaceManager);
  }
}
