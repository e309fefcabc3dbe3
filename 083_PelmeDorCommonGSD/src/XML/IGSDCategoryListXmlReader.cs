/*
 * Marked [Obsolete]; converts a category list XML node into a JSON view.
 */
using System;
using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  [Obsolete]
  public interface IGSDCategoryListXmlReader
  {
    JToken ToView(XmlNode listNode, XmlNamespaceManager namespaceManager);
  }
}
