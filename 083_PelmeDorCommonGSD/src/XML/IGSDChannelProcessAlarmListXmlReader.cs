/*
 * Converts a channel process alarm list XML node into a JSON view.
 */
using System.Xml;
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.GSD.XML
{
  public interface IGSDChannelProcessAlarmListXmlReader
  {
    JToken ToView(XmlNode itemNode, XmlNamespaceManager namespaceManager);
  }
}
