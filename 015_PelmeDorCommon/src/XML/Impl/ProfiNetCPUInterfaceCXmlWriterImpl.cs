/*
 * Turns controller interface views into Interface elements for the C layout. The list overload
 * walks the array in order and calls the single-token overload for each entry. It returns null
 * rather than an empty list, so callers must null-check. Each Interface element takes InterfaceID,
 * InterfaceType and InterfaceName from PNId, PNType and PNName.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Xml;

namespace PelmeDor.Common.XML.Impl
{
    /// <summary>
    /// PROFINET接口C设备XML写入器
    /// </summary>
    [AppService(Name = "ProfiNetCPUInterfaceCXmlWriter", Type = typeof(IProfiNetCPUInterfaceCXmlWriter))]
    public class ProfiNetCPUInterfaceCXmlWriterImpl : IProfiNetCPUInterfaceCXmlWriter
    {
        /// <summary>
        /// Static logger shared by all instances; it is used only for the debug trace in both
        /// ToNode overloads.
        /// </summary>
        [AppLogger]
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region IProfiNetCPUInterfaceCXmlWriter接口实现
        /// <summary>
        /// 将PROFINET控制器设备接口视图列表转化为PROFINET控制器设备接口节点列表
        /// </summary>
        /// <param name="doc">XML文档实例</param>
        /// <param name="parentNode">父节点</param>
        /// <param name="interfaceJArray">PROFINET控制器设备接口视图列表</param>
        /// <returns>PROFINET控制器设备接口节点列表</returns>
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray interfaceJArray)
        {
            log.Debug("将PROFINET控制器设备接口视图列表转化为PROFINET控制器设备接口节点列表...");

            // The list stays null when the input array is null or empty.
            List<XmlNode> interfaceNodeList = null;
            if (interfaceJArray != null && interfaceJArray.Count > 0)
            {
                interfaceNodeList = new List<XmlNode>();

                foreach (JToken interfaceJToken in interfaceJArray)
                {
                    // This call picks the JToken overload because interfaceJToken is typed JToken,
                    // so it does not recurse into the list overload.
                    XmlNode interfaceNode = ToNode(doc, parentNode, interfaceJToken);
                    // The single-token overload always creates an element, so in practice this
                    // check always passes.
                    if (interfaceNode != null)
                    {
                        interfaceNodeList.Add(interfaceNode);
                    }
                }
            }

            log.Debug("转化完成");
            // For example, three entries give a list of three nodes, while an empty or null array
            // gives null.
            if (interfaceNodeList != null && interfaceNodeList.Count > 0)
            {
                return interfaceNodeList;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 将PROFINET控制器设备接口视图转化为PROFINET控制器设备接口节点
        /// </summary>
        /// <param name="doc">XML文档实例</param>
        /// <param name="parentNode">父节点</param>
        /// <param name="interfaceJToken">PROFINET控制器设备接口视图</param>
        /// <returns>PROFINET控制器设备接口节点</returns>
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken interfaceJToken)
        {
            log.Debug("将PROFINET控制器设备接口视图转化为PROFINET控制器设备接口节点...");
            // 接口节点
            XmlNode interfaceNode = doc.CreateElement("Interface");
            // A missing key gives null. All three attributes are still appended, in the order ID,
            // Type, Name.
            String pnId = interfaceJToken.Value<string>("PNId");
            String pnName = interfaceJToken.Value<string>("PNName");
            String pnType = interfaceJToken.Value<string>("PNType");
            // InterfaceID属性
            XmlAttribute interfaceIDAttribute = doc.CreateAttribute("InterfaceID");
            interfaceIDAttribute.Value = pnId;
            interfaceNode.Attributes.Append(interfaceIDAttribute);
            // InterfaceType属性
            XmlAttribute interfaceTypeAttribute = doc.CreateAttribute("InterfaceType");
            interfaceTypeAttribute.Value = pnType;
            interfaceNode.Attributes.Append(interfaceTypeAttribute);
            // InterfaceName属性
            XmlAttribute interfaceNameAttribute = doc.CreateAttribute("InterfaceName");
            interfaceNameAttribute.Value = pnName;
            interfaceNode.Attributes.Append(interfaceNameAttribute);

            log.Debug("转化完成");
            // The element is created by doc but not attached; parentNode is only passed through.
            return interfaceNode;
        }
        #endregion
    }
}
