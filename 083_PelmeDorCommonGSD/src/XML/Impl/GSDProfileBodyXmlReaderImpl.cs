/*
 * Builds the JSON view of a profile body from up to three direct children, gsd:DeviceIdentity,
 * gsd:DeviceFunction and gsd:ApplicationProcess, and hands each to its own reader held in the
 * fields below. Each child's result goes under the key of the same name, in that order. A key is
 * left out when its child element is missing or the reader returns null, so a body with none of
 * them becomes {}. SelectSingleNode takes only the first match, so a repeated child counts only
 * once.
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
    /// GSD简介体XML读取器实现
    /// </summary>
    [AppService(Name = "GSDProfileBodyXmlReader", Type = typeof(IGSDProfileBodyXmlReader))]
    public class GSDProfileBodyXmlReaderImpl: IGSDProfileBodyXmlReader
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The three reader fields are used only when their child element is present. A body that
        /// lacks, for example, gsd:ApplicationProcess still converts even if
        /// ApplicationProcessXmlReader is unset.
        /// </summary>
        [AppResource("GSDDeviceIdentityXmlReader")]
        public IGSDDeviceIdentityXmlReader DeviceIdentityXmlReader;
        [AppResource("GSDDeviceFunctionXmlReader")]
        public IGSDDeviceFunctionXmlReader DeviceFunctionXmlReader;
        /// <summary>
        /// Its returned token is inserted unchanged under "ApplicationProcess", and this class adds
        /// no keys of its own around it.
        /// </summary>
        [AppResource("GSDApplicationProcessXmlReader")]
        public IGSDApplicationProcessXmlReader ApplicationProcessXmlReader;

        /// <summary>
        /// 将简要体节点转换为简要体视图
        /// </summary>
        /// <param name="bodyNode">简要体节点</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>简要体视图</returns>
        public JToken ToView(XmlNode bodyNode, XmlNamespaceManager namespaceManager)
        {
            //写入日志
            log.Debug("将简要体节点转化为简要体视图...");
            //实例化一个简要体视图
            JToken bodyView = new JObject();

            //读取设备身份节点
            XmlNode deviceIdentityNode = bodyNode.SelectSingleNode("gsd:DeviceIdentity", namespaceManager);
            //如果设备身份节点不为空
            if(deviceIdentityNode != null)
            {
                //将设备身份节点转化为设备身份视图
                JToken deviceIdentityView = this.DeviceIdentityXmlReader.ToView(deviceIdentityNode, namespaceManager);
                //如果设备身份视图不为空
                if(deviceIdentityView != null)
                {
                    //则将设备身份视图写入到简要体视图中
                    bodyView["DeviceIdentity"] = deviceIdentityView;
                }
            }

            //读取设备功能节点
            XmlNode deviceFunctionNode = bodyNode.SelectSingleNode("gsd:DeviceFunction", namespaceManager);
            //如果设备功能节点不为空
            if(deviceFunctionNode != null)
            {
                //则读取设备功能视图
                JToken deviceFunctionView = this.DeviceFunctionXmlReader.ToView(deviceFunctionNode, namespaceManager);
                //如果设备功能视图不为空
                if(deviceFunctionView != null)
                {
                    //则将设备功能视图写入到简要体视图中
                    bodyView["DeviceFunction"] = deviceFunctionView;
                }
            }

            //读取应用程序进程节点
            XmlNode applicationProcessNode = bodyNode.SelectSingleNode("gsd:ApplicationProcess", namespaceManager);
            //如果应用程序进程节点不为空
            if(applicationProcessNode != null)
            {
                //将应用程序节点转化为应用程序视图
                JToken applicationProcessView = this.ApplicationProcessXmlReader.ToView(applicationProcessNode, namespaceManager);
                //如果应用程序视图不为空
                if(applicationProcessView != null)
                {
                    //则将应用程序视图写入到简要体视图中
                    bodyView["ApplicationProcess"] = applicationProcessView;
                }
            }

            //写入日志
            log.Debug("转化完成");
            //返回简要体视图
            return bodyView;
        }
    }
}
