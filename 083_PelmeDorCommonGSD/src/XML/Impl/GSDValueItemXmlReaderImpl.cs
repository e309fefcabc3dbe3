/*
 * Converts gsd:ValueItem elements to JSON, either singly or as a list. The list overload runs the
 * single overload on each element and returns null rather than an empty array when nothing is
 * produced. Each item view always has GSDId, from the ID attribute, and HelpTextId, from the
 * TextId of a gsd:Help child; both are null when missing. Assignments sit one level deeper. Only
 * gsd:Assign elements inside the first gsd:Assignments child are read, so an Assign placed
 * directly under the ValueItem is not picked up. AssignList is added only when the assign reader
 * returns entries.
 */
using System;
using System.Xml;

using NLog;

using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.XML.Impl
{
    /// <summary>
    /// GSD值项XML读取器实现
    /// </summary>
    [AppService(Name = "GSDValueItemXmlReader", Type = typeof(IGSDValueItemXmlReader))]
    public class GSDValueItemXmlReaderImpl : IGSDValueItemXmlReader
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Used only when the item has a gsd:Assignments child holding at least one gsd:Assign. For
        /// example, an item with ID "V1", no Help, and two Assign elements gives
        /// {"GSDId":"V1","HelpTextId":null,"AssignList":[two objects with TextId and Content]}.
        /// </summary>
        [AppResource("GSDAssignXmlReader")]
        public IGSDAssignXmlReader AssginXmlReader;

        /// <summary>
        /// 将值项节点列表转换为值项视图列表
        /// </summary>
        /// <param name="itemNodeList">值项节点列表</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>值项视图列表</returns>
        public JArray ToView(XmlNodeList itemNodeList, XmlNamespaceManager namespaceManager)
        {
            //写入日志
            log.Debug("将值项节点列表转化为值项视图列表...");
            //声明值项视图数组
            JArray itemViewArray = null;
            //如果值项节点列表不为空且大于0
            if(itemNodeList != null && itemNodeList.Count > 0)
            {
                //实例化一个值项视图数组
                itemViewArray = new JArray();
                //遍历值项节点列表
                foreach(XmlNode itemNode in itemNodeList)
                {
                    //将值项节点转化为值项视图
                    JToken itemView = this.ToView(itemNode, namespaceManager);
                    //如果值项视图不为空
                    if(itemView != null)
                    {
                        //则将值项视图加入值项视图数组
                        itemViewArray.Add(itemView);
                    }
                }
            }
            //写入日志
            log.Debug("转化完成");
            //如果值项视图数组不为空且大于0
            if(itemViewArray != null && itemViewArray.Count > 0)
            {
                //返回值项视图数组
                return itemViewArray;
            }
            //否则
            else
            {
                //返回空
                return null;
            }
        }

        /// <summary>
        /// 将值项节点转换为值项视图
        /// </summary>
        /// <param name="itemNode">值项节点</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>值项视图</returns>
        public JToken ToView(XmlNode itemNode, XmlNamespaceManager namespaceManager)
        {
            //写入日志
            log.Debug("将值项节点转化为值项视图...");
            //实例化值项视图
            JToken itemView = new JObject();

            //声明一个GSD ID
            String gsdId = null;
            //读取ID特性
            XmlAttribute idAttr = itemNode.Attributes["ID"];
            //如果ID特性不为空
            if(idAttr != null)
            {
                //则读取ID
                gsdId = idAttr.Value;
            }
            //写入GSD ID
            itemView["GSDId"] = gsdId;

            //声明帮助标识符
            String helpTextId = null;
            //读取帮助节点
            XmlNode helpNode = itemNode.SelectSingleNode("gsd:Help",namespaceManager);
            //如果帮助节点不为空
            if(helpNode != null)
            {
                //读取text id特性
                XmlAttribute textIdAttr = helpNode.Attributes["TextId"];
                //如果text id特性不为空
                if(textIdAttr != null)
                {
                    //则读取text id
                    helpTextId = textIdAttr.Value;
                }
            }
            //写入文本标识符
            itemView["HelpTextId"] = helpTextId;

            //读取值分配节点
            XmlNode assignmentsNode = itemNode.SelectSingleNode("gsd:Assignments", namespaceManager);
            //如果值分配节点不为空
            if(assignmentsNode != null)
            {
                //读取值分配节点列表
                XmlNodeList assignNodeList = assignmentsNode.SelectNodes("gsd:Assign", namespaceManager);
                //如果赋值节点列表不为空且大于0
                if(assignNodeList != null && assignNodeList.Count > 0)
                {
                    //将值分配节点列表转化为值分配视图列表
                    JArray assignViewArray = this.AssginXmlReader.ToView(assignNodeList, namespaceManager);
                    //如果值分配视图列表不为空且大于0
                    if(assignViewArray != null && assignViewArray.Count > 0)
                    {
                        //将值分配视图列表写入到值项视图
                        itemView["AssignList"] = assignViewArray;
                    }
                }
            }

            //写入日志
            log.Debug("转化完成");
            //返回值项视图
            return itemView;
        }
    }
}
