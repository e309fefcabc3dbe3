/*
 * Turns the device configuration XML returned by a remote controller into the JSON view that
 * CPURemoterImpl passes to its CPU adapter. ToView reads the CPU element's attributes itself and
 * hands the NET, COM, ProfiNet, LOC and CI elements to the injected readers, keeping only
 * non-empty results.
 */
namespace PelmeDor.P700.Remoter.Impl
{
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.Bus.Local;
    using Newtonsoft.Json.Linq;
    using System.Xml;
    using PelmeDor.P700.Remoter.CPU;

    /// <summary>
    /// Registered under RemoteCPUXmlReader, the name that CPURemoterImpl injects.
    /// </summary>
    [AppService(Names = new[] { "RemoteCPUXmlReader" }, Types = new[] { typeof(ICPUXmlReader) })]
    public class CPUXmlReaderImpl : ICPUXmlReader
    {
        [AppResource("RemoteETHPortXmlReader")]
        public IETHPortXmlReader ETHXmlReader;

        [AppResource("RemoteCOMPortXmlReader")]
        public ICOMPortXmlReader COMXmlReader;

        [AppResource("ProfiNetCPUAXmlReader")]
        public PelmeDor.Common.XML.IProfiNetCPUAXmlReader ProfiNetCPUXmlReader;

        [AppResource("RemoteLOCXmlReader")]
        public ILOCXmlReader LOCXmlReader;

        [AppResource("RemoteCI710SlaveDeviceXmlReader")]
        public ICI710SlaveDeviceXmlReader CI710XmlReader;

        /// <summary>
        /// XML Node 转 JToken 格式。
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public JToken ToView(XmlNode param)
        {
            // All XPath queries are relative to param (the document root when called from
            // CPURemoterImpl), so CPU, ProfiNet, LOC and CI must be its direct children. Missing
            // parts only leave keys out, and the result is an empty object when nothing matches.
            JToken d = new JObject();
            var cpuNode = param.SelectSingleNode("CPU");
            if (cpuNode != null)
            {
                // model fills both DeviceType and DeviceTypeName with the same text.
                var deviceTypeAttr = cpuNode.Attributes["model"];
                if (deviceTypeAttr != null)
                {
                    d["DeviceType"] = deviceTypeAttr.Value;
                    d["DeviceTypeName"] = deviceTypeAttr.Value;
                }
                var nameAttr = cpuNode.Attributes["name"];
                if (nameAttr != null)
                {
                    d["Name"] = nameAttr.Value;
                }
                var reduModeAttr = cpuNode.Attributes["redu_mode"];
                if (reduModeAttr != null)
                {
                    var reduModeVal = reduModeAttr.Value;
                    // Only the exact string "1" gives true; "0", "2" or an empty value give false,
                    // and a missing attribute leaves Redundance unset.
                    switch (reduModeVal)
                    {
                        case "1":
                            d["Redundance"] = true;
                            break;
                        default:
                            d["Redundance"] = false;
                            break;
                    }
                }
                var desAttr = cpuNode.Attributes["description"];
                if (desAttr != null)
                {
                    d["Description"] = desAttr.Value;
                }
                var argNode = cpuNode.SelectSingleNode("ARG");
                if (argNode != null)
                {
                    // All NET children of ARG go to the reader as one list, as do all COM children
                    // below. ETHList or COMList is set only when the reader returns at least one
                    // entry.
                    var ethNodeList = argNode.SelectNodes("NET");
                    if (ethNodeList != null && ethNodeList.Count > 0)
                    {
                        var ethj = ETHXmlReader.ToView(ethNodeList);
                        if (ethj != null && ethj.Count > 0)
                        {
                            d["ETHList"] = ethj;
                        }
                    }
                    var comNodeList = argNode.SelectNodes("COM");
                    if (comNodeList != null && comNodeList.Count > 0)
                    {
                        var comj = COMXmlReader.ToView(comNodeList);
                        if (comj != null && comj.Count > 0)
                        {
                            d["COMList"] = comj;
                        }
                    }
                }// End if (argNode != null)
            }// End if (cpuNode != null)
            // ------------------ ProfiNet --------------------
            var pnCPUNode = param.SelectSingleNode("ProfiNet[@enable='1']/CPU");
            // Read only when a ProfiNet child has enable exactly '1' and contains a CPU element;
            // that CPU element goes to the ProfiNet reader.
            if (pnCPUNode != null)
            {
                var pJToken = ProfiNetCPUXmlReader.ToView(pnCPUNode);
                if (pJToken != null)
                {
                    d["ProfiNet"] = pJToken;
                }
            }
            // ------------------ SlaveDeviceList --------------------
            var slaveJa = new JArray();
            // SlaveList puts the LOC entry first, then one entry per CI node in document order,
            // skipping null results. For example, one LOC and two CI nodes give a three-element
            // list. The key is left out when the list is empty.
            var locNode = param.SelectSingleNode("LOC");
            if (locNode != null)
            {
                var locJToken = LOCXmlReader.ToView(locNode);
                if (locJToken != null)
                {
                    slaveJa.Add(locJToken);
                }
            }
            var ciNodeList = param.SelectNodes("CI");
            if (ciNodeList != null && ciNodeList.Count > 0)
            {
                foreach (XmlNode ciNode in ciNodeList)
                {
                    var jt = CI710XmlReader.ToView(ciNode);
                    if (jt != null)
                    {
                        slaveJa.Add(jt);
                    }
                }
            }
            if (slaveJa.Count > 0)
            {
                d["SlaveList"] = slaveJa;
            }

            return d;
        }
    }
}
