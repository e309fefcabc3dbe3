/*
 * Converts the device JSON back into XML as a new Root_Node element. In order, it holds the CPU
 * element, an OPC_UA element, then the ETH, COM, MBS, ProfiNet, LOC and user-variable fragments
 * produced by injected writers. The CPU and OPC_UA elements are always written with all their
 * attributes. Each other fragment is added only when its key is present and its writer returns
 * something. The root is returned without being attached anywhere, so the caller must insert it
 * into the document.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System.Xml;
using PelmeDor.Common;
using PelmeDor.Common.XML;

namespace PelmeDor.P600.XML.Impl
{
    /// <summary>
    /// CPU节点xml序列化器
    /// </summary>
    [AppService(Name = "CPUXmlWriter", Type = typeof(ICPUXmlWriter))]
    public class CPUXmlWriterImpl : ICPUXmlWriter
    {
        /// <summary>
        /// 系统变量序列化器
        /// </summary>
        [AppResource("SystemVariableXmlWriter")]
        public ISystemVariableXmlWriter SystemVariableXmlWriter;

        /// <summary>
        /// ETH接口列表序列化器
        /// </summary>
        [AppResource("ETHPortXmlWriter")]
        public IETHPortXmlWriter ETHXmlWriter;

        /// <summary>
        /// COM接口列表序列化器
        /// </summary>
        [AppResource("COMPortXmlWriter")]
        public ICOMPortXmlWriter COMXmlWriter;

        /// <summary>
        /// MBS节点序列化器
        /// </summary>
        [AppResource("MBSXmlWriter")]
        public IMBSXmlWriter MBSXmlWriter;

        /// <summary>
        /// ProfiNetCPU节点序列化器
        /// </summary>
        [AppResource("ProfiNetCPUAXmlWriter")]
        public IProfiNetCPUAXmlWriter ProfiNetCPUAXmlWriter;

        /// <summary>
        /// LOC节点序列化器
        /// </summary>
        [AppResource("LOCXmlWriter")]
        public ILOCXmlWriter LOCXmlWriter;

        /// <summary>
        /// 用户变量序列化器
        /// </summary>
        [AppResource("UserVariableListXmlWriter")]
        public IUserVariableListXmlWriter UserVariableListXmlWriter;

        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken deviceJToken)
        {
            var rootElement = doc.CreateElement("Root_Node");
            // parentElement is the same element as rootElement. The sub-writers receive it as
            // their parent, but their results are appended here, so this method fixes the order of
            // the children.
            var parentElement = rootElement;

            var cpuElement = doc.CreateElement("CPU");
            XmlAttribute typeAttribute = doc.CreateAttribute("type");
            typeAttribute.Value = deviceJToken.Value<string>("DeviceType");
            cpuElement.Attributes.Append(typeAttribute);
            XmlAttribute nameAttribute = doc.CreateAttribute("name");
            nameAttribute.Value = deviceJToken.Value<string>("Name");
            cpuElement.Attributes.Append(nameAttribute);
            // Value<bool> on a missing key gives false, so a device with no Redundance key is
            // written as redu="0". true gives "1", which matches the reader's "1" test.
            var redundance = deviceJToken.Value<bool>("Redundance");
            XmlAttribute redunAttribute = doc.CreateAttribute("redu");
            redunAttribute.Value = redundance ? "1" : "0";
            cpuElement.Attributes.Append(redunAttribute);
            XmlAttribute descriptionAttribute = doc.CreateAttribute("description");
            descriptionAttribute.Value = deviceJToken.Value<string>("Description");
            cpuElement.Attributes.Append(descriptionAttribute);

            //系统变量片段，追加到CPU节点尾部
            var systemVariables = deviceJToken["SystemVariableList"] as JArray;
            // System variables go inside the CPU element, after its four attributes, not under the
            // root. The list is skipped when it is missing, is not a JArray, or is empty.
            if (systemVariables != null && systemVariables.Count > 0)
            {
                var systemVariablesNodeList = SystemVariableXmlWriter.ToNode(doc, cpuElement, systemVariables);
                if (systemVariablesNodeList != null && systemVariablesNodeList.Count > 0)
                {
                    foreach (var systemVariablesNode in systemVariablesNodeList)
                    {
                        cpuElement.AppendChild(systemVariablesNode);
                    }
                }
            }

            // The CPU element is appended only after its system-variable children are in place, so
            // it enters the root complete and as the first child.
            parentElement.AppendChild(cpuElement);

            //CPU对OPC的设置
            var opcUAElement = doc.CreateElement("OPC_UA");
            // The reader treats OPC_UA as optional, but the writer always emits it: a missing
            // OPCUAEnable is written as enable="0".
            var opcUAEnabled = deviceJToken.Value<bool>("OPCUAEnable");
            XmlAttribute enableAttribute = doc.CreateAttribute("enable");
            enableAttribute.Value = opcUAEnabled ? "1" : "0";
            opcUAElement.Attributes.Append(enableAttribute);
            XmlAttribute portAttribute = doc.CreateAttribute("port");
            // The port string is copied as it is, so a value read from port="4840" is written back
            // unchanged.
            portAttribute.Value = deviceJToken.Value<string>("OPCUAPort");
            opcUAElement.Attributes.Append(portAttribute);
            parentElement.AppendChild(opcUAElement);

            //ETH接口片段，追加到站节点尾部
            var ethPortList = deviceJToken["ETHList"] as JArray;
            if (ethPortList != null && ethPortList.Count > 0)
            {
                // The ETH writer can return several nodes, and each is appended to the root in the
                // order returned.
                var ethPortNodeList = ETHXmlWriter.ToNode(doc, parentElement, ethPortList);
                if (ethPortNodeList != null && ethPortNodeList.Count > 0)
                {
                    foreach (var ethPortNode in ethPortNodeList)
                    {
                        parentElement.AppendChild(ethPortNode);
                    }
                }
            }

            //COM接口片段，追加到站节点尾部
            var comPortList = deviceJToken["COMList"] as JArray;
            if (comPortList != null && comPortList.Count > 0)
            {
                var comPortNodeList = COMXmlWriter.ToNode(doc, parentElement, comPortList);
                if (comPortNodeList != null && comPortNodeList.Count > 0)
                {
                    foreach (var comPortNode in comPortNodeList)
                    {
                        parentElement.AppendChild(comPortNode);
                    }
                }
            }

            //MBS片段，追加到站节点尾部
            var mbsToken = deviceJToken["MBS"];
            // MBS, ProfiNet, LOC and UserVariableList are each a single token that produces at
            // most one node. A null token or a null node leaves that fragment out.
            if (mbsToken != null)
            {
                var mbsNode = MBSXmlWriter.ToNode(doc, parentElement, mbsToken);
                if (mbsNode != null)
                    parentElement.AppendChild(mbsNode);
            }

            //ProfiNetCPU片段，追加到站节点尾部
            var profiNetToken = deviceJToken["ProfiNet"];
            if (profiNetToken != null)
            {
                var profiNetNode = ProfiNetCPUAXmlWriter.ToNode(doc, parentElement, profiNetToken);
                if (profiNetNode != null)
                    parentElement.AppendChild(profiNetNode);
            }

            var locToken = deviceJToken["LOC"];
            if (locToken != null)
            {
                var locNode = LOCXmlWriter.ToNode(doc, parentElement, locToken);
                if (locNode != null)
                    parentElement.AppendChild(locNode);
            }

            // Neither UserVariableList nor SystemVariableList is produced by CPUXmlReaderImpl, so
            // a token built only by that reader writes neither fragment.
            var uvToken = deviceJToken["UserVariableList"];
            if (uvToken != null)
            {
                var uvNode = UserVariableListXmlWriter.ToNode(doc, parentElement, uvToken);
                if (uvNode != null)
                    parentElement.AppendChild(uvNode);
            }

            return rootElement;
        }
    }
}
