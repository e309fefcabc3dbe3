/*
 * Reads PROFINET device XML nodes back into JSON views, mirroring the attribute names the A device
 * writer emits. It maps name, id, file and gsd_id to PNName, PositionName, FileName and GSDId.
 * Child parts go to five reader fields: ETH, Interface, the system submodule hub, the SubModule
 * list and the Module list. A child key is added only when its reader returns content. A missing
 * attribute is logged as an error and stored as null, and conversion goes on.
 */
using Mimevan.Tools.App;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Xml;

namespace PelmeDor.Common.XML.Impl
{
    /// <summary>
    /// PROFINET从站设备节点读取实现
    /// A读取模式
    /// </summary>
    [AppServiceAttribute(Name = "ProfiNetSlaveDeviceAXmlReader", Type = typeof(IProfiNetSlaveDeviceAXmlReader))]
    public class ProfiNetSlaveDeviceAXmlReaderImpl : IProfiNetSlaveDeviceAXmlReader
    {
        /// <summary>
        /// Static logger used for debug tracing and for reporting missing attributes.
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Used only when the device has an ETH child element.
        /// </summary>
        [AppResourceAttribute("ProfiNetSlaveETHPortAXmlReader")]
        public IProfiNetSlaveETHPortAXmlReader ETHXmlReader;

        /// <summary>
        /// Used only when the device has an Interface child element.
        /// </summary>
        [AppResourceAttribute("ProfiNetSlaveInterfaceAXmlReader")]
        public IProfiNetSlaveInterfaceAXmlReader InterfaceXmlReader;

        /// <summary>
        /// Called for every device, whatever its children, so this field must be set before any
        /// conversion.
        /// </summary>
        [AppResourceAttribute("ProfiNetSystemSubModuleHubAXmlReader")]
        public IProfiNetSystemSubModuleHubAXmlReader SystemSubModuleHubXmlReader;


        /// <summary>
        /// Used only when at least one SubModule child exists.
        /// </summary>
        [AppResourceAttribute("ProfiNetSubModuleAXmlReader")]
        public IProfiNetSubModuleAXmlReader SubModuleXmlReader;

        /// <summary>
        /// Used only when at least one Module child exists.
        /// </summary>
        [AppResourceAttribute("ProfiNetModuleAXmlReader")]
        public IProfiNetModuleAXmlReader ModuleXmlReader;

        /// <see cref="PelmeDor.Common.XML.IProfiNetSlaveDeviceAXmlReader"/>
        public JArray ToView(XmlNodeList deviceNodeList)
        {
            log.Debug("将PROFINET设备节点列表转化为PROFINET设备视图列表...");
            JArray deviceJArray = null;
            // A null or empty node list gives a null result without entering the loop.
            if (null != deviceNodeList && deviceNodeList.Count >= 1)
            {
                deviceJArray = new JArray();
                foreach (XmlNode deviceNode in deviceNodeList)
                {
                    JToken deviceJToken = ToView(deviceNode);

                    // The single-node overload always returns a JObject, so this check only keeps
                    // nulls out of the array.
                    if (null != deviceJToken)
                    {
                        deviceJArray.Add(deviceJToken);
                    }

                }
            }
            log.Debug("转化完成");
            // An empty outcome comes back as null, never as an empty JArray.
            if (null != deviceJArray && deviceJArray.Count > 0)
            {
                return deviceJArray;
            }
            return null;
        }

        /// <see cref="PelmeDor.Common.XML.IProfiNetSlaveDeviceAXmlReader"/>
        public JToken ToView(XmlNode deviceNode)
        {
            log.Debug("将PROFINET设备节点转化为PROFINET设备视图...");
            JToken deviceJToken = new JObject();
            string pnName = null;
            // The indexer returns null when the attribute is absent. In that case PNName is still
            // written, holding a null value.
            XmlAttribute nameAttr = deviceNode.Attributes["name"];
            if (null != nameAttr)
            {
                pnName = nameAttr.Value;
            }
            else
            {
                log.Error("无法获取PROFINET设备节点的name属性");
            }
            deviceJToken["PNName"] = pnName;

            string positionName = null;
            XmlAttribute idAttr = deviceNode.Attributes["id"];
            if (null != idAttr)
            {
                positionName = idAttr.Value;
            }
            else
            {
                log.Error("无法获取PROFINET设备节点的id属性");
            }
            deviceJToken["PositionName"] = positionName;

            string filename = null;
            XmlAttribute fileAttr = deviceNode.Attributes["file"];
            if (null != fileAttr)
            {
                filename = fileAttr.Value;
            }
            else
            {
                log.Error("无法获取PROFINET设备节点的file属性");
            }
            deviceJToken["FileName"] = filename;

            string gsdID = null;
            XmlAttribute gsdIdAttr = deviceNode.Attributes["gsd_id"];
            if (null != gsdIdAttr)
            {
                gsdID = gsdIdAttr.Value;
            }
            else
            {
                log.Error("无法获取PROFINET设备节点的gsd_id属性");
            }
            deviceJToken["GSDId"] = gsdID;
            // SelectSingleNode("ETH") matches only a direct child named ETH and takes the first
            // one found.
            XmlNode ethNove = deviceNode.SelectSingleNode("ETH");
            if (null != ethNove)
            {
                JToken ethJToken = ETHXmlReader.ToView(ethNove);
                if (null != ethJToken)
                {
                    // When the ETH reader returns null (for example, an invalid address), the ETH
                    // key is left out.
                    deviceJToken["ETH"] = ethJToken;
                }
            }
            XmlNode interfaceNode = deviceNode.SelectSingleNode("Interface");
            if (null != interfaceNode)
            {
                JToken interfaceJToken = InterfaceXmlReader.ToView(interfaceNode);
                if (null != interfaceJToken)
                {
                    deviceJToken["Interface"] = interfaceJToken;
                }
            }
            // The hub reader is given the device node itself rather than a child, so it picks out
            // its own elements.
            JToken systemSubModuleHubJToken = SystemSubModuleHubXmlReader.ToView(deviceNode);
            if (null != systemSubModuleHubJToken)
            {
                deviceJToken["SystemSubModuleHub"] = systemSubModuleHubJToken;
            }

            // SelectNodes("SubModule") finds direct children only, in document order.
            XmlNodeList subModuleNodeList = deviceNode.SelectNodes("SubModule");
            if (null != subModuleNodeList && subModuleNodeList.Count > 0)
            {
                JArray subModuleJArray = SubModuleXmlReader.ToView(subModuleNodeList);
                // Only non-empty arrays are stored, so a missing SubModuleList key means no
                // submodules were read.
                if (null != subModuleJArray && subModuleJArray.Count > 0)
                {
                    deviceJToken["SubModuleList"] = subModuleJArray;
                }
            }
            XmlNodeList moduleNodeList = deviceNode.SelectNodes("Module");
            if (null != moduleNodeList && moduleNodeList.Count > 0)
            {
                JArray moduleJArray = ModuleXmlReader.ToView(moduleNodeList);
                if (null != moduleJArray && moduleJArray.Count > 0)
                {
                    deviceJToken["ModuleList"] = moduleJArray;
                }
            }
            log.Debug("转化完成");
            return deviceJToken;
        }
    }
}
