/*
 * Turns JSON device views into flat "DecentralDevice" elements made of attributes plus an optional
 * Interface child. DeviceID comes from PNId, GSDPath from FilePath, GSDRefID from GSDId and
 * DeviceName from Name. The Interface value is handed to the C interface writer, and its node is
 * appended when one is returned. Submodule and module lists are not written in this form. The list
 * overload converts the entries in order and returns null when nothing is produced.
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
    /// C书写模式
    /// </summary>
    [AppServiceAttribute(Name = "ProfiNetSlaveDeviceCXmlWriter", Type = typeof(IProfiNetSlaveDeviceCXmlWriter))]
    public class ProfiNetSlaveDeviceCXmlWriterImpl : IProfiNetSlaveDeviceCXmlWriter
    {
        /// <summary>
        /// Static logger used only for debug tracing.
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The only child writer here; it is used when the token has an Interface value.
        /// </summary>
        [AppResourceAttribute("ProfiNetSlaveInterfaceCXmlWriter")]
        public IProfiNetSlaveInterfaceCXmlWriter InterfaceXmlWriter;


        /// <see cref="PelmeDor.Common.XML.IProfiNetSlaveDeviceCXmlWriter"/>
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
            // The result is null rather than an empty list, so callers must check for null.
            if (null != nodeList && nodeList.Count > 0)
            {
                return nodeList;
            }
            return null;
        }


        /// <see cref="PelmeDor.Common.XML.IProfiNetSlaveDeviceCXmlWriter"/>
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken deviceJToken)
        {
            log.Debug("将PROFINET设备视图转化为PROFINET设备节点...");
            // The element is created detached; the caller attaches the returned node.
            XmlNode deviceNode = doc.CreateElement("DecentralDevice");
            string pnId = deviceJToken.Value<string>("PNId");
            XmlAttribute deviceIdAttr = doc.CreateAttribute("DeviceID");
            deviceIdAttr.Value = pnId;
            deviceNode.Attributes.Append(deviceIdAttr);
            // FilePath, not FileName, supplies the GSDPath attribute.
            string filePath = deviceJToken.Value<string>("FilePath");
            XmlAttribute gSDPathAttr = doc.CreateAttribute("GSDPath");
            gSDPathAttr.Value = filePath;
            deviceNode.Attributes.Append(gSDPathAttr);
            string gsdId = deviceJToken.Value<string>("GSDId");
            XmlAttribute gSDRefIDAttr = doc.CreateAttribute("GSDRefID");
            gSDRefIDAttr.Value = gsdId;
            deviceNode.Attributes.Append(gSDRefIDAttr);
            string name = deviceJToken.Value<string>("Name");
            XmlAttribute deviceNameAttr = doc.CreateAttribute("DeviceName");
            deviceNameAttr.Value = name;
            deviceNode.Attributes.Append(deviceNameAttr);
            // The variable holds the "Interface" value; without it, the device element has
            // attributes only.
            JToken ethJToken = deviceJToken["Interface"];
            if (null != ethJToken)
            {
                XmlNode ethNode = InterfaceXmlWriter.ToNode(doc, deviceNode, ethJToken);
                if (null != ethNode)
                {
                    deviceNode.AppendChild(ethNode);
                }
            }

            log.Debug("转化完成");
            return deviceNode;
        }
    }
}
