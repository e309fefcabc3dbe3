/*
 * Builds one address element per variable group view. The element is InputAddresses with
 * StartAddress taken from AddrIn, or OutputAddresses with StartAddress taken from AddrOut. IOType
 * is compared against the Input and Output members of ProfiNetVariableIOTypeEnum to choose between
 * them. Any other IOType, including a missing one, yields null from the single-token overload, and
 * the list overload skips those nulls. No child elements or other attributes are written.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Mimevan.Tools.Bus;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.IO;
using Newtonsoft.Json.Linq;
using NLog;
using Newtonsoft.Json;
using System.Linq;

namespace PelmeDor.Common.XML.Impl
{
    /// <summary>
    /// PROFINET变量分组B的XML编写器的实现
    /// </summary>
    [AppService(Name = "ProfiNetVariableGroupBXmlWriter", Type = typeof(IProfiNetVariableGroupBXmlWriter))]
    public class ProfiNetVariableGroupBXmlWriterImpl : IProfiNetVariableGroupBXmlWriter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 将PROFINET变量分组视图列表转化为PROFINET变量分组节点列表
        /// </summary>
        /// <param name="doc">XML文档</param>
        /// <param name="parentNode">父节点</param>
        /// <param name="groupJArray">PROFINET变量分组视图列表</param>
        /// <returns>PROFINET变量分组节点列表</returns>
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray groupJArray)
        {
            log.Debug("将PROFINET变量分组视图列表转化为PROFINET变量分组节点列表...");

            List<XmlNode> nodeList = null;

            if (groupJArray != null && groupJArray.Count > 0)
            {
                nodeList = new List<XmlNode>();
                foreach (JToken groupJToken in groupJArray)
                {
                    XmlNode node = ToNode(doc, parentNode, groupJToken);
                    // Groups whose IOType matches neither Input nor Output come back null and are
                    // skipped here, so the result can be shorter than the input array.
                    if (node != null)
                    {
                        nodeList.Add(node);
                    }
                }
            }

            log.Debug("转化完成");

            // When every group was skipped, or the array was null or empty, null is returned
            // instead of an empty list.
            if (nodeList != null && nodeList.Count > 0)
            {
                return nodeList;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 将PROFINET变量分组视图转化为PROFINET变量分组节点
        /// </summary>
        /// <param name="doc">XML文档</param>
        /// <param name="parentNode">父节点</param>
        /// <param name="groupJToken">PROFINET变量分组视图</param>
        /// <returns>PROFINET变量分组节点</returns>
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken groupJToken)
        {
            log.Debug("将PROFINET变量分组视图转化为PROFINET变量分组节点...");

            XmlNode groupNode = null;

            // 【变量类型】
            string ioType = groupJToken.Value<string>("IOType"); // 变量类型（1.输入，2.输出）

            // 【输入地址】
            string addrIn = groupJToken.Value<string>("AddrIn");

            // 【输出地址】
            string addrOut = groupJToken.Value<string>("AddrOut");

            string tabName = null;
            string startAddress = null;

            // ioType is a string, so this compares text against the enum member; an IOType stored
            // under any other spelling will not match.
            if (ioType == ProfiNetVariableIOTypeEnum.Input)
            {
                tabName = "InputAddresses";
                // For an input group only AddrIn is used: IOType Input with AddrIn 256 and AddrOut
                // 0 gives an InputAddresses element with StartAddress="256".
                startAddress = addrIn;
            }
            else if (ioType == ProfiNetVariableIOTypeEnum.Output)
            {
                tabName = "OutputAddresses";
                // For an output group only AddrOut is used, and AddrIn is ignored.
                startAddress = addrOut;
            }

            // tabName stays null for an unmatched IOType, so no element is created and groupNode
            // stays null.
            if (tabName != null)
            {
                groupNode = doc.CreateElement(tabName);

                XmlAttribute startAddressAttribute = doc.CreateAttribute("StartAddress");
                startAddressAttribute.Value = startAddress;
                groupNode.Attributes.Append(startAddressAttribute);
            }

            log.Debug("转化完成");

            // The returned element is owned by doc but not attached to parentNode; the caller
            // inserts it.
            return groupNode;
        }
    }
}
