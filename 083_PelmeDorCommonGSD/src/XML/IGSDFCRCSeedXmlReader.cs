using Newtonsoft.Json.Linq;
using System.Xml;
namespace PelmeDor.Common.GSD.XML
{
  /// <summary>
  /// Turns a fcrcseed node into JSON (declared from GSDFCRCSeedXmlReaderImpl).
  /// </summary>
  public interface IGSDFCRCSeedXmlReader
  {
    JToken ToView(XmlNode seedNode, XmlNamespaceManager namespaceManager);
  }
}
