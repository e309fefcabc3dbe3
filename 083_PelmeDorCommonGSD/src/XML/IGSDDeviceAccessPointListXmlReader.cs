/*
 * Marked [Obsolete]; converts a device access point list XML node into JSON.
 */
using System;
using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  [Obsolete]
  public interface IGSDDeviceAccessPointListXmlReader
  {
    JToken ToView(XmlNode listNode, XmlNamespaceManager namespaceManager);
  }
}
