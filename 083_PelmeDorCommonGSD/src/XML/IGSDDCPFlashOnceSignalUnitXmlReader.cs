/*
 * Converts a DCP flash-once signal unit XML node into a JSON view.
 */
using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  public interface IGSDDCPFlashOnceSignalUnitXmlReader
  {
    JToken ToView(XmlNode unitNode, XmlNamespaceManager namespaceManager);
  }
}
