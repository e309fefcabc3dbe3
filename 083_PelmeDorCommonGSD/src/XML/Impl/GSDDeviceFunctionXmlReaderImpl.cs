/*
 * Turns a device-function XML element into a JSON object by handing its gsd:Family child to the
 * family reader and storing the result under "Family". No other child or attribute is read, so an
 * element without gsd:Family yields an empty object {} rather than null. The XPath uses the gsd
 * prefix, so the caller's namespace manager has to map that prefix, or SelectSingleNode throws.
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
    /// GSD设备功能XML读取器实现
    /// </summary>
    [AppService(Name = "GSDDeviceFunctionXmlReader", Type = typeof(IGSDDeviceFunctionXmlReader))]
    public class GSDDeviceFunctionXmlReaderImpl: IGSDDeviceFunctionXmlReader
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Used without a null check whenever a gsd:Family child exists, so it has to be set before
        /// ToView runs on such an element.
        /// </summary>
        [AppResource("GSDFamilyXmlReader")]
        public IGSDFamilyXmlReader FamilyXmlReader;

        /// <summary>
        /// 将设备功能节点转换为设备功能视图
        /// </summary>
        /// <param name="functionNode">设备功能节点</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>设备功能视图</returns>
        public JToken ToView(XmlNode functionNode, XmlNamespaceManager namespaceManager)
        {
            //写入日志
            log.Debug("将设备功能节点转化为设备功能视图...");
            //实例化一个设备功能视图
            JToken functionView = new JObject();

            //读取族节点
            XmlNode familyNode = functionNode.SelectSingleNode("gsd:Family", namespaceManager);
            //如果族节点不为空
            if(familyNode != null)
            {
                //将族节点转化为族视图
                JToken familyView = this.FamilyXmlReader.ToView(familyNode, namespaceManager);
                //如果族视图不为空
                if(familyView != null)
                {
                    //将族视图写入到设备功能视图
                    functionView["Family"] = familyView;
                }
            }

            //写入日志
            log.Debug("转化完成");
            //返回设备功能视图
            return functionView;
        }
    }
}
