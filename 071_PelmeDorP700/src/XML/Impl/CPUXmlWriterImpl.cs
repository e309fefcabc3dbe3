/*
 * Builds the XML for a CPU configuration from a JSON device token. Everything goes under a new
 * Root_Node element: CPU and OPC_UA elements first, then ETH and COM ports, MBS, ProfiNet and DP
 * nodes, slave devices, and finally a VARIABLE element, in that order. Each section after OPC_UA
 * is produced by an injected writer and is skipped when its key is missing, not an array where one
 * is expected, or empty. The writers return nodes that this method appends itself. The finished
 * Root_Node is returned without being attached to parentNode, so the caller must place it.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System.Xml;
using PelmeDor.Common.XML;
using PelmeDor.P700.XML.CPU;

namespace PelmeDor.P700.XML.Impl
{
    #region CPU配置的解析与反解析

    [AppService(
  Names = new string[] { "CPUXmlWriter" },
  Types = new System.Type[] { typeof(ICPUXmlWriter) })]
    public class CPUXmlWriterImpl : ICPUXmlWriter
    {
        [AppResource("ETHPortXmlWriter")]
        public IETHPortXmlWriter ETHXmlWriter;

        [AppResource("COMPortXmlWriter")]
        public ICOMPortXmlWriter COMXmlWriter;

        [AppResource("MBSXmlWriter")]
        public IMBSXmlWriter MBSXmlWriter;

        [AppResource("ProfiNetCPUAXmlWriter")]
        public IProfiNetCPUAXmlWriter ProfiNetCPUAXmlWriter;

        [AppResource("DPConfigXmlWriter")]
        public IDPConfigXmlWriter DPConfigXmlWriter;

        [AppResource("SlaveDeviceXmlWriter")]
        public ISlaveDeviceXmlWriter SlaveDeviceXmlWriter;
        [AppResource("UserVariableGroupXmlWriter")]
        public IUserVariableGroupXmlWriter UserVariableGroupXmlWriter;

        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken deviceJToken)
        {
            // Child elements appear in the output in exactly the order they are appended below, so
            // reordering these blocks changes the document layout.
            XmlNode node = doc.CreateElement("Root_Node");
            #region  CPU参数


            XmlNode cpuNode = doc.CreateElement("CPU");
            XmlAttribute cpuType = doc.CreateAttribute("type");
            cpuType.Value = deviceJToken.Value<string>("DeviceType");
            cpuNode.Attributes.Append(cpuType);

            XmlAttribute cpuName = doc.CreateAttribute("name");
            cpuName.Value = deviceJToken.Value<string>("Name");
            cpuNode.Attributes.Append(cpuName);

            // Value<bool> yields false when the key is absent, so a missing Redundance is written
            // as redu="0".
            bool enableRedu = deviceJToken.Value<bool>("Redundance");
            XmlAttribute cpuRedu = doc.CreateAttribute("redu");
            cpuRedu.Value = enableRedu ? "1" : "0";
            cpuNode.Attributes.Append(cpuRedu);

            XmlAttribute cpuDesp = doc.CreateAttribute("description");
            // Name and Description pass through as strings, and Value<string> also converts
            // numeric tokens, so a number 5 becomes "5".
            cpuDesp.Value = deviceJToken.Value<string>("Description");
            cpuNode.Attributes.Append(cpuDesp);



            node.AppendChild(cpuNode);



            #endregion


            #region OPC-UA


            XmlNode opcua = doc.CreateElement("OPC_UA");
            // The OPC_UA element is always written, even when OPC UA is disabled. In that case it
            // carries enable="0" and whatever port value the token holds.
            bool enableOpcUa = deviceJToken.Value<bool>("OPCUAEnable");
            XmlAttribute opcEnable = doc.CreateAttribute("enable");
            opcEnable.Value = enableOpcUa ? "1" : "0";
            opcua.Attributes.Append(opcEnable);

            XmlAttribute opcPort = doc.CreateAttribute("port");
            opcPort.Value = deviceJToken.Value<string>("OPCUAPort");
            opcua.Attributes.Append(opcPort);

            node.AppendChild(opcua);


            #endregion

            // The "as JArray" cast gives null both for a missing key and for a non-array value, so
            // either case skips the ETH section.
            var ethJArray = deviceJToken["ETHList"] as JArray;
            if (ethJArray != null && ethJArray.Count > 0)
            {
                // The writer receives Root_Node as a parent argument, but the returned nodes are
                // appended here. A null or empty result adds nothing.
                var nodes = ETHXmlWriter.ToNode(doc, node, ethJArray);
                if (nodes != null && nodes.Count > 0)
                {
                    foreach (var xn in nodes)
                    {
                        node.AppendChild(xn);
                    }
                }

            }
            var comPortList = deviceJToken["COMList"] as JArray;
            if (comPortList != null && comPortList.Count > 0)
            {
                var xmlNodeList = COMXmlWriter.ToNode(doc, node, comPortList);
                if (xmlNodeList != null && xmlNodeList.Count > 0)
                {
                    foreach (var xn in xmlNodeList)
                    {
                        node.AppendChild(xn);
                    }
                }
            }

            #region MBS 服务器参数
            // MBS, ProfiNet and DP are single objects rather than arrays. The writer's single node
            // is appended only when it is non-null.
            var mbsToken = deviceJToken["MBS"];
            if (mbsToken != null)
            {
                var cNode = MBSXmlWriter.ToNode(doc, node, mbsToken);

                if (cNode != null)
                {
                    node.AppendChild(cNode);
                }

            }

            #endregion

            #region Profinet

            var profiNetCPUA = deviceJToken["ProfiNet"];
            if (profiNetCPUA != null)
            {
                var cNode = ProfiNetCPUAXmlWriter.ToNode(doc, node, profiNetCPUA);

                if (cNode != null)
                {
                    node.AppendChild(cNode);
                }

            }

            #endregion

            #region DP

            var dPConfigToken = deviceJToken["DPConfig"];
            if (dPConfigToken != null)
            {
                var cNode = DPConfigXmlWriter.ToNode(doc, node, dPConfigToken);

                if (cNode != null)
                {
                    node.AppendChild(cNode);
                }

            }

            #endregion


            // Slave devices are written after the DP section, one node per entry returned by
            // SlaveDeviceXmlWriter.
            var slaveJArray = deviceJToken["SlaveList"] as JArray;
            if (slaveJArray != null && slaveJArray.Count > 0)
            {
                var nodes = SlaveDeviceXmlWriter.ToNode(doc, node, slaveJArray);
                if (nodes != null && nodes.Count > 0)
                {
                    foreach (var xn in nodes)
                    {
                        node.AppendChild(xn);
                    }
                }

            }


            // VARIABLE is appended whenever UserVariableList exists, even if both sub-lists are
            // missing or empty, which produces an empty VARIABLE element.
            var userVaribaleTokens = deviceJToken["UserVariableList"];
            if (userVaribaleTokens != null)
            {
                var varibelNode = doc.CreateElement("VARIABLE");
                //全局
                var globlArray = userVaribaleTokens["GlobalVariableList"] as JArray;
                if (globlArray != null && globlArray.Count > 0)
                {
                    // The GLOBLE wrapper is created only for a non-empty global list. Group nodes
                    // are built with it as parent and then appended into it.
                    var glblNode = doc.CreateElement("GLOBLE");

                    var groupNodes = UserVariableGroupXmlWriter.ToNode(doc, glblNode, globlArray);

                    if (groupNodes != null && groupNodes.Count > 0)
                    {
                        foreach (var gn in groupNodes)
                        {
                            glblNode.AppendChild(gn);
                        }
                    }

                    varibelNode.AppendChild(glblNode);
                }

                //局部
                var localArray = userVaribaleTokens["LocalVariableList"] as JArray;
                if (localArray != null && localArray.Count > 0)
                {
                    // Local variable groups use the same writer as the global ones but are wrapped
                    // in a LOCAL element, which is appended after GLOBLE.
                    var lcblNode = doc.CreateElement("LOCAL");

                    var groupNodes = UserVariableGroupXmlWriter.ToNode(doc, lcblNode, localArray);

                    if (groupNodes != null && groupNodes.Count > 0)
                    {
                        foreach (var gn in groupNodes)
                        {
                            lcblNode.AppendChild(gn);
                        }
                    }

                    varibelNode.AppendChild(lcblNode);
                }

                node.AppendChild(varibelNode);

            }

            return node;
        }
    }

    #endregion


}
