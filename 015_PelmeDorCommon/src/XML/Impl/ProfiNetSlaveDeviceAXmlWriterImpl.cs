/*
 * Turns JSON device views into "Slave" XML elements. The list overload gives each device a running
 * OrderNumber from 0, written into the caller's token, and the single-token overload emits it as
 * the slot attribute. Header attributes come from PNName, PositionName, FileName and GSDId. Child
 * content is then built in a fixed order: ETH, Interface, the system submodule hub, submodules,
 * then modules. Each part goes to its own writer field, and its nodes are appended to the Slave
 * element in that order.
 */
using Mimevan.Tools.App;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Collections.Generic;
using System.Xml;

namespace PelmeDor.Common.XML.Impl
{
    /// <summary>
    /// PROFINET从站设备节点书写实现
    /// A书写模式
    /// </summary>
    [AppServiceAttribute(Name = "ProfiNetSlaveDeviceAXmlWriter", Type = typeof(IProfiNetSlaveDeviceAXmlWriter))]
    public class ProfiNetSlaveDeviceAXmlWriterImpl : IProfiNetSlaveDeviceAXmlWriter
    {
        /// <summary>
        /// Static logger used only for debug tracing.
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Used only when the device token has an ETH value.
        /// </summary>
        [AppResourceAttribute("ProfiNetSlaveETHPortAXmlWriter")]
        public IProfiNetSlaveETHPortAXmlWriter ETHXmlWriter;

        /// <summary>
        /// Used only when the device token has an Interface value.
        /// </summary>
        [AppResourceAttribute("ProfiNetSlaveInterfaceAXmlWriter")]
        public IProfiNetSlaveInterfaceAXmlWriter InterfaceXmlWriter;

        /// <summary>
        /// Called when a SystemSubModuleHub value exists; its return value is not appended here.
        /// </summary>
        [AppResourceAttribute("ProfiNetSystemSubModuleHubAXmlWriter")]
        public IProfiNetSystemSubModuleHubAXmlWriter SystemSubModuleHubXmlWriter;

        /// <summary>
        /// Produces the SubModule nodes for the SubModuleList array.
        /// </summary>
        [AppResourceAttribute("ProfiNetSubModuleAXmlWriter")]
        public IProfiNetSubModuleAXmlWriter SubModuleXmlWriter;

        /// <summary>
        /// Produces the Module nodes for the ModuleList array.
        /// </summary>
        [AppResourceAttribute("ProfiNetModuleAXmlWriter")]
        public IProfiNetModuleAXmlWriter ModuleXmlWriter;

        /// <see cref="PelmeDor.Common.XML.IProfiNetSlaveDeviceAXmlWriter"/>
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray deviceJArray)
        {
            log.Debug("将PROFINET设备视图列表转化为PROFINET设备节点列表...");
            List<XmlNode> nodeList = null;
            // A null or empty array leaves nodeList null, and that null is returned.
            if (null != deviceJArray && deviceJArray.Count >= 1)
            {
                nodeList = new List<XmlNode>();
                int orderNumber = 0;
                foreach (JToken deviceJToken in deviceJArray)
                {
                    // This mutates the input token. With three devices, they receive OrderNumber
                    // 0, 1 and 2, which become slot "0", "1" and "2".
                    deviceJToken["OrderNumber"] = orderNumber;
                    orderNumber++;
                    XmlNode node = ToNode(doc, parentNode, deviceJToken);
                    if (null != node)
                    {
                        nodeList.Add(node);
                    }

                }
            }
            log.Debug("转化完成");
            // The result is null rather than an empty list, so callers must handle null.
            if (null != nodeList && nodeList.Count > 0)
            {
                return nodeList;
            }
            return null;
        }

        /// <see cref="PelmeDor.Common.XML.IProfiNetSlaveDeviceAXmlWriter"/>
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken deviceJToken)
        {
            log.Debug("将PROFINET设备视图转化为PROFINET设备节点...");
            // The Slave element is created detached; the caller attaches the returned node.
            XmlNode deviceNode = doc.CreateElement("Slave");
            string pnName = deviceJToken.Value<string>("PNName");
            XmlAttribute nameAttr = doc.CreateAttribute("name");
            nameAttr.Value = pnName;
            deviceNode.Attributes.Append(nameAttr);
            string positionName = deviceJToken.Value<string>("PositionName");
            XmlAttribute idAttr = doc.CreateAttribute("id");
            idAttr.Value = positionName;
            deviceNode.Attributes.Append(idAttr);
            string filename = deviceJToken.Value<string>("FileName");
            XmlAttribute fileAttr = doc.CreateAttribute("file");
            fileAttr.Value = filename;
            deviceNode.Attributes.Append(fileAttr);
            string gsdID = deviceJToken.Value<string>("GSDId");
            XmlAttribute gsdIdAttr = doc.CreateAttribute("gsd_id");
            gsdIdAttr.Value = gsdID;
            deviceNode.Attributes.Append(gsdIdAttr);
            // Value<string> converts the integer OrderNumber to text, so 1 becomes "1". A direct
            // call without the list overload relies on the token already holding OrderNumber.
            string orderNumber = deviceJToken.Value<string>("OrderNumber");
            XmlAttribute slotAttr = doc.CreateAttribute("slot");
            slotAttr.Value = orderNumber;
            deviceNode.Attributes.Append(slotAttr);
            JToken ethJToken = deviceJToken["ETH"];
            if (null != ethJToken)
            {
                // Child writers receive deviceNode as their parent, but appending is done here,
                // based on what they return.
                XmlNode ethNode = ETHXmlWriter.ToNode(doc, deviceNode, ethJToken);
                if (null != ethNode)
                {
                    deviceNode.AppendChild(ethNode);
                }
            }
            JToken interfaceJToken = deviceJToken["Interface"];
            if (null != interfaceJToken)
            {
                XmlNode interfaceNode = InterfaceXmlWriter.ToNode(doc, deviceNode, interfaceJToken);
                if (null != interfaceNode)
                {
                    deviceNode.AppendChild(interfaceNode);
                }
            }
            // Nothing from the hub writer is appended by this method. Only what that writer does
            // itself with deviceNode reaches the tree.
            JToken systemSubModuleHubJToken = deviceJToken["SystemSubModuleHub"];
            if (null != systemSubModuleHubJToken)
            {
                SystemSubModuleHubXmlWriter.ToNode(doc, deviceNode, systemSubModuleHubJToken);
            }

            // The "as JArray" cast turns a missing or non-array value into null, and the block is
            // then skipped.
            JArray subModuleJArray = deviceJToken["SubModuleList"] as JArray;
            if (null != subModuleJArray && subModuleJArray.Count > 0)
            {
                List<XmlNode> nodeList = SubModuleXmlWriter.ToNode(doc, deviceNode, subModuleJArray);
                if (null != nodeList && nodeList.Count > 0)
                {
                    // Submodule nodes are appended before module nodes, which fixes their order
                    // among the Slave's children.
                    foreach(XmlNode node in nodeList)
                    {
                        deviceNode.AppendChild(node);
                    }
                }
            }
            JArray moduleJArray = deviceJToken["ModuleList"] as JArray;
            if (null != moduleJArray && moduleJArray.Count > 0)
            {
                List<XmlNode> nodeList = ModuleXmlWriter.ToNode(doc, deviceNode, moduleJArray);
                if (null != nodeList && nodeList.Count > 0)
                {
                    foreach (XmlNode node in nodeList)
                    {
                        deviceNode.AppendChild(node);
                    }
                }
            }
            log.Debug("转化完成");
            return deviceNode;
        }
    }
}
