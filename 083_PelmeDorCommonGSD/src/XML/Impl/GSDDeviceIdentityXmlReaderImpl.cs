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
    /// GSD设备身份XML读取器实现
    /// </summary>
    [AppService(Name = "GSDDeviceIdentityXmlReader", Type = typeof(IGSDDeviceIdentityXmlReader))]
    public class GSDDeviceIdentityXmlReaderImpl: IGSDDeviceIdentityXmlReader
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 将设备身份节点转换为设备身份视图
        /// </summary>
        /// <param name="identityNode">设备身份节点</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>设备身份视图</returns>
        public JToken ToView(XmlNode identityNode, XmlNamespaceManager namespaceManager)
        {
            //写入日志
            log.Debug("将设备身份节点转化为设备身份视图...");
            //实例化一个设备身份视图
            JToken identityView = new JObject();

            //读取供应商标识特性
            XmlAttribute vendorIdAttr = identityNode.Attributes["VendorID"];
            //声明一个供应商标识
            String vendorId = null;
            //如果供应商标识特性不为空
            if(vendorIdAttr != null)
            {
                //读取供应商标识
                vendorId = vendorIdAttr.Value;
            }
            //写入供应商标识
            identityView["VendorId"] = vendorId;

            //读取设备标识特性
            XmlAttribute deviceIdAttr = identityNode.Attributes["DeviceID"];
            //声明一个设备标识
            String deviceId = null;
            //如果设备标识特性不为空
            if(deviceIdAttr != null)
            {
                //读取设备标识
                deviceId = deviceIdAttr.Value;
            }
            //写入设备标识
            identityView["DeviceId"] = deviceId;

            //读取信息文本
            XmlNode infoTextNode = identityNode.SelectSingleNode("gsd:InfoText", namespaceManager);
            //声明一个信息文本标识符
            String infoTextId = null;
            //如果信息文本节点不为空
            if(infoTextNode != null)
            {
                //则读取文本标识符特性
                XmlAttribute textIdAttr = infoTextNode.Attributes["TextId"];
                //如果文本标识符特性不为空
                if(textIdAttr != null)
                {
                    //则读取文本标识符
                    infoTextId = textIdAttr.Value;
                }
            }
            //写入信息文本标识符
            identityView["InfoTextId"] = infoTextId;

            //声明一个供应商名称
            String vendorName = null;
            //读取供应商名称节点
            XmlNode vendorNameNode = identityNode.SelectSingleNode("gsd:VendorName", namespaceManager);
            //如果供应商名称节点不为空
            if(vendorNameNode != null)
            {
                //则读取值特性
                XmlAttribute valueAttr = vendorNameNode.Attributes["Value"];
                //如果值特性不为空
                if(valueAttr != null)
                {
                    //则读取值
                    vendorName = valueAttr.Value;
                }
            }
            //写入供应商名称
            identityView["VendorName"] = vendorName;

            //写入日志
            log.Debug("转化完成");
            //返回设备身份视图
            return identityView;
        }
    }
}
