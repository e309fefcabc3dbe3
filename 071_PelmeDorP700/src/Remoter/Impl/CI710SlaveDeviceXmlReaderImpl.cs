/*
 * Converts one slave CI710 device element into the same JSON key names the single-device CI710
 * reader uses, but reads most values from the element's own attributes instead of from CI and LOC
 * children. Timing and addressing settings come from attributes of the ARG child. ETH, COM and
 * id-bearing module children are passed as node lists to the three injected readers. Each key
 * appears only when its source attribute exists or its reader returns a non-empty result.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PelmeDor.P700.Remoter.Slave.CI710;
using System.Xml;

namespace PelmeDor.P700.Remoter.Impl
{
    [AppService(Names = new string[] { "RemoteCI710SlaveDeviceXmlReader" }, Types = new[] { typeof(ICI710SlaveDeviceXmlReader) })]
    public class CI710SlaveDeviceXmlReaderImpl : ICI710SlaveDeviceXmlReader
    {
        [AppResource("RemoteSlaveCI710ETHXmlReader")]
        public IETHXmlReader ETHService;

        [AppResource("RemoteSlaveCI710COMXmlReader")]
        public ICOMXmlReader COMService;

        [AppResource("RemoteChannelGroupXmlReader")]
        public IChannelGroupXmlReader ModuleXmlReader;

        // param must be an element, because its Attributes collection is used without a null
        // check; a node without attributes, such as a text node, fails at once with
        // NullReferenceException.
        public JToken ToView(XmlNode param)
        {
            JToken json = new JObject();

            XmlAttribute typeAttrib = param.Attributes["type"];
            if (typeAttrib != null)
            {
                json["DeviceType"] = typeAttrib.Value;
            }

            XmlAttribute nameAttrib = param.Attributes["name"];
            if (nameAttrib != null)
            {
                json["DeviceTypeName"] = nameAttrib.Value;
            }

            XmlAttribute interfaceAttrib = param.Attributes["interface"];
            if (interfaceAttrib != null)
            {
                json["Protocol"] = interfaceAttrib.Value;
            }

            XmlAttribute idAttrib = param.Attributes["id"];
            if (idAttrib != null)
            {
                json["PositionName"] = idAttrib.Value;
            }

            // count and slot are the only attributes turned into numbers. Both skip an empty value
            // and throw FormatException from int.Parse on non-numeric text; slot="3" is written as
            // OrderNumber 3.
            XmlAttribute countAttrib = param.Attributes["count"];
            if (countAttrib != null)
            {
                string countValue = countAttrib.Value;
                if (countValue != null && countValue.Length > 0)
                {
                    json["Count"] = int.Parse(countValue);
                }
            }

            XmlAttribute slotAttrib = param.Attributes["slot"];
            if (slotAttrib != null)
            {
                string slotValue = slotAttrib.Value;
                if (slotValue != null && slotValue.Length > 0)
                {
                    json["OrderNumber"] = int.Parse(slotValue);
                }
            }

            XmlNode argNode = param.SelectSingleNode("ARG");
            if (argNode != null)
            {
                // Unlike count and slot, the ARG settings are copied as strings without checks, so
                // delay_time="100" appears as the text "100" and a missing ARG leaves all four
                // keys out.
                XmlAttribute delayTimeAttrib = argNode.Attributes["delay_time"];
                if (delayTimeAttrib != null)
                {
                    json["DelayTime"] = delayTimeAttrib.Value;
                }

                XmlAttribute scanRateAttrib = argNode.Attributes["scan_rate"];
                if (scanRateAttrib != null)
                {
                    json["ScanRate"] = scanRateAttrib.Value;
                }

                XmlAttribute tcpTimeoutAttrib = argNode.Attributes["tcp_timeout"];
                if (tcpTimeoutAttrib != null)
                {
                    json["TCPTimeout"] = tcpTimeoutAttrib.Value;
                }


                XmlAttribute addrTypeAttrib = argNode.Attributes["addr_type"];
                if (addrTypeAttrib != null)
                {
                    json["AddrType"] = addrTypeAttrib.Value;
                }


            }


            // ETH and COM children are looked up directly under the device element, not under ARG
            // as in the single-device readers.
            XmlNodeList ethNodeList = param.SelectNodes("ETH");
            if (ethNodeList != null && ethNodeList.Count > 0)
            {
                var ethJsonList = ETHService.ToView(ethNodeList);
                if (ethJsonList != null && ethJsonList.Count > 0)
                {
                    json["ETHList"] = ethJsonList;
                }
            }

            XmlNodeList comNodeList = param.SelectNodes("COM");
            if (comNodeList != null && comNodeList.Count > 0)
            {
                var comJsonList = COMService.ToView(comNodeList);
                if (comJsonList != null && comJsonList.Count > 0)
                {
                    json["COMList"] = comJsonList;
                }
            }

            // The selection takes every child element with an id, so an ETH or COM child that
            // carries an id is also handed to the channel group reader and appears in ModuleList
            // as well.
            XmlNodeList moduleNodeList = param.SelectNodes("*[@id]");
            if (moduleNodeList != null && moduleNodeList.Count > 0)
            {
                var moduleJsonList = ModuleXmlReader.ToView(moduleNodeList);
                if (moduleJsonList != null && moduleJsonList.Count > 0)
                {
                    json["ModuleList"] = moduleJsonList;
                }
            }

            return json;
        }


    }
}
