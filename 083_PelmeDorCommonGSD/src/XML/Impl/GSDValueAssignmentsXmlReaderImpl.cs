/*
 * Wraps the gsd:Assign children of a list element into {"AssignList": [...]}, with AssignXmlReader
 * converting each Assign. With no Assign children the result is an empty object.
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
    /// GSD值分配列表XML读取器实现
    /// </summary>
    [AppService(Name = "GSDValueAssignmentsXmlReader", Type = typeof(IGSDValueAssignmentsXmlReader))]
    [Obsolete]
    public class GSDValueAssignmentsXmlReaderImpl: IGSDValueAssignmentsXmlReader
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Unlike the other list readers, ToView calls this even when no gsd:Assign child matched,
        /// because it checks only that the node list is not null. This field must therefore be set
        /// even for lists without assignments. An empty list still adds no AssignList key, because
        /// the assign reader returns null for it.
        /// </summary>
        [AppResource("GSDAssignXmlReader")]
        public IGSDAssignXmlReader AssignXmlReader;

        /// <summary>
        /// 将赋值列表节点转换为赋值列表视图
        /// </summary>
        /// <param name="listNode">赋值列表节点</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>赋值列表视图</returns>
        public JToken ToView(XmlNode listNode, XmlNamespaceManager namespaceManager)
        {
            //写入日志
            log.Debug("将值分配列表节点转化为值分配列表视图...");
            //实例化一个赋值列表视图
            JToken listView = new JObject();

            //读取value assignment节点列表
            XmlNodeList assignNodeList = listNode.SelectNodes("gsd:Assign", namespaceManager);
            //如果赋值节点列表不为空
            if(assignNodeList != null)
            {
                //将赋值节点列表转化为赋值视图列表
                JArray assignViewArray = this.AssignXmlReader.ToView(assignNodeList, namespaceManager);
                //如果赋值视图列表不为空且大于0
                if(assignViewArray != null && assignViewArray.Count > 0)
                {
                    //将赋值视图列表写入到赋值列表视图
                    listView["AssignList"] = assignViewArray;
                }
            }

            //写入日志
            log.Debug("转化完成");
            //返回赋值列表视图
            return listView;
        }
    }
}
