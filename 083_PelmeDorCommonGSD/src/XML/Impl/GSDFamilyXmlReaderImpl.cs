using NLog;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Xml;

namespace PelmeDor.Common.GSD.XML.Impl
{
    /// <summary>
    /// GSD族XML读取器实现
    /// </summary>
    [AppService(Name = "GSDFamilyXmlReader", Type = typeof(IGSDFamilyXmlReader))]
    public class GSDFamilyXmlReaderImpl: IGSDFamilyXmlReader
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 将族节点转换为族视图
        /// </summary>
        /// <param name="familyNode">族节点</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>族视图</returns>
        public JToken ToView(XmlNode familyNode, XmlNamespaceManager namespaceManager)
        {
            //写入日志
            log.Debug("将族节点转化为族视图...");
            //实例化一个族视图
            JToken familyView = new JObject();

            //读取主族
            XmlAttribute mainFamilyAttr = familyNode.Attributes["MainFamily"];
            //声明一个主族
            String mainFamily = null;
            //如果主族不为空
            if(mainFamilyAttr != null)
            {
                //则读取主族
                mainFamily = mainFamilyAttr.Value;
            }
            //写入主族
            familyView["MainFamily"] = mainFamily;

            //读取产品族
            XmlAttribute productFamilyAttr = familyNode.Attributes["ProductFamily"];
            //声明一个产品族
            String productFamily = null;
            //如果产品族特性不为空
            if(productFamilyAttr != null)
            {
                //读取产品族
                productFamily = productFamilyAttr.Value;
            }
            //写入产品族
            familyView["ProductFamily"] = productFamily;

            //写入日志
            log.Debug("转化完成");
            //返回族视图
            return familyView;
        }
    }
}
