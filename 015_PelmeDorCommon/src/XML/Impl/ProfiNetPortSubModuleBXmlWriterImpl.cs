/*
 * Turns JSON port views into "Port" XML elements, each with a "General" child and a "PortOptions"
 * child. Before converting, the list overload numbers the entries by writing OrderNumber (starting
 * at 0) and PortNumber (starting at 1) into each input token, so the caller's JArray is changed.
 * The single-token overload then reads PortNumber back as the PortNumber attribute. Flags here are
 * written as "true" or "false", not the "1"/"0" used by the PortSubModule writer. Elements are
 * returned unattached, and an empty result is returned as null.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Collections.Generic;
using System.Xml;

namespace PelmeDor.Common.XML.Impl
{
    /// <summary>
    /// PROFINET端口子模块节点书写实现
    /// B写入模式
    /// </summary>
    [AppServiceAttribute(Name = "ProfiNetPortSubModuleBXmlWriter", Type = typeof(IProfiNetPortSubModuleBXmlWriter))]
    public class ProfiNetPortSubModuleBXmlWriterImpl : IProfiNetPortSubModuleBXmlWriter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <see cref="PelmeDor.Common.XML.IProfiNetPortSubModuleBXmlWriter"/>
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray moduleJArray)
        {
            log.Debug("将PROFINET端口子模块视图列表转化为PROFINET端口子模块节点列表");
            List<XmlNode> nodeList = null;
            // A null or empty array leaves nodeList null, and that null is what the method
            // returns.
            if (null != moduleJArray && moduleJArray.Count >= 1)
            {
                nodeList = new List<XmlNode>();
                int orderNumber = 0;
                foreach (JToken moduleJToken in moduleJArray)
                {
                    // This writes into the caller's token. The third entry, for example, gets
                    // OrderNumber 2 and PortNumber 3.
                    moduleJToken["OrderNumber"] = orderNumber;
                    // temp is taken before the increment, so PortNumber is always one more than
                    // OrderNumber for the same entry.
                    int temp = orderNumber + 1;
                    moduleJToken["PortNumber"] = temp;
                    orderNumber++;
                    // The single-token overload reads PortNumber from the token that was just
                    // updated, so the numbering is in place before conversion.
                    XmlNode moduleNode = ToNode(doc, parentNode, moduleJToken);
                    if (null != moduleNode)
                    {
                        nodeList.Add(moduleNode);
                    }

                }
            }
            log.Debug("转化完成");
            // The result is null rather than an empty list when nothing was produced, so callers
            // must check for null.
            if (null != nodeList && nodeList.Count > 0)
            {
                return nodeList;
            }
            return null;
        }

        /// <see cref="PelmeDor.Common.XML.IProfiNetPortSubModuleBXmlWriter"/>
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken moduleJToken)
        {
            log.Debug("将PROFINET端口子模块视图转化为PROFINET端口子模块节点...");
            // The element belongs to doc but is not appended anywhere; the caller decides where it
            // goes.
            XmlNode moduleNode = doc.CreateElement("Port");
            // Value<string> converts the integer set by the list overload, so 3 becomes "3". A
            // direct call to this overload needs PortNumber already present in the token.
            string portNumber = moduleJToken.Value<string>("PortNumber");
            XmlAttribute portNumberAttr = doc.CreateAttribute("PortNumber");
            portNumberAttr.Value = portNumber;
            moduleNode.Attributes.Append(portNumberAttr);
            string gsdId = moduleJToken.Value<string>("GSDId");
            XmlAttribute gsdRefIDAttr = doc.CreateAttribute("GSDRefID");
            gsdRefIDAttr.Value = gsdId;
            moduleNode.Attributes.Append(gsdRefIDAttr);
            // PositionName is written as the SubslotNumber attribute.
            string positionName = moduleJToken.Value<string>("PositionName");
            XmlAttribute subslotNumberAttr = doc.CreateAttribute("SubslotNumber");
            subslotNumberAttr.Value = positionName;
            moduleNode.Attributes.Append(subslotNumberAttr);
            // General holds the naming data: Name from Name, and Comment from Description.
            XmlNode generalNode = doc.CreateElement("General");
            string name = moduleJToken.Value<string>("Name");
            XmlAttribute nameAttr = doc.CreateAttribute("Name");
            nameAttr.Value = name;
            generalNode.Attributes.Append(nameAttr);
            string description = moduleJToken.Value<string>("Description");
            XmlAttribute commentAttr = doc.CreateAttribute("Comment");
            commentAttr.Value = description;
            generalNode.Attributes.Append(commentAttr);
            moduleNode.AppendChild(generalNode);
            // PortOptions collects the link settings: TransmissionRate plus the two flags.
            XmlNode portOptionsNode = doc.CreateElement("PortOptions");
            string transmissionRate = moduleJToken.Value<string>("TransmissionRate");
            XmlAttribute transmissionRateAttr = doc.CreateAttribute("TransmissionRate");
            transmissionRateAttr.Value = transmissionRate;
            portOptionsNode.Attributes.Append(transmissionRateAttr);
            bool monitor = moduleJToken.Value<bool>("Monitor");
            XmlAttribute monitorAttr = doc.CreateAttribute("Monitor");
            // The textual form is used here, so Monitor true gives Monitor="true".
            monitorAttr.Value = (monitor ? "true" : "false");
            portOptionsNode.Attributes.Append(monitorAttr);
            bool enableAutonegotiation = moduleJToken.Value<bool>("EnableAutonegotiation");
            XmlAttribute enableAutonegotiationAttr = doc.CreateAttribute("EnableAutonegotiation");
            enableAutonegotiationAttr.Value = (enableAutonegotiation ? "true" : "false");
            portOptionsNode.Attributes.Append(enableAutonegotiationAttr);
            moduleNode.AppendChild(portOptionsNode);
            log.Debug("转化完成");
            return moduleNode;
        }
    }
}
