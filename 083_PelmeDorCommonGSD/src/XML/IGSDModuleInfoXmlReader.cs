using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a module info node into JSON (declared from GSDModuleInfoXmlReaderImpl).
  /// </summary>
  public interface IGSDModuleInfoXmlReader
  {
    JToken ToView(XmlNode infoNode, XmlNamespaceManager namespaceManager);
  }
}
