/*
 * Turns GSD constant-data XML elements into JSON objects that hold an integer ByteOffset and a
 * string Data, both read from attributes. The list overload walks the nodes and hands each one to
 * the single-node overload, collecting the results in a JArray. The class keeps no state beyond
 * the static logger.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;

namespace PelmeDor.Common.GSD.XML.Impl {
    /// <summary>
    /// GSD静态数据XML文件读取器实现
    /// </summary>
    [AppService(Name = "GSDConstXmlReader", Type = typeof(IGSDConstXmlReader))]
    public class GSDConstXmlReaderImpl : IGSDConstXmlReader {
        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 将静态数据节点列表转化为静态数据视图列表
        /// </summary>
        /// <param name="dataNodeList">静态数据节点列表</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>静态数据视图</returns>
        public JArray ToView(XmlNodeList dataNodeList, XmlNamespaceManager namespaceManager) {
            log.Debug("将静态数据节点列表转化为静态数据视图列表...");
            JArray dataList = null;
            // A null or empty node list skips the loop, so dataList stays null and the method
            // returns null rather than an empty array.
            if(dataNodeList != null && dataNodeList.Count > 0) {
                dataList = new JArray();
                foreach (XmlNode dataNode in dataNodeList) {
                    JToken data = this.ToView(dataNode, namespaceManager);
                    if (data != null) {
                        dataList.Add(data);
                    }
                }
            }
            log.Debug("转化完成");
            // Callers get null, never an empty JArray; the single-node overload always returns a
            // new object, so a non-empty input yields one entry per node.
            if(dataList != null && dataList.Count > 0) {
                return dataList;
            }
            return null;
        }


        /// <summary>
        /// 将静态数据节点转化为参数静态数据视图
        /// </summary>
        /// <param name="dataNode">静态数据节点</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>参数静态数据视图</returns>
        public JToken ToView(XmlNode dataNode, XmlNamespaceManager namespaceManager) {
            log.Debug("将静态数据节点转化为参数静态数据视图...");
            JToken dataView = new JObject();
            //字节偏移量属性
            int byteOffset = 0;
            // Attributes is null for non-element nodes, so dataNode must be an element; a missing
            // ByteOffset attribute leaves byteOffset at 0.
            XmlAttribute byteOffsetAttr = dataNode.Attributes["ByteOffset"];
            if (byteOffsetAttr != null) {
                string byteOffsetStr = byteOffsetAttr.Value;
                if(!string.IsNullOrEmpty(byteOffsetStr)) {
                    try {
                        // int.Parse accepts surrounding whitespace and a sign, so " 12 " gives 12;
                        // text such as "abc", or a value above int.MaxValue, throws, is logged,
                        // and leaves byteOffset at 0.
                        byteOffset = int.Parse(byteOffsetStr);
                    }catch(Exception e) {
                        log.Error(e, "无法将字符串转化为数字");
                    }
                }
            }
            dataView["ByteOffset"] = byteOffset;
            //数据属性
            string data = null;
            XmlAttribute dataAttr = dataNode.Attributes["Data"];
            if(dataAttr != null) {
                data = dataAttr.Value;
            }
            // Data is always written, with a null value when the attribute is absent.
            dataView["Data"] = data;
            log.Debug("转化完成");
            return dataView;
        }
    }
}
