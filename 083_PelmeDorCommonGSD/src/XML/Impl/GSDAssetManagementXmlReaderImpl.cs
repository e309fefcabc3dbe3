/*
 * Wraps the inner markup of an asset-management XML element in a JSON string value, or returns
 * null when that markup is empty, so callers get either the raw markup text or nothing.
 */
using System;
using Newtonsoft.Json.Linq;
using System.Xml;
using NLog;

using Mimevan.Tools.Bus.Local;

namespace PelmeDor.Common.GSD.XML.Impl
{
    /// <summary>
    /// GSD资产管理xml阅读器实现
    /// </summary>
    [AppService(Name = "GSDAssetManagementXmlReader", Type = typeof(IGSDAssetManagementXmlReader))]
    public class GSDAssetManagementXmlReaderImpl : IGSDAssetManagementXmlReader
    {
        // 日志
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// 将xml节点转化为视图
        /// </summary>
        /// <param name="managementNode">资产管理节点</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>JToken</returns>
        public JToken ToView(XmlNode managementNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将资产管理节点转化为资产管理视图...");

            // 资产管理视图
            JValue managementView = null;

            // InnerXml keeps any child elements as raw markup text rather than parsing them, so
            // nested tags end up inside the JSON string unchanged; a null node throws here.
            string manageemtText = managementNode.InnerXml;
            // An element with no content yields an empty string, which is turned into a null
            // return rather than an empty JSON string.
            if (!string.IsNullOrEmpty(manageemtText))
            {
                managementView = new JValue(manageemtText);
            }

            log.Debug("转化完成");

            // Callers receive a JToken that may be null and must check for it.
            return managementView;
        }
    }
}
