/*
 * Turns JSON port-submodule views into "PortSubModule" XML elements. The list overload walks the
 * JArray in order, converts each entry with the single-token overload and collects the results.
 * The single-token overload copies string fields straight into attributes and writes four boolean
 * flags as "1" or "0". The elements are created through doc but never appended here, so the caller
 * must attach the returned nodes. Neither overload changes the input tokens.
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
    /// </summary>
    [AppServiceAttribute(Name = "ProfiNetPortSubModuleAXmlWriter", Type = typeof(IProfiNetPortSubModuleAXmlWriter))]
    public class ProfiNetPortSubModuleAXmlWriterImpl : IProfiNetPortSubModuleAXmlWriter
    {
        /// <summary>
        /// Static logger shared by all instances; only debug trace messages go through it.
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <see cref="PelmeDor.Common.XML.IProfiNetPortSubModuleAXmlWriter"/>
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray moduleJArray)
        {
            log.Debug("将PROFINET端口子模块视图列表转化为PROFINET端口子模块节点列表");
            List<XmlNode> nodeList = null;
            // A null or empty array skips the loop entirely, so nodeList stays null.
            if (null != moduleJArray && moduleJArray.Count >= 1)
            {
                nodeList = new List<XmlNode>();
                foreach (JToken moduleJToken in moduleJArray)
                {
                    XmlNode moduleNode = ToNode(doc, parentNode, moduleJToken);
                    // The single-token overload always returns a fresh element, so this check only
                    // keeps the list free of nulls.
                    if (null != moduleNode)
                    {
                        nodeList.Add(moduleNode);
                    }

                }
            }
            log.Debug("转化完成");
            // Callers get null, never an empty list: an empty JArray, or one whose entries produce
            // nothing, both come back as null.
            if (null != nodeList && nodeList.Count > 0)
            {
                return nodeList;
            }
            return null;
        }

        /// <see cref="PelmeDor.Common.XML.IProfiNetPortSubModuleAXmlWriter"/>
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken moduleJToken)
        {
            log.Debug("将PROFINET端口子模块视图转化为PROFINET端口子模块节点...");
            // CreateElement ties the element to doc, but it stays detached until the caller
            // appends it.
            XmlNode moduleNode = doc.CreateElement("PortSubModule");
            // Value<string> looks the property up by name, and PositionName ends up in the id
            // attribute.
            string positionName = moduleJToken.Value<string>("PositionName");
            XmlAttribute idAttr = doc.CreateAttribute("id");
            idAttr.Value = positionName;
            moduleNode.Attributes.Append(idAttr);
            string gsdId = moduleJToken.Value<string>("GSDId");
            XmlAttribute gsdIdAttr = doc.CreateAttribute("gsd_id");
            gsdIdAttr.Value = gsdId;
            moduleNode.Attributes.Append(gsdIdAttr);
            string mauType = moduleJToken.Value<string>("MAUType");
            XmlAttribute mauTypeAttr = doc.CreateAttribute("mau_type");
            mauTypeAttr.Value = mauType;
            moduleNode.Attributes.Append(mauTypeAttr);
            string transmissionRate = moduleJToken.Value<string>("TransmissionRate");
            XmlAttribute transmissionRateAttr = doc.CreateAttribute("transmission_rate");
            transmissionRateAttr.Value = transmissionRate;
            moduleNode.Attributes.Append(transmissionRateAttr);
            // Booleans are written as digits: Monitor true gives monitor="1", false gives
            // monitor="0".
            bool monitor = moduleJToken.Value<bool>("Monitor");
            XmlAttribute monitorAttr = doc.CreateAttribute("monitor");
            monitorAttr.Value = (monitor ? "1" : "0");
            moduleNode.Attributes.Append(monitorAttr);
            bool enableAutonegotiation = moduleJToken.Value<bool>("EnableAutonegotiation");
            XmlAttribute enableAutonegotiationAttr = doc.CreateAttribute("enable_autonegotiation");
            enableAutonegotiationAttr.Value = (enableAutonegotiation ? "1" : "0");
            moduleNode.Attributes.Append(enableAutonegotiationAttr);
            bool isVirtual = moduleJToken.Value<bool>("IsVirtual");
            XmlAttribute isVirtualAttr = doc.CreateAttribute("is_virtual");
            isVirtualAttr.Value = (isVirtual ? "1" : "0");
            moduleNode.Attributes.Append(isVirtualAttr);
            bool isFixed = moduleJToken.Value<bool>("IsFixed");
            XmlAttribute isFixedAttr = doc.CreateAttribute("is_fixed");
            isFixedAttr.Value = (isFixed ? "1" : "0");
            moduleNode.Attributes.Append(isFixedAttr);
            // OrderNumber from the token becomes the "slot" attribute. This class never assigns
            // OrderNumber, so slot carries whatever the token already holds.
            string orderNumber = moduleJToken.Value<string>("OrderNumber");
            XmlAttribute slotAttr = doc.CreateAttribute("slot");
            slotAttr.Value = orderNumber;
            moduleNode.Attributes.Append(slotAttr);
            log.Debug("转化完成");
            return moduleNode;
        }
    }
}
