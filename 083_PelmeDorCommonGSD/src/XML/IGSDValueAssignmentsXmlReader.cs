using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a value assignments node into JSON (declared from GSDValueAssignmentsXmlReaderImpl).
  /// </summary>
  public interface IGSDValueAssignmentsXmlReader
  {
    JToken ToView(XmlNode listNode, XmlNamespaceManager namespaceManager);
  }
}
