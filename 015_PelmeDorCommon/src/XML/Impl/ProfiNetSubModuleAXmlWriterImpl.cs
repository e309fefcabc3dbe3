/*
 * Converts JSON submodule views into detached SubModule elements, either one per call or as a list
 * for an array. Each element gets gsd_id, virtual, fixed, id and slot attributes from GSDId,
 * IsVirtual, IsFixed, PositionName and OrderNumber. Argument groups and then variable groups,
 * built by two injected writers, are appended as direct children. These are the attribute names
 * ProfiNetSubModuleAXmlReaderImpl reads back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.XML.Impl
{
    /// <summary>
	/// PROFINET子模块XML写入器实现
	/// </summary>
    [AppService(Name = "ProfiNetSubModuleAXmlWriter", Type = typeof(PelmeDor.Common.XML.IProfiNetSubModuleAXmlWriter))]
    public class ProfiNetSubModuleAXmlWriterImpl : PelmeDor.Common.XML.IProfiNetSubModuleAXmlWriter
    {
        /// <summary>
        /// 事件服务客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
		/// PROFINET参数组XML写入器
		/// </summary>
        [AppResource("ProfiNetArgumentGroupAXmlWriter")]
        public PelmeDor.Common.XML.IProfiNetArgumentGroupAXmlWriter ArgumentGroupXmlWriter;

        /// <summary>
		/// PROFINET变量组XML写入器
		/// </summary>
        [AppResource("ProfiNetVariableGroupAXmlWriter")]
        public PelmeDor.Common.XML.IProfiNetVariableGroupAXmlWriter VariableGroupXmlWriter;

        /// <summary>
		/// 将PROFINET子模块视图列表转化为PROFINET子模块节点列表
		/// </summary>
		/// <param name="doc">XML文档</param>
		/// <param name="parentNode">父节点</param>
		/// <param name="moduleJArray">PROFINET子模块视图</param>
		/// <returns>PROFINET子模块节点列表,无法转换时返回null</returns>
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, Newtonsoft.Json.Linq.JArray moduleJArray)
        {
            //日志
            log.Debug("将PROFINET子模块视图列表转化为PROFINET子模块节点列表...");
            

            //PROFINET子模块节点列表
            List<XmlNode> modNodeList = null;

            //需要转换的子模块视图数组不为空时才转换
            if (moduleJArray != null && moduleJArray.Count > 0)
            {

                //PROFINET子模块节点列表
                modNodeList = new List<XmlNode>();



                //遍历PROFINET子模块视图数组
                foreach (JToken moduleObj in moduleJArray)
                {

                    // Every submodule gets the same parentNode, and null results are skipped. The
                    // single-view overload below returns an element on every path that does not
                    // throw.
                    XmlNode modNode = this.ToNode(doc, parentNode, moduleObj);
                    if (modNode != null)
                    {
                        modNodeList.Add(modNode);
                    }
                }
            }



            //日志
            log.Debug("转化完成");


            //判断是否符合返回结果
            bool isBackResult = modNodeList != null && modNodeList.Count > 0;
            // Null or empty input returns null, not an empty list, so callers must check for null.
            if (isBackResult == true)
            {
                return modNodeList;
            }
            else 
            {
                return null;
            }
        }

        /// <summary>
		/// 将PROFIENT子模块视图转化为PROFINET子模块节点
		/// </summary>
		/// <param name="doc">XML文档</param>
		/// <param name="parentNode">父节点</param>
		/// <param name="moduleJToken">PROFINET子模块视图</param>
		/// <returns>PROFINET子模块节点</returns>
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, Newtonsoft.Json.Linq.JToken moduleJToken)
        {
            //日志
            log.Debug("将PROFIENT子模块视图转化为PROFINET子模块节点...");
            

            //访问PROFINET子模块标识属性
            String gsdIdStr = moduleJToken.Value<String>("GSDId");

            //访问虚模块特性属性
            Boolean isVirtualB = moduleJToken.Value<Boolean>("IsVirtual");

            //访问子模块固定特性属性
            Boolean isFixedB = moduleJToken.Value<Boolean>("IsFixed");

            //访问PROFINET子模块名称属性
            String posNameStr = moduleJToken.Value<String>("PositionName");

            //访问槽位号属性
            String devNumStr = moduleJToken.Value<String>("OrderNumber");

            //访问变量组数组
            JArray varGroupArray = moduleJToken["VariableGroupList"] as JArray;

            //访问参数组数组
            JArray argGroupArray = moduleJToken["ArgumentGroupList"] as JArray;



            //PROFINET子模块节点
            XmlNode modNode = doc.CreateElement("SubModule");

            //PROFINET子模块标识
            XmlAttribute gseIdAttr = doc.CreateAttribute("gsd_id");
            // The GSDId value is written as is. The reader only requires this attribute to be
            // present, not non-empty.
            gseIdAttr.Value = gsdIdStr;
            modNode.Attributes.Append(gseIdAttr);

            //虚模块特性
            XmlAttribute isVirtualAttr = doc.CreateAttribute("virtual");
            // A missing IsVirtual key reads as false and is written as "0". True is written as
            // "1", the only value the reader turns back into true.
            isVirtualAttr.Value = isVirtualB == true ? "1" : "0";
            modNode.Attributes.Append(isVirtualAttr);

            //子模块固定特性
            XmlAttribute isFixedAttr = doc.CreateAttribute("fixed");
            // Uses the same encoding as virtual. The reader rejects a node with an empty fixed
            // attribute, and "0" or "1" always passes that check.
            isFixedAttr.Value = isFixedB == true ? "1" : "0";
            modNode.Attributes.Append(isFixedAttr);

            //子模块名称
            XmlAttribute posNameAttr = doc.CreateAttribute("id");
            // PositionName goes to the id attribute, which the reader maps back to PositionName,
            // so the key round-trips under a different XML name.
            posNameAttr.Value = posNameStr;
            modNode.Attributes.Append(posNameAttr);

            //子槽位号
            XmlAttribute devNumAttr = doc.CreateAttribute("slot");
            // The reader stores OrderNumber as a number, and Value<String> turns it into text. For
            // example, OrderNumber 4 becomes slot="4", which the reader parses back to 4.
            devNumAttr.Value = devNumStr;
            modNode.Attributes.Append(devNumAttr);


            //访问参数组数组,若不成功,则跳过
            if (argGroupArray != null)
            {
                // Argument groups are appended before variable groups, so they come first among
                // the children.
                if (argGroupArray.Count > 0)
                {

                    //将PROFINET参数组转化为PROFINET参数组节点
                    List<XmlNode> argGroupNodeList = this.ArgumentGroupXmlWriter.ToNode(doc, modNode, argGroupArray);
                    // A null or empty result from the argument writer adds nothing. Otherwise the
                    // returned nodes are appended in list order.
                    if (argGroupNodeList != null)
                    {
                        if (argGroupNodeList.Count > 0)
                        {

                            //遍历PROFINET参数组节点列表
                            foreach (XmlNode argGroupNode in argGroupNodeList)
                            {

                                //将PROFINET参数组节点增加到PROFINET子模块节点内
                                modNode.AppendChild(argGroupNode);
                            }
                        }
                    }
                }
            }



            //访问变量组数组,若不成功,则跳过
            if (varGroupArray != null)
            {
                // The variable group writer also receives modNode as parent, and its nodes follow
                // the argument groups.
                if (varGroupArray.Count > 0)
                {

                    //将PROFINET变量组转化为PROFINET变量组节点
                    List<XmlNode> varGroupNodeList = this.VariableGroupXmlWriter.ToNode(doc, modNode, varGroupArray);
                    if (varGroupNodeList != null)
                    {
                        // Each node is appended directly to SubModule with no wrapper, unlike the
                        // B writer, which nests variable groups under IOAddresses.
                        if (varGroupNodeList.Count > 0)
                        {

                            //遍历PROFINET变量组节点列表
                            foreach (XmlNode varGroupNode in varGroupNodeList)
                            {

                                //将PROFINET变量组节点增加到PROFINET子模块节点内
                                modNode.AppendChild(varGroupNode);
                            }
                        }
                    }
                }
            }


            //日志
            log.Debug("转化完成");

            //返回PROFINET子模块节点
            return modNode;
        }

        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

    }
}
