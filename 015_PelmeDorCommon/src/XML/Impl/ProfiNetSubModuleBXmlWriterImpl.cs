/*
 * Builds a detached Submodule element from a JSON submodule view, or a list of them from an array.
 * The element carries SubmoduleID, SubslotNumber and GSDRefID attributes, plus a General child
 * with Name, a fixed Author and Comment. Variable groups from one injected writer are wrapped in
 * IOAddresses, and argument groups from another are wrapped in ParameterRecordDataItems. Unlike
 * the A writer, it does not read IsVirtual, IsFixed or OrderNumber, and it places variables before
 * arguments.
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
    [AppService(Name = "ProfiNetSubModuleBXmlWriter", Type = typeof(PelmeDor.Common.XML.IProfiNetSubModuleBXmlWriter))]
    public class ProfiNetSubModuleBXmlWriterImpl : PelmeDor.Common.XML.IProfiNetSubModuleBXmlWriter
    {
        /// <summary>
        /// 事件服务客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
		/// PROFINET参数组XML写入器
		/// </summary>
        [AppResource("ProfiNetArgumentGroupBXmlWriter")]
        public PelmeDor.Common.XML.IProfiNetArgumentGroupBXmlWriter ArgumentGroupXmlWriter;

        /// <summary>
		/// PROFINET变量组XML写入器
		/// </summary>
        [AppResource("ProfiNetVariableGroupBXmlWriter")]
        public PelmeDor.Common.XML.IProfiNetVariableGroupBXmlWriter VariableGroupXmlWriter;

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

                    // Null results are skipped, and the list follows the order of the array. The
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
            // Null or empty input returns null, not an empty list.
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
            

            //访问PROFINET子模块名称属性
            String idStr = moduleJToken.Value<String>("Name");

            //访问PROFINET子模块描述属性
            String commentStr = moduleJToken.Value<String>("Description");

            //访问PROFINET子模块标识属性
            String gsdIdStr = moduleJToken.Value<String>("GSDId");

            //访问PROFINET子模块槽号属性
            String posNameStr = moduleJToken.Value<String>("PositionName");

            //访问变量组数组
            JArray varGroupArray = moduleJToken["VariableGroupList"] as JArray;

            //访问参数组数组
            JArray argGroupArray = moduleJToken["ArgumentGroupList"] as JArray;



            //PROFINET子模块节点
            XmlNode modNode = doc.CreateElement("Submodule");

            //子模块名称
            XmlAttribute idAttr = doc.CreateAttribute("SubmoduleID");
            // The view's Name is used twice: here as SubmoduleID and again as the Name on the
            // General child.
            idAttr.Value = idStr;
            modNode.Attributes.Append(idAttr);

            //模块名称
            XmlAttribute posNameAttr = doc.CreateAttribute("SubslotNumber");
            // SubslotNumber takes PositionName, so a view with PositionName "1" gets
            // SubslotNumber="1".
            posNameAttr.Value = posNameStr;
            modNode.Attributes.Append(posNameAttr);

            //子模块标识
            XmlAttribute gsdIdAttr = doc.CreateAttribute("GSDRefID");
            // GSDId maps to GSDRefID here; the A writer writes the same value as gsd_id.
            gsdIdAttr.Value = gsdIdStr;
            modNode.Attributes.Append(gsdIdAttr);



            //一般节点
            XmlNode genNode = doc.CreateElement("General");

            //子模块名称
            XmlAttribute genNameAttr = doc.CreateAttribute("Name");
            genNameAttr.Value = idStr;
            genNode.Attributes.Append(genNameAttr);

            //子模块作者
            XmlAttribute authorAttr = doc.CreateAttribute("Author");
            // Every submodule gets the same constant Author value, and no key from the view
            // changes it.
            authorAttr.Value = "Sytavik";
            genNode.Attributes.Append(authorAttr);

            //子模块描述
            XmlAttribute genCommentAttr = doc.CreateAttribute("Comment");
            // Description becomes Comment, the same Name and Comment pair the interface B writer
            // puts on its General node.
            genCommentAttr.Value = commentStr;
            genNode.Attributes.Append(genCommentAttr);

            //将一般节点增加到PROFINET子模块节点内
            modNode.AppendChild(genNode);



            //访问变量组数组,若不成功,则跳过
            if (varGroupArray != null)
            {
                // The variable group writer is given modNode as parent, even though its nodes end
                // up inside IOAddresses, which does not exist yet at this point.
                if (varGroupArray.Count > 0)
                {

                    //将PROFINET变量组转化为PROFINET变量组节点
                    List<XmlNode> varGroupNodeList = this.VariableGroupXmlWriter.ToNode(doc, modNode, varGroupArray);
                    if (varGroupNodeList != null)
                    {
                        // IOAddresses is created only when the writer returns at least one node,
                        // so an empty IOAddresses is never written. For example, two variable
                        // groups give Submodule > IOAddresses > group, group.
                        if (varGroupNodeList.Count > 0)
                        {

                            //PROFINET变量组父节点
                            XmlNode varParentNode = doc.CreateElement("IOAddresses");



                            //遍历PROFINET变量组节点列表
                            foreach (XmlNode varGroupNode in varGroupNodeList)
                            {

                                //将PROFINET变量组节点增加到PROFINET变量组父节点内
                                varParentNode.AppendChild(varGroupNode);
                            }



                            //将PROFINET变量组父节点增加到PROFINET子模块节点内
                            modNode.AppendChild(varParentNode);

                        }
                    }
                }
            }



            //访问参数组数组,若不成功,则跳过
            if (argGroupArray != null)
            {
                // Argument groups follow the same pattern. Because they are handled second,
                // ParameterRecordDataItems comes after IOAddresses when both exist.
                if (argGroupArray.Count > 0)
                {

                    //将PROFINET参数组转化为PROFINET参数组节点
                    List<XmlNode> argGroupNodeList = this.ArgumentGroupXmlWriter.ToNode(doc, modNode, argGroupArray);
                    if (argGroupNodeList != null)
                    {
                        // If no argument nodes come back, no ParameterRecordDataItems element is
                        // written.
                        if (argGroupNodeList.Count > 0)
                        {

                            //PROFINET参数组父节点
                            XmlNode argParentNode = doc.CreateElement("ParameterRecordDataItems");



                            //遍历PROFINET参数组节点列表
                            foreach (XmlNode argGroupNode in argGroupNodeList)
                            {

                                //将PROFINET参数组节点增加到PROFINET参数组父节点内
                                argParentNode.AppendChild(argGroupNode);
                            }



                            //将PROFINET参数组父节点增加到PROFINET子模块节点内
                            modNode.AppendChild(argParentNode);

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
