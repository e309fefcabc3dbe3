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
    /// GSD值分配XML读取器实现
    /// </summary>
    [AppService(Name = "GSDAssignXmlReader", Type = typeof(IGSDAssignXmlReader))]
    public class GSDAssignXmlReaderImpl: IGSDAssignXmlReader
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 将值分配节点列表转换为值分配视图列表
        /// </summary>
        /// <param name="assignNodeList">值分配节点列表</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>值分配视图列表</returns>
        public JArray ToView(XmlNodeList assignNodeList, XmlNamespaceManager namespaceManager)
        {
            //写入日志
            log.Debug("将值分配节点列表转化为值分配视图列表...");
            //声明一个值分配数组
            JArray assignArray = null;
            //如果值分配节点列表不为空且大于0
            if(assignNodeList != null && assignNodeList.Count > 0)
            {
                //实例化值分配数组
                assignArray = new JArray();
                //遍历值分配节点列表
                foreach(XmlNode assignNode in assignNodeList)
                {
                    //将值分配节点转化为值分配视图
                    JToken assignView = this.ToView(assignNode, namespaceManager);
                    //如果值分配视图不为空
                    if(assignView != null)
                    {
                        //将值分配视图加到值分配数组
                        assignArray.Add(assignView);
                    }
                }
            }
            //写入日志
            log.Debug("转化完成");
            //如果值分配数组不为空且大于0
            if(assignArray != null && assignArray.Count > 0)
            {
                //返回值分配数组
                return assignArray;
            }
            //否则
            else
            {
                //返回空
                return null;
            }
        }

        /// <summary>
        /// 将值分配节点转换为值分配视图
        /// </summary>
        /// <param name="assignNode">值分配节点</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>值分配视图</returns>
        public JToken ToView(XmlNode assignNode, XmlNamespaceManager namespaceManager)
        {
            //写入日志
            log.Debug("将值分配节点转化为值分配视图...");
            //实例化值分配视图
            JToken assignView = new JObject();

            //声明键值
            String key = null;
            //读取文本标识符特性
            XmlAttribute textIdAttr = assignNode.Attributes["TextId"];
            //如果文本标识符特性不为空
            if(textIdAttr != null)
            {
                //则读取文本标识符
                key = textIdAttr.Value;
            }
            //写入文本标识符
            assignView["TextId"] = key;
            //声明内容
            String content = null;
            //读取内容特性
            XmlAttribute contentAttr = assignNode.Attributes["Content"];
            //如果内容特性不为空
            if(contentAttr != null)
            {
                //则读取内容
                content = contentAttr.Value;
            }
            //写入内容
            assignView["Content"] = content;

            //写入日志
            log.Debug("转化完成");
            //返回值分配视图
            return assignView;
        }
    }
}
