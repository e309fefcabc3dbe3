/*
 * Writes a system submodule hub JToken into parentNode for the A view. First comes an
 * InterfaceOptions element whose Startup, IECV2_2LLDP and OptionalIODevice attributes hold "1" or
 * "0". Then come the interface submodule nodes, then the port submodule nodes, all appended
 * directly to parentNode. The child writers return lists of nodes that this method appends itself,
 * which fixes that order. Nothing is returned, and parentNode must be non-null for the appends to
 * work.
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
    [AppService(Name = "ProfiNetSystemSubModuleHubAXmlWriter", Type = typeof(IProfiNetSystemSubModuleHubAXmlWriter))]
    public class ProfiNetSystemSubModuleHubAXmlWriterImpl : IProfiNetSystemSubModuleHubAXmlWriter
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// PROFINET接口子模块视图节点转化资源
        /// </summary>
        [AppResource("ProfiNetInterfaceSubModuleAXmlWriter")]
        public IProfiNetInterfaceSubModuleAXmlWriter InterfaceSubModuleXmlWriter;

        /// <summary>
        /// PROFINET端口子模块视图节点转化资源
        /// </summary>
        [AppResource("ProfiNetPortSubModuleAXmlWriter")]
        public IProfiNetPortSubModuleAXmlWriter PortSubModuleXmlWriter;

        /// <summary>
        /// 实现接口中定义的转换方法
        /// </summary>
        /// <param name="doc">文档</param>
        /// <param name="parentNode">父节点</param>
        /// <param name="hubJToken">PROFINET系统子模块集线器视图</param>
        public void ToNode(XmlDocument doc, XmlNode parentNode, JToken hubJToken)
        {
            log.Debug("将PROFINET系统子模块集线器视图转化为PROFINET系统子模块集线器节点...");
            #region 接口
            XmlNode interfaceNode = doc.CreateElement("InterfaceOptions");
            // Value<bool> on a missing key yields false, so an absent flag is written as "0".
            bool startup = hubJToken.Value<bool>("PrioritizedStartup");
            XmlAttribute startupAttr = doc.CreateAttribute("Startup");
            startupAttr.Value = startup ? "1" : "0";
            interfaceNode.Attributes.Append(startupAttr);
            bool useIecMode = hubJToken.Value<bool>("UseIECV22LLDPMode");
            XmlAttribute iecAttr = doc.CreateAttribute("IECV2_2LLDP");
            iecAttr.Value = useIecMode ? "1" : "0";
            interfaceNode.Attributes.Append(iecAttr);
            bool optionalIO = hubJToken.Value<bool>("OptionalIODevice");
            XmlAttribute optionalAttr = doc.CreateAttribute("OptionalIODevice");
            optionalAttr.Value = optionalIO ? "1" : "0";
            interfaceNode.Attributes.Append(optionalAttr);
            parentNode.AppendChild(interfaceNode);

            #endregion

            #region 实时参数
            JArray interfaceJArray = hubJToken["InterfaceSubModuleList"] as JArray;
            if (interfaceJArray != null && interfaceJArray.Count > 0)
            {
                // parentNode is passed to the interface writer along with the list. Whatever nodes
                // it returns are appended after InterfaceOptions, and a null or empty result adds
                // nothing.
                List<XmlNode> interfaceSubNodeList = InterfaceSubModuleXmlWriter.ToNode(doc, parentNode, interfaceJArray);
                if (null != interfaceSubNodeList && interfaceSubNodeList.Count > 0)
                {
                    foreach (XmlNode interfaceSubNode in interfaceSubNodeList)
                    {
                        parentNode.AppendChild(interfaceSubNode);
                    }
                }
            }

            #endregion

            #region 端口

            // Port nodes come last; a missing or empty PortSubModuleList leaves them out, just as
            // a missing interface list does above.
            JArray portJArray = hubJToken["PortSubModuleList"] as JArray;
            if (portJArray != null && portJArray.Count > 0)
            {
                List<XmlNode> portSubNodeList = PortSubModuleXmlWriter.ToNode(doc, parentNode, portJArray);
                if (null != portSubNodeList && portSubNodeList.Count > 0)
                {
                    foreach (XmlNode portSubNode in portSubNodeList)
                    {
                        parentNode.AppendChild(portSubNode);
                    }
                }
            }

            #endregion
            log.Debug("转化完成");
        }
    }
}
