/*
 * Converts a device XML node into a JSON view of a CPU. It reads the CPU child's attributes and
 * the OPC_UA settings. The ETH, COM, MB_SLAVE, enabled ProfiNet CPU and LOC children are handed to
 * injected readers, and each result is attached only when it is non-null and non-empty. Keys come
 * from nameof on the view model, so they match its property names. A missing CPU child, or a type
 * attribute not starting with "PU7", yields null instead of a partial view.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Xml;
using PelmeDor.Common.XML;
using PelmeDor.P700.XML.CPU;

namespace PelmeDor.P700.XML
{
    [AppService(Names = new string[] { "CPUXmlReader" }, Types = new Type[] { typeof(ICPUXmlReader) })]
    public class CPUXmlReaderImpl : ICPUXmlReader
    {

        [AppResource("ETHPortXmlReader")]
        public IETHPortXmlReader ETHXmlReader;

        [AppResource("COMPortXmlReader")]
        public ICOMPortXmlReader COMXmlReader;

        [AppResource("MBSXmlReader")]
        public PelmeDor.Common.XML.IMBSXmlReader MBSXmlReader;

        [AppResource("ProfiNetCPUAXmlReader")]
        public IProfiNetCPUAXmlReader ProfiNetCPUXmlReader;

        [AppResource("SlaveDeviceXmlReader")]
        public ISlaveDeviceXmlReader SlaveDeviceXmlReader;

        // Returns null only in the two CPU-check cases. Otherwise it returns an object that may
        // hold just some of the keys, depending on which attributes and children exist.
        public JToken ToView(XmlNode deviceNode)
        {
            JToken jToken = new JObject();
            XmlNode xmlNode = deviceNode.SelectSingleNode("CPU");
            XmlNodeList nodeList;

            XmlNode slotNode;
            if (xmlNode != null)
            {
                XmlAttribute xmlAttribute = xmlNode.Attributes["type"];
                if (xmlAttribute != null)
                {
                    string value = xmlAttribute.Value;
                    // Example: type="PU710" passes and is stored as DeviceType, while type="AI710"
                    // returns null at once. A device with no type attribute is not rejected.
                    if (value != null && !value.StartsWith("PU7"))
                    {
                        return null;
                    }
                    jToken[nameof(ICPUXmlReader.ViewModel.DeviceType)] = value;
                }
                xmlAttribute = xmlNode.Attributes["name"];
                if (xmlAttribute != null)
                {
                    jToken[nameof(ICPUXmlReader.ViewModel.Name)] = xmlAttribute.Value;
                }
                xmlAttribute = xmlNode.Attributes["redu"];
                if (xmlAttribute != null)
                {
                    string value = xmlAttribute.Value;
                    // Only the exact text "1" means redundant. "0", "true" or any other text
                    // becomes false.
                    jToken[nameof(ICPUXmlReader.ViewModel.Redundance)] = value == "1";
                }
                xmlAttribute = xmlNode.Attributes["description"];
                if (xmlAttribute != null)
                {
                    jToken[nameof(ICPUXmlReader.ViewModel.Description)] = xmlAttribute.Value;
                }
            }
            else
            {

                return null;
            }
            // OPC_UA is optional. Its enable flag follows the same "1"-only rule, and its port is
            // kept as a string rather than parsed.
            slotNode = deviceNode.SelectSingleNode("OPC_UA");
            if (slotNode != null)
            {
                XmlAttribute xmlAttribute = slotNode.Attributes["enable"];
                if (xmlAttribute != null)
                {
                    var enable = xmlAttribute.Value;
                    jToken[nameof(ICPUXmlReader.ViewModel.OPCUAEnable)] = (enable == "1" ? true : false);
                }
                xmlAttribute = slotNode.Attributes["port"];
                if (xmlAttribute != null)
                {
                    jToken[nameof(ICPUXmlReader.ViewModel.OPCUAPort)] = xmlAttribute.Value;
                }
            }


            // The sub-reader receives the whole node list. A null or empty result leaves ETHList
            // absent instead of storing an empty array.
            nodeList = deviceNode.SelectNodes("ETH");
            if (nodeList != null && nodeList.Count > 0)
            {
                var arrayJson = ETHXmlReader.ToView(nodeList);
                if (arrayJson != null && arrayJson.Count > 0)
                {
                    jToken[nameof(ICPUXmlReader.ViewModel.ETHList)] = arrayJson;
                }
            }

            nodeList = deviceNode.SelectNodes("COM");
            if (nodeList != null && nodeList.Count > 0)
            {
                var arrayJson = COMXmlReader.ToView(nodeList);
                if (arrayJson != null && arrayJson.Count > 0)
                {
                    jToken[nameof(ICPUXmlReader.ViewModel.COMList)] = arrayJson;
                }
            }

            // Only the first MB_SLAVE child is read.
            slotNode = deviceNode.SelectSingleNode("MB_SLAVE");
            if (slotNode != null)
            {
                var jObj = MBSXmlReader.ToView(slotNode);
                if (jObj != null)
                {
                    jToken[nameof(ICPUXmlReader.ViewModel.MBS)] = jObj;
                }
            }

            // The XPath picks the CPU child of the first ProfiNet element whose enable is '1'. A
            // ProfiNet element with any other enable value contributes nothing.
            slotNode = deviceNode.SelectSingleNode("ProfiNet[@enable='1']/CPU");
            if (slotNode != null)
            {
                var jObj = ProfiNetCPUXmlReader.ToView(slotNode);
                if (jObj != null)
                {
                    jToken[nameof(ICPUXmlReader.ViewModel.ProfiNet)] = jObj;
                }
            }

            // LOC children become SlaveList, with the same rule of skipping null or empty results.
            nodeList = deviceNode.SelectNodes("LOC");
            if (nodeList != null && nodeList.Count > 0)
            {
                var arrayJson = SlaveDeviceXmlReader.ToView(nodeList);
                if (arrayJson != null && arrayJson.Count > 0)
                {
                    jToken[nameof(ICPUXmlReader.ViewModel.SlaveList)] = arrayJson;
                }
            }

            return jToken;
        }
    }
}
