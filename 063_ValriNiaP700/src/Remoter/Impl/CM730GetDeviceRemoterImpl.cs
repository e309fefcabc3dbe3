/*
 * Reads the CM730 configuration reply with an XmlDocument and turns its root element into a view
 * through the CM730 XML reader. Transfer, retries and errors are inherited.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System.Xml;
using ValriNia.P700.XML;

namespace ValriNia.P700.Remoter.Impl
{
    [AppService(Name = @"CM730GetDeviceRemoter", Type = typeof(ICM730GetDeviceRemoter))]
    public class CM730GetDeviceRemoterImpl: BaseGetDeviceRemoter, ICM730GetDeviceRemoter
    {
        [AppResource(@"CM730XmlReader")]
        public ICM730XmlReader DeviceXmlReader;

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
