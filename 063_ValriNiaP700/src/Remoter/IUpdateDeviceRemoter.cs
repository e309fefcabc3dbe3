/*
 * Builds an XmlDocument from a JSON parameter, and separately applies an update from a JSON
 * parameter.
 */
using Newtonsoft.Json.Linq;
using System.Xml;

namespace ValriNia.P700.Remoter
{
    public interface IUpdateDeviceRemoter
    {
        XmlDocument GetDeviceXml(JToken param);
        void UpdateDevice(JToken param);
    }
}
