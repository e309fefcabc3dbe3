/*
 * Turns one slave-device XML element into a JSON object. Its own attributes become named
 * properties: "count" and "slot" are parsed to integers and the rest stay strings. The first ARG
 * child adds four timing and address settings. ETH children, COM children and any child element
 * with an id attribute are handed to three injected readers, whose arrays are attached only when
 * non-empty. A reader field is only called when matching child elements exist.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System.Xml;
using PelmeDor.P700.XML.Slave.CI710;

namespace PelmeDor.P700.XML.Impl
{
    [AppService(
   Names = new string[] { "CI710SlaveDeviceXmlReader" },
   Types = new System.Type[] { typeof(ICI710SlaveDeviceXmlReader) })]
    public class CI710SlaveDeviceXmlReaderImpl : ICI710SlaveDeviceXmlReader
    {
        [AppResource("CI710ETHXmlReader")]
        public IETHXmlReader ETHService;

        [AppResource("CI710COMXmlReader")]
        public ICOMXmlReader COMService;

        [AppResource("ChannelGroupXmlReader")]
        public IChannelGroupXmlReader ModuleService;


        // Each property is set only when its source attribute or child exists, so missing input
        // leaves the key out rather than writing null. For example, <X type="A" count="2"/> yields
        // {"DeviceType":"A","Count":2}.
        public JToken ToView(XmlNode param)
        {
            JToken view = new JObject();

            XmlAttribute slaveDeviceType = param.Attributes["type"];
            if (slaveDeviceType != null)
            {
                view["DeviceType"] = slaveDeviceType.Value;
            }

            // The "name" attribute goes to DeviceTypeName, not to a plain Name key.
            XmlAttribute slaveDeviceName = param.Attributes["name"];
            if (slaveDeviceName != null)
            {
                view["DeviceTypeName"] = slaveDeviceName.Value;
            }


            XmlAttribute slaveDeviceProtocol = param.Attributes["interface"];
            if (slaveDeviceProtocol != null)
            {
                view["Protocol"] = slaveDeviceProtocol.Value;
            }

            XmlAttribute slaveDevicePositionName = param.Attributes["id"];
            if (slaveDevicePositionName != null)
            {
                view["PositionName"] = slaveDevicePositionName.Value;
            }

            // An empty count attribute is skipped, but a non-numeric value makes int.Parse throw a
            // FormatException out of ToView, so no partial view is returned.
            XmlAttribute slaveDeviceCount = param.Attributes["count"];
            if (slaveDeviceCount != null)
            {
                string countVal = slaveDeviceCount.Value;
                if (countVal != null && countVal.Length > 0)
                {
                    view["Count"] = int.Parse(countVal);
                }
            }


            // "slot" is stored as OrderNumber and follows the same parse rules as count.
            XmlAttribute slaveDeviceOrderNumber = param.Attributes["slot"];
            if (slaveDeviceOrderNumber != null)
            {
                string orderNumber = slaveDeviceOrderNumber.Value;
                if (orderNumber != null && orderNumber.Length > 0)
                {
                    view["OrderNumber"] = int.Parse(orderNumber);
                }
            }


            // Only the first ARG child is read, and its attribute values are copied as strings
            // without conversion.
            XmlNode propertyNode = param.SelectSingleNode("ARG");
            if (propertyNode != null)
            {
                XmlAttribute delayAttribute = propertyNode.Attributes["delay_time"];
                if (delayAttribute != null)
                {
                    view["DelayTime"] = delayAttribute.Value;
                }

                XmlAttribute scanAttribute = propertyNode.Attributes["scan_rate"];
                if (scanAttribute != null)
                {
                    view["ScanRate"] = scanAttribute.Value;
                }

                XmlAttribute tcpAttribute = propertyNode.Attributes["tcp_timeout"];
                if (tcpAttribute != null)
                {
                    view["TCPTimeout"] = tcpAttribute.Value;
                }



                XmlAttribute typeAttribute = propertyNode.Attributes["addr_type"];
                if (typeAttribute != null)
                {
                    view["AddrType"] = typeAttribute.Value;
                }

            }

            // SelectNodes with a bare name matches direct children only, not deeper descendants.
            var ethNodeList = param.SelectNodes("ETH");

            if (ethNodeList != null && ethNodeList.Count > 0)
            {
                // A null or empty array from the ETH reader leaves ETHList absent, so callers must
                // treat a missing key as "no ports".
                var ethList = ETHService.ToView(ethNodeList);
                if (ethList != null && ethList.Count > 0)
                {
                    view["ETHList"] = ethList;
                }
            }

            var comNodeList = param.SelectNodes("COM");
            if (comNodeList != null && comNodeList.Count > 0)
            {
                var comList = COMService.ToView(comNodeList);
                if (comList != null && comList.Count > 0)
                {
                    view["COMList"] = comList;
                }
            }

            // "*[@id]" selects every direct child element that carries an id attribute, whatever
            // its element name. An ETH or COM child with an id is therefore also passed to
            // ModuleService.
            var moduleNodeList = param.SelectNodes("*[@id]");
            if (moduleNodeList != null && moduleNodeList.Count > 0)
            {
                var moduleList = ModuleService.ToView(moduleNodeList);
                if (moduleList != null && moduleList.Count > 0)
                {
                    view["ModuleList"] = moduleList;
                }
            }



            return view;
        }


    }


}
