/*
 * Reads the CM720 configuration reply with an XmlDocument and turns its root element into a view
 * through the CM720 XML reader. Transfer, retries and errors are inherited.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System.Xml;
using ValriNia.P700.XML;

namespace ValriNia.P700.Remoter.Impl
{
    [AppService(Name = @"CM720GetDeviceRemoter", Type = typeof(ICM720GetDeviceRemoter))]
    public class CM720GetDeviceRemoterImpl: BaseGetDeviceRemoter, ICM720GetDeviceRemoter
    {
        [AppResource(@"CM720XmlReader")]
        public ICM720XmlReader DeviceXmlReader;

        /// <summary>
        /// LoadXml throws on malformed text; the base's reply handler catches it.
        /// </summary>
        public override JToken GetDeviceFromXml(string xmlText)
        {
            var xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(xmlText);
            var xmlNode = xmlDocument.DocumentElement;
            // ToView gets the root element; returning null leads the base to show its get-device
            // error.
            return DeviceXmlReader.ToView(xmlNode);
        }
    }
}
