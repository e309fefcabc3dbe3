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
    /// GSD ISO15745参考XML读取器实现
    /// </summary>
    [AppService(Name = "GSDISO15745ReferenceXmlReader", Type = typeof(IGSDISO15745ReferenceXmlReader))]
    public class GSDISO15745ReferenceXmlReaderImpl: IGSDISO15745ReferenceXmlReader
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 将ISO15745参考节点转换为ISO15745参考视图
        /// </summary>
        /// <param name="referenceNode">ISO15745参考节点</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>ISO15745参考视图</returns>
        public JToken ToView(XmlNode referenceNode, XmlNamespaceManager namespaceManager)
        {
            //写入日志
            log.Debug("将ISO15745参考节点转化为ISO15745参考视图...");
            //实例化ISO15745参考视图
            JToken referenceView = new JObject();

            //声明一个ISO15745标识部分
            String iso15745Part = null;
            //读取ISO15745标识部分节点
            XmlNode iso15745PartNode = referenceNode.SelectSingleNode("gsd:ISO15745Part", namespaceManager);
            //如果ISO15745标识部分节点不为空
            if(iso15745PartNode != null)
            {
                //则读取标识部分
                iso15745Part = iso15745PartNode.InnerText;
            }
            //写入标识部分
            referenceView["ISO15745Part"] = iso15745Part;

            //声明一个ISO15745版本
            String iso15745Edition = null;
            //读取ISO15745版本节点
            XmlNode iso15745EditionNode = referenceNode.SelectSingleNode("gsd:ISO15745Edition", namespaceManager);
            //如果ISO15745版本节点不为空
            if(iso15745EditionNode != null)
            {
                //读取版本
                iso15745Edition = iso15745EditionNode.InnerText;
            }
            //写入版本
            referenceView["ISO15745Edition"] = iso15745Edition;

            //声明一个ISO15745协议技术
            String iso15745ProfileTechnology = null;
            //读取ISO15745协议技术节点
            XmlNode iso15745ProfileTechnologyNode = referenceNode.SelectSingleNode("gsd:ProfileTechnology", namespaceManager);
            //如果ISO15745协议技术节点不为空
            if(iso15745ProfileTechnologyNode != null)
            {
                //读取协议技术
                iso15745ProfileTechnology = iso15745ProfileTechnologyNode.InnerText;
            }
            //写入协议技术
            referenceView["ISO15745ProfileTechnology"] = iso15745ProfileTechnology;

            //写入日志
            log.Debug("转化完成");
            //返回ISO15745参考视图
            return referenceView;
        }
    }
}
