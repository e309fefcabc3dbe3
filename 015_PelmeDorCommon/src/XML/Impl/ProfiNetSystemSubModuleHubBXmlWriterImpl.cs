/*
 * Builds the B-view AdvancedOptions element for a system submodule hub and returns it unattached.
 * Its children, in order, are InterfaceOptions, with PrioritizedStartup and UseIECV2.2LLDPMode
 * attributes written as "true" or "false"; a Ports element holding the port submodule nodes; and a
 * RealTimeSettings element holding the interface submodule nodes. Unlike the A view, parentNode is
 * not used here, OptionalIODevice is not written, and ports come before interfaces.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.XML.Impl
{
    /// <summary>
    /// 实现PROFINET系统子模块集线器视图节点转化接口
    /// </summary>
    [AppService(Name = "ProfiNetSystemSubModuleHubBXmlWriter", Type = typeof(IProfiNetSystemSubModuleHubBXmlWriter))]
    public class ProfiNetSystemSubModuleHubBXmlWriterImpl : IProfiNetSystemSubModuleHubBXmlWriter
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// PROFINET接口子模块视图节点转化资源
        /// </summary>
        [AppResource("ProfiNetInterfaceSubModuleBXmlWriter")]
        public IProfiNetInterfaceSubModuleBXmlWriter InterfaceSubModuleXmlWriter;

        /// <summary>
        /// PROFINET端口子模块视图节点转化资源
        /// </summary>
        [AppResource("ProfiNetPortSubModuleBXmlWriter")]
        public IProfiNetPortSubModuleBXmlWriter PortSubModuleXmlWriter;

        /// <summary>
        /// 实现接口中定义的转换方法
        /// </summary>
        /// <param name="doc">文档</param>
        /// <param name="parentNode">父节点</param>
        /// <param name="hubJToken">PROFINET系统子模块集线器视图</param>
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken hubJToken)
        {
            log.Debug("将PROFINET系统子模块集线器视图转化为PROFINET系统子模块集线器节点...");
            XmlNode advanceOptionsNode = doc.CreateElement("AdvancedOptions");
            #region 接口
            XmlNode interfaceNode = doc.CreateElement("InterfaceOptions");
            bool prioritizedStartup = hubJToken.Value<bool>("PrioritizedStartup");
            XmlAttribute prioritizedStartupAttr = doc.CreateAttribute("PrioritizedStartup");
            prioritizedStartupAttr.Value = prioritizedStartup ? "true" : "false";
            interfaceNode.Attributes.Append(prioritizedStartupAttr);
            bool useIecMode = hubJToken.Value<bool>("UseIECV22LLDPMode");
            // The attribute name contains a dot, which XML names allow, so CreateAttribute takes
            // it unchanged.
            XmlAttribute iecAttr = doc.CreateAttribute("UseIECV2.2LLDPMode");
            iecAttr.Value = useIecMode ? "true" : "false";
            interfaceNode.Attributes.Append(iecAttr);
            advanceOptionsNode.AppendChild(interfaceNode);
            #endregion

            #region 端口
            // Ports and RealTimeSettings are appended in every case, so a missing or empty list
            // yields an empty element rather than no element.
            XmlNode portsNode = doc.CreateElement("Ports");
            JArray portJArray = hubJToken["PortSubModuleList"] as JArray;
            if (portJArray != null && portJArray.Count > 0)
            {
                // The child writers receive AdvancedOptions as their parent, but the nodes they
                // return are appended to Ports or RealTimeSettings, not to that parent.
                List<XmlNode> portSubNodeList = PortSubModuleXmlWriter
                    .ToNode(doc, advanceOptionsNode, portJArray);
                if (null != portSubNodeList && portSubNodeList.Count > 0)
                {
                    foreach (XmlNode portSubNode in portSubNodeList)
                    {
                        portsNode.AppendChild(portSubNode);
                    }
                }
            }
            advanceOptionsNode.AppendChild(portsNode);

            #endregion

            #region 实时参数
            XmlNode settingNode = doc.CreateElement("RealTimeSettings");
            JArray interfaceJArray = hubJToken["InterfaceSubModuleList"] as JArray;
            if (interfaceJArray != null && interfaceJArray.Count > 0)
            {
                List<XmlNode> interfaceSubNodeList = InterfaceSubModuleXmlWriter.ToNode(doc, advanceOptionsNode, interfaceJArray);
                if (null != interfaceSubNodeList && interfaceSubNodeList.Count > 0)
                {
                    foreach (XmlNode interfaceSubNode in interfaceSubNodeList)
                    {
                        settingNode.AppendChild(interfaceSubNode);
                    }
                }
            }
            advanceOptionsNode.AppendChild(settingNode);

            #endregion

            log.Debug("转化完成");
            // The returned element belongs to doc but is not attached anywhere until the caller
            // appends it.
            return advanceOptionsNode;
        }
    }
}
