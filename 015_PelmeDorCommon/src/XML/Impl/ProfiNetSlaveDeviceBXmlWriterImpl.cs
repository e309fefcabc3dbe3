/*
 * Turns JSON device views into "DecentralDevice" elements, with DeviceRefID taken from PNId. Each
 * device gets a General child holding Name, a fixed Author value and Comment from Description. The
 * Interface view goes to the B interface writer. The SubModuleList nodes are wrapped in a
 * generated Module element at slot 0, and the ModuleList nodes are appended after that. Unlike the
 * A writer, the list overload adds no numbering to the tokens, and an empty result is returned as
 * null.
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
    /// B写入模式
    /// </summary>
    [AppServiceAttribute(Name = "ProfiNetSlaveDeviceBXmlWriter", Type = typeof(IProfiNetSlaveDeviceBXmlWriter))]
    public class ProfiNetSlaveDeviceBXmlWriterImpl : IProfiNetSlaveDeviceBXmlWriter
    {
        /// <summary>
        /// Static logger used only for debug tracing.
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Converts the Interface value of a device token.
        /// </summary>
        [AppResourceAttribute("ProfiNetSlaveInterfaceBXmlWriter")]
        public IProfiNetSlaveInterfaceBXmlWriter InterfaceXmlWriter;
        /// <summary>
        /// Produces the submodule nodes that go into the generated slot-0 Module.
        /// </summary>
        [AppResourceAttribute("ProfiNetSubModuleBXmlWriter")]
        public IProfiNetSubModuleBXmlWriter SubModuleXmlWriter;
        /// <summary>
        /// Produces the Module nodes appended after the slot-0 Module.
        /// </summary>
        [AppResourceAttribute("ProfiNetModuleBXmlWriter")]
        public IProfiNetModuleBXmlWriter ModuleXmlWriter;

        /// <see cref="PelmeDor.Common.XML.IProfiNetSlaveDeviceBXmlWriter"/>
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray deviceJArray)
        {
            log.Debug("将PROFINET设备视图列表转化为PROFINET设备节点列表...");
            List<XmlNode> nodeList = null;
            // A null or empty array leaves nodeList null, and that null is returned.
            if (null != deviceJArray && deviceJArray.Count >= 1)
            {
                nodeList = new List<XmlNode>();
                foreach (JToken deviceJToken in deviceJArray)
                {
                    XmlNode node = ToNode(doc, parentNode, deviceJToken);
                    if (null != node)
                    {
                        nodeList.Add(node);
                    }
                }
            }
            log.Debug("转化完成");
            // Callers receive null instead of an empty list.
            if (null != nodeList && nodeList.Count > 0)
            {
                return nodeList;
            }
            return null;
        }


        /// <see cref="PelmeDor.Common.XML.IProfiNetSlaveDeviceBXmlWriter"/>
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken deviceJToken)
        {
            log.Debug("将PROFINET设备视图转化为PROFINET设备节点...");
            // The element is created detached, for the caller to attach.
            XmlNode deviceNode = doc.CreateElement("DecentralDevice");
            string pnId = deviceJToken.Value<string>("PNId");
            XmlAttribute deviceRefIDAttr = doc.CreateAttribute("DeviceRefID");
            deviceRefIDAttr.Value = pnId;
            deviceNode.Attributes.Append(deviceRefIDAttr);
            // Name and Description are read once here and reused by both the device's General node
            // and the slot-0 Module's General node.
            string name = deviceJToken.Value<string>("Name");
            string description = deviceJToken.Value<string>("Description");

            XmlNode generalNode = doc.CreateElement("General");
            XmlAttribute nameAttr = doc.CreateAttribute("Name");
            nameAttr.Value = name;
            generalNode.Attributes.Append(nameAttr);
            XmlAttribute authorAttr = doc.CreateAttribute("Author");
            // Author is a fixed literal and does not come from the token.
            authorAttr.Value = "Sytavik";
            generalNode.Attributes.Append(authorAttr);
            XmlAttribute commentAttr = doc.CreateAttribute("Comment");
            commentAttr.Value = description;
            generalNode.Attributes.Append(commentAttr);
            deviceNode.AppendChild(generalNode);
            // Despite the variable name, this reads the "Interface" key of the token.
            JToken ethJToken = deviceJToken["Interface"];
            if (null != ethJToken)
            {
                XmlNode ethNode = InterfaceXmlWriter.ToNode(doc, deviceNode, ethJToken);
                if (null != ethNode)
                {
                    deviceNode.AppendChild(ethNode);
                }
            }
            // DecentralDevice/SubmoduleList（模块列表view）
            JArray subModuleJArray = deviceJToken["SubModuleList"] as JArray;
            // The "as JArray" cast yields null for a missing or non-array value, and then no
            // slot-0 Module is created.
            if (null != subModuleJArray && subModuleJArray.Count > 0)
            {
                List<XmlNode> submoduleNodeList = SubModuleXmlWriter.ToNode(doc, deviceNode, subModuleJArray);
                // The wrapper Module exists only when the submodule writer returns at least one
                // node. An empty return produces no empty Module element.
                if (null != submoduleNodeList && submoduleNodeList.Count > 0)
                {
                    //需添加一个槽号为0的Module节点包含这些子模块
                    XmlNode module_id_0_Node = doc.CreateElement("Module");
                    //Create Module_id 
                    XmlAttribute id0Attr = doc.CreateAttribute("ModuleID");
                    // The wrapper's ModuleID reuses the device's PNId rather than a separate
                    // module identifier.
                    id0Attr.Value = pnId;
                    module_id_0_Node.Attributes.Append(id0Attr);
                    XmlAttribute idAttr = doc.CreateAttribute("SlotNumber");
                    // SlotNumber is fixed at "0". Because this wrapper is appended before the
                    // ModuleList nodes, it comes first among the device's modules.
                    idAttr.Value = "0";
                    module_id_0_Node.Attributes.Append(idAttr);
                    // GSDRefID on the wrapper comes from the device-level GSDId.
                    string gsdId = deviceJToken.Value<string>("GSDId");
                    XmlAttribute gSDRefIDAttr = doc.CreateAttribute("GSDRefID");
                    gSDRefIDAttr.Value = gsdId;
                    module_id_0_Node.Attributes.Append(gSDRefIDAttr); ;
                    //Create generalNode
                    XmlNode module_id_0_generalNode = doc.CreateElement("General");
                    XmlAttribute module_id_0_nameAttr = doc.CreateAttribute("Name");
                    module_id_0_nameAttr.Value = name;
                    module_id_0_generalNode.Attributes.Append(module_id_0_nameAttr);
                    XmlAttribute module_id_0_authorAttr = doc.CreateAttribute("Author");
                    module_id_0_authorAttr.Value = "Sytavik";
                    module_id_0_generalNode.Attributes.Append(module_id_0_authorAttr);
                    XmlAttribute module_id_0_commentAttr = doc.CreateAttribute("Comment");
                    module_id_0_commentAttr.Value = description;
                    module_id_0_generalNode.Attributes.Append(module_id_0_commentAttr);

                    module_id_0_Node.AppendChild(module_id_0_generalNode);
                    // Each submodule node is appended under the wrapper, not directly under the
                    // device.
                    foreach (XmlNode node in submoduleNodeList)
                    {
                        module_id_0_Node.AppendChild(node);
                    }
                    deviceNode.AppendChild(module_id_0_Node);
                }
            }
            // ModuleList nodes are appended directly to the device, after the slot-0 wrapper.
            JArray moduleJArray = deviceJToken["ModuleList"] as JArray;
            if (null != moduleJArray && moduleJArray.Count > 0)
            {
                List<XmlNode> moduleNodeList = ModuleXmlWriter.ToNode(doc, deviceNode, moduleJArray);
                if (null != moduleNodeList && moduleNodeList.Count > 0)
                {
                    foreach (XmlNode node in moduleNodeList)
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
