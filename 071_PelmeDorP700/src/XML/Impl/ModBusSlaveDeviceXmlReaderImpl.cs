/*
 * Builds the JSON view of one ModBus slave device element. Device attributes become named keys,
 * and the order, encoding and write-code settings fall back to defaults when absent. The first ARG
 * child supplies timing and TCP settings, and ETH, COM and GROUP children are converted by three
 * separate reader services. The output keys are the same ones ModBusSlaveDeviceXmlWriterImpl reads
 * when it builds a LOC element.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;

using System;
using System.Xml;

using Newtonsoft.Json.Linq;

using PelmeDor.Common.XML;
using PelmeDor.P700.XML.Slave.ModBus;

namespace PelmeDor.P700.XML.Impl
{
    /// <summary>
    /// The three service fields are dereferenced only when matching child elements exist. A device
    /// with no ETH, COM or GROUP children never touches them.
    /// </summary>
    [AppService(
        Names = new string[] { "ModBusSlaveDeviceXmlReader"},
        Types = new Type[] { typeof(IModBusSlaveDeviceXmlReader) })]
    public class ModBusSlaveDeviceXmlReaderImpl : IModBusSlaveDeviceXmlReader
    {
        [AppResource("ModBusSlaveETHXmlReader")]
        public IETHXmlReader ETHService;
        [AppResource("ModBusSlaveCOMXmlReader")]
        public ICOMXmlReader COMService;
        [AppResource("ModBusVariableGroupXmlReader")]
        public IModBusVariableGroupXmlReader GroupService;

        public JToken ToView(XmlNode param)
        {
            JToken res = new JObject();

            // Each descriptive attribute is copied only when present, so a missing one leaves its
            // key out of the result instead of storing null.
            XmlAttribute attType = param.Attributes["type"];
            if (attType != null)
            {
                res["DeviceType"] = attType.Value;
            }

            XmlAttribute attName = param.Attributes["name"];
            if (attName != null)
            {
                res["DeviceTypeName"] = attName.Value;
            }

            XmlAttribute attInterface = param.Attributes["interface"];
            if (attInterface != null)
            {
                res["Protocol"] = attInterface.Value;
            }

            XmlAttribute attID = param.Attributes["id"];
            if (attID != null)
            {
                res["PositionName"] = attID.Value;

            }

            XmlAttribute attCount = param.Attributes["count"];
            if (attCount != null)
            {
                string strCount = attCount.Value;
                if (strCount != null && strCount.Length > 0)
                {
                    // Count is stored as an integer. count="" adds no key and count="12" gives 12,
                    // while a non-numeric value makes int.Parse throw.
                    res["Count"] = int.Parse(strCount);
                }
            }

            // Unlike the attributes above, these seven settings always appear in the output. Each
            // starts at a default and is overwritten by its attribute when present. For example,
            // an element without byte32_order still yields Byte32Order "1", and one without
            // w_hold_fuc yields WriteSingleHoldCode "6". All seven values stay strings.
            string byte16_order = "1";
            string byte32_order = "1";
            string byte64_order = "1";
            string str_order = "1";
            string str_codec = "0";
            string w_coil_fuc = "5";
            string w_hold_fuc = "6";
            XmlAttribute attByte16Order = param.Attributes["byte16_order"];
            if (attByte16Order != null)
            {
                byte16_order = attByte16Order.Value;
            }
            XmlAttribute attByte32Order = param.Attributes["byte32_order"];
            if (attByte32Order != null)
            {
                byte32_order = attByte32Order.Value;
            }
            XmlAttribute attByte64Order = param.Attributes["byte64_order"];
            if (attByte64Order != null)
            {
                byte64_order = attByte64Order.Value;
            }
            XmlAttribute attStrOrder = param.Attributes["str_order"];
            if (attStrOrder != null)
            {
                str_order = attStrOrder.Value;
            }
            XmlAttribute attStrCodec = param.Attributes["str_codec"];
            if (attStrCodec != null)
            {
                str_codec = attStrCodec.Value;
            }
            XmlAttribute attWCoilFuc = param.Attributes["w_coil_fuc"];
            if (attWCoilFuc != null)
            {
                w_coil_fuc = attWCoilFuc.Value;
            }
            XmlAttribute attWHoldFuc = param.Attributes["w_hold_fuc"];
            if (attWHoldFuc != null)
            {
                w_hold_fuc = attWHoldFuc.Value;
            }
            res["Byte16Order"] = byte16_order;
            res["Byte32Order"] = byte32_order;
            res["Byte64Order"] = byte64_order;
            res["StringOrder"] = str_order;
            res["StringEncode"] = str_codec;
            res["WriteSingleCoilCode"] = w_coil_fuc;
            res["WriteSingleHoldCode"] = w_hold_fuc;

            // slot follows the same rule as count: empty text is skipped, and digits become an
            // integer OrderNumber.
            XmlAttribute attOrder = param.Attributes["slot"];
            if (attOrder != null)
            {
                string strOrder = attOrder.Value;
                if (strOrder != null && strOrder.Length > 0)
                {
                    res["OrderNumber"] = int.Parse(strOrder);
                }
            }

            // Only the first ARG child is read. Without one, DelayTime, ScanRate, TCPTimeout,
            // TCPPort and AddrType are all missing from the result.
            XmlNode argNode = param.SelectSingleNode("ARG");
            if (argNode != null)
            {
                XmlAttribute attDelay = argNode.Attributes["delay_time"];
                if (attDelay != null)
                {
                    res["DelayTime"] = attDelay.Value;
                }
                XmlAttribute attScan = argNode.Attributes["scan_rate"];
                if (attScan != null)
                {
                    res["ScanRate"] = attScan.Value;
                }
                XmlAttribute attTCPTimeout = argNode.Attributes["tcp_timeout"];
                if (attTCPTimeout != null)
                {
                    res["TCPTimeout"] = attTCPTimeout.Value;
                }
                XmlAttribute attTCPPort = argNode.Attributes["tcp_port"];
                if (attTCPPort != null)
                {
                    // The default applies only when tcp_port exists but is empty. tcp_port=""
                    // gives "502", tcp_port="1502" is kept as is, and a missing attribute adds no
                    // TCPPort key at all.
                    string port = "502";
                    if (!string.IsNullOrEmpty(attTCPPort.Value) )
                    {
                        port = attTCPPort.Value;
                    }
                    res["TCPPort"] = port;
                }
                XmlAttribute attAddrType = argNode.Attributes["addr_type"];
                if (attAddrType != null)
                {
                    res["AddrType"] = attAddrType.Value;
                }
            }

            //ETH
            XmlNodeList ethNodes = param.SelectNodes("ETH");
            // Each list of direct child elements is handed to its service as a whole. The list key
            // is added only when the service returns a non-empty array, so a null or empty result
            // leaves ETHList, COMList or GroupList out.
            if (ethNodes != null && ethNodes.Count > 0)
            {
                JArray ethList = ETHService.ToView(ethNodes);
                if ( ethList != null && ethList.Count > 0)
                {
                    res["ETHList"] = ethList;
                }
            }

            //COM
            XmlNodeList comNodes = param.SelectNodes("COM");
            if (comNodes != null && comNodes.Count > 0)
            {
                JArray comList = COMService.ToView(comNodes);
                if (comList != null && comList.Count > 0)
                {
                    res["COMList"] = comList;
                }
            }
            

            XmlNodeList groupNodes = param.SelectNodes("GROUP");
            if (groupNodes != null && groupNodes.Count > 0)
            {
                JArray groupJArray = GroupService.ToView(groupNodes);
                if (groupJArray != null && groupJArray.Count > 0)
                {
                    res["GroupList"] = groupJArray;
                }
            }


            // The result is always a JObject. A node with no recognized attributes or children
            // still carries the seven defaulted settings.
            return res;
        }
    }
}
