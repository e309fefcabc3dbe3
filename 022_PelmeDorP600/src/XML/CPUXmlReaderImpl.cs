/*
 * Converts a device XML node into a JObject by reading its CPU, OPC_UA, ETH, COM, MB_SLAVE,
 * enabled ProfiNet CPU and type-2 LOC children in that order. Scalar attributes are copied
 * directly, with "1" flags turned into booleans, while the port lists and sub-sections are passed
 * to injected readers. A key is added only when its source is present and its reader yields a
 * result, so consumers must treat every key as optional. The keys produced are the ones
 * CPUXmlWriterImpl reads when it turns the token back into XML.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System.Xml;
using PelmeDor.Common.XML;

namespace PelmeDor.P600.XML
{
    /// <summary>
    /// CPU节点xml反序列化器
    /// </summary>
    [AppService(Name = "CPUXmlReader", Type = typeof(ICPUXmlReader))]
    public class CPUXmlReaderImpl : ICPUXmlReader
    {
        [AppResource("ETHPortXmlReader")]
        public IETHPortXmlReader ETHXmlReader;

        [AppResource("COMPortXmlReader")]
        public ICOMPortXmlReader COMXmlReader;

        [AppResource("MBSXmlReader")]
        public IMBSXmlReader MBSXmlReader;

        [AppResource("ProfiNetCPUAXmlReader")]
        public IProfiNetCPUAXmlReader ProfiNetCPUXmlReader;

        [AppResource("LOCXmlReader")]
        public ILOCXmlReader LOCXmlReader;

        public JToken ToView(XmlNode deviceNode)
        {
            JToken deviceToken = new JObject();

            //CPU节点
            var cpuNode = deviceNode.SelectSingleNode("CPU");
            // Null is returned in only two cases: there is no CPU child, or the type attribute
            // does not start with PU6. Any other missing part just leaves its key out.
            if (cpuNode != null)
            {
                //CPU类型
                var typeAttribute = cpuNode.Attributes["type"];
                // A CPU element with no type attribute is still accepted and simply gets no
                // DeviceType key.
                if (typeAttribute != null)
                {
                    var deviceType = typeAttribute.Value;
                    if (deviceType != null)
                    {
                        if (!deviceType.StartsWith("PU6"))
                            return null;
                    }
                    deviceToken["DeviceType"] = deviceType;
                }

                //CPU名称
                var nameAttribute = cpuNode.Attributes["name"];
                if (nameAttribute != null)
                {
                    deviceToken["Name"] = nameAttribute.Value;
                }

                //是否冗余
                var redundanceAttribute = cpuNode.Attributes["redu"];
                if (redundanceAttribute != null)
                {
                    var redu = redundanceAttribute.Value;
                    // Only the exact value "1" means true: redu="1" gives true, while "0", "true"
                    // or "" give false.
                    deviceToken["Redundance"] = redu == "1";
                }

                //站描述
                var descriptionAttribute = cpuNode.Attributes["description"];
                if (descriptionAttribute != null)
                {
                    deviceToken["Description"] = descriptionAttribute.Value;
                }
            }
            else
                return null;

            //OPC节点
            var opcNode = deviceNode.SelectSingleNode("OPC_UA");
            if (opcNode != null)
            {
                //是否启用OPC UA
                var enableAttribute = opcNode.Attributes["enable"];
                if (enableAttribute != null)
                {
                    var enable = enableAttribute.Value;
                    deviceToken["OPCUAEnable"] = enable == "1";
                }

                //OPC UA端口
                var portAttribute = opcNode.Attributes["port"];
                if (portAttribute != null)
                {
                    // The port is kept as a string and is not checked as a number.
                    deviceToken["OPCUAPort"] = portAttribute.Value;
                }
            }

            //ETH接口列表
            var ethPortNodeList = deviceNode.SelectNodes("ETH");
            if (ethPortNodeList != null && ethPortNodeList.Count > 0)
            {
                var ethPortList = ETHXmlReader.ToView(ethPortNodeList);
                if (ethPortList != null && ethPortList.Count > 0)
                {
                    deviceToken["ETHList"] = ethPortList;
                }
            }

            //COM接口列表
            var comPortNodeList = deviceNode.SelectNodes("COM");
            if (comPortNodeList != null && comPortNodeList.Count > 0)
            {
                var comPortList = COMXmlReader.ToView(comPortNodeList);
                // COMPortXmlReaderImpl returns null rather than an empty array when nothing
                // converts, so this null check is what keeps COMList out in that case.
                if (comPortList != null && comPortList.Count > 0)
                {
                    deviceToken["COMList"] = comPortList;
                }
            }

            //MBS节点
            var mbsNode = deviceNode.SelectSingleNode("MB_SLAVE");
            if (mbsNode != null)
            {
                var mbsToken = MBSXmlReader.ToView(mbsNode);
                if (mbsToken != null)
                    deviceToken["MBS"] = mbsToken;
            }

            //ProfiNetCPU节点
            var profiNetNode = deviceNode.SelectSingleNode("ProfiNet[@enable='1']/CPU");
            // The XPath picks the CPU child of a ProfiNet element only when that element has
            // enable='1'. A disabled or missing ProfiNet element leaves the key out.
            if (profiNetNode != null)
            {
                var profiNetToken = ProfiNetCPUXmlReader.ToView(profiNetNode);
                if (profiNetToken != null)
                    deviceToken["ProfiNet"] = profiNetToken;
            }

            //LOC节点
            var locNode = deviceNode.SelectSingleNode("LOC[@type='2']");
            // Only a LOC element with type='2' is read; LOC elements of other types are ignored.
            if (locNode != null)
            {
                var locToken = LOCXmlReader.ToView(locNode);
                if (locToken != null)
                    deviceToken["LOC"] = locToken;
            }

            return deviceToken;
        }
    }
}
