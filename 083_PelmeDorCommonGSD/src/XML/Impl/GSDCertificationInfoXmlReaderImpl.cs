/*
 * Reads the ConformanceClass, ApplicationClass and NetloadClass attributes of a certification-info
 * element into a JSON object with keys of the same names. The three attributes are handled
 * identically: a missing attribute still produces its key with a null value, so the object always
 * has exactly those three keys.
 */
using System;
using Newtonsoft.Json.Linq;
using System.Xml;
using NLog;

using Mimevan.Tools.Bus.Local;

namespace PelmeDor.Common.GSD.XML.Impl
{
    /// <summary>
    /// GSD证书信息xml阅读器实现
    /// </summary>
    [AppService(Name = "GSDCertificationInfoXmlReader", Type = typeof(IGSDCertificationInfoXmlReader))]
    public class GSDCertificationInfoXmlReaderImpl : IGSDCertificationInfoXmlReader
    {
        // 日志
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// 将xml节点转化为视图
        /// </summary>
        /// <param name="infoNode">证书信息节点</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>JToken</returns>
        public JToken ToView(XmlNode infoNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将证书信息节点转化为证书信息视图...");

            // 证书信息视图
            JToken infoView = new JObject();

            // 一致性等级
            string conformanceClassAttr = null;
            // 一致性等级属性
            XmlAttribute conformanceClassAttribute = infoNode.Attributes["ConformanceClass"];
            // Attribute lookup uses the exact, case-sensitive name; a missing attribute leaves the
            // value null, while an attribute written as an empty string stays an empty string.
            if (conformanceClassAttribute != null)
            {
                conformanceClassAttr = conformanceClassAttribute.Value;
            }
            // The key is written even when the value is null, so consumers can rely on the key
            // existing and only need to test its value.
            infoView["ConformanceClass"] = conformanceClassAttr;

            // 应用程序等级
            string applicationClassAttr = null;
            // 应用程序等级属性
            XmlAttribute applicationClassAttribute = infoNode.Attributes["ApplicationClass"];
            if (applicationClassAttribute != null)
            {
                applicationClassAttr = applicationClassAttribute.Value;
            }
            infoView["ApplicationClass"] = applicationClassAttr;

            // 网络负载等级
            string netloadClassAttr = null;
            // 网络负载等级属性
            XmlAttribute netloadClassAttribute = infoNode.Attributes["NetloadClass"];
            if (netloadClassAttribute != null)
            {
                netloadClassAttr = netloadClassAttribute.Value;
            }
            // Values are stored as the raw attribute strings with no conversion, so a value of 2
            // in the XML becomes the JSON string "2".
            infoView["NetloadClass"] = netloadClassAttr;

            log.Debug("转化完成");

            // Never null, unlike the asset-management reader; an element without any of the
            // attributes gives three null-valued keys.
            return infoView;
        }
    }
}
