/*
 * Produces {"ValueItemList": [...]} from the gsd:ValueItem children of a value list element and
 * passes the whole node list to ItemXmlReader. With no such children, or when the reader returns
 * null or an empty array, the result is an empty object rather than null.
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
    /// GSD值列表XML读取器实现
    /// </summary>
    [AppService(Name = "GSDValueListXmlReader", Type = typeof(IGSDValueListXmlReader))]
    [Obsolete]
    public class GSDValueListXmlReaderImpl : IGSDValueListXmlReader
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Used only after at least one gsd:ValueItem child is found, so a list without items
        /// converts even if this field is unset.
        /// </summary>
        [AppResource("GSDValueItemXmlReader")]
        public IGSDValueItemXmlReader ItemXmlReader;

        /// <summary>
        /// 将值列表节点转换为值列表视图
        /// </summary>
        /// <param name="listNode">值列表节点</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>值列表视图</returns>
        public JToken ToView(XmlNode listNode, XmlNamespaceManager namespaceManager)
        {
            //写入日志
            log.Debug("将值列表节点转化为值列表视图...");
            //实例化值列表视图
            JToken listView = new JObject();

            //读取值项节点列表
            XmlNodeList itemNodeList = listNode.SelectNodes("gsd:ValueItem", namespaceManager);
            //如果值项节点列表不为空且大于0
            if(itemNodeList != null && itemNodeList.Count > 0)
            {
                //将值项节点列表转化为值项视图列表
                JArray itemViewArray = this.ItemXmlReader.ToView(itemNodeList, namespaceManager);
                //如果值项视图列表不为空
                if(itemViewArray != null && itemViewArray.Count > 0)
                {
                    //将值项视图列表写入到值列表视图
                    listView["ValueItemList"] = itemViewArray;
                }
            }

            //写入日志
            log.Debug("转化完成");
            //返回值列表视图
            return listView;
        }
    }
}
