/*
 * Converts a profile header element into a flat JSON object. Seven text children, from
 * ProfileIdentification through AdditionalInformation, are copied from their InnerText, and each
 * of those keys is always written, holding null when the child is absent. The
 * gsd:ISO15745Reference child goes to ReferenceXmlReader, and the repeated gsd:IASInterfaceType
 * children are gathered into a string array. Unlike the scalar keys, both of these are left out
 * entirely when there is nothing to store. For example, three IASInterfaceType elements with texts
 * "A", "" and "B" give ["A","B"], and if all three are empty the key is absent.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using NLog;

using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.XML.Impl
{
    /// <summary>
    /// GSD简介头XML读取器实现
    /// </summary>
    [AppService(Name = "GSDProfileHeaderXmlReader", Type = typeof(IGSDProfileHeaderXmlReader))]
    public class GSDProfileHeaderXmlReaderImpl: IGSDProfileHeaderXmlReader
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Called only when a gsd:ISO15745Reference child exists, and without a null check, so it
        /// must be set before such a header is read.
        /// </summary>
        [AppResource("GSDISO15745ReferenceXmlReader")]
        public IGSDISO15745ReferenceXmlReader ReferenceXmlReader;

        /// <summary>
        /// 将简介头节点转换为简介头视图
        /// </summary>
        /// <param name="headerNode">简介头节点</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>简介头视图</returns>
        public JToken ToView(XmlNode headerNode, XmlNamespaceManager namespaceManager)
        {
            //写入日志
            log.Debug("将简介头节点转化为简介头视图...");
            //实例化简介头视图
            JToken headerView = new JObject();

            //声明一个简介标识
            String profileIdentification = null;
            //读取简介标识节点
            XmlNode idenNode = headerNode.SelectSingleNode("gsd:ProfileIdentification", namespaceManager);
            //如果简介标识节点不为空
            if (idenNode != null)
            {
                // InnerText joins all text beneath the node, so an empty ProfileIdentification
                // element stores "" while a missing one stores null. Consumers can tell the two
                // apart.
                profileIdentification = idenNode.InnerText;
            }
            //写入简介标识
            headerView["ProfileIdentification"] = profileIdentification;

            //声明一个简介修订
            String profileRevision = null;
            //读取简介修订节点
            XmlNode revNode = headerNode.SelectSingleNode("gsd:ProfileRevision", namespaceManager);
            //如果简介修订节点不为空	
            if (revNode != null)
            {
                // The revision is kept as raw text, with no parsing or validation, so a value such
                // as "V1.0" passes through unchanged.
                profileRevision = revNode.InnerText;
            }
            //写入简介修订
            headerView["ProfileRevision"] = profileRevision;

            //声明一个简介名称
            String profileName = null;
            //读取简介名称节点
            XmlNode nameNode = headerNode.SelectSingleNode("gsd:ProfileName", namespaceManager);
            //如果简介名称节点不为空
            if (nameNode != null)
            {
                // Only the first gsd:ProfileName child is read, because SelectSingleNode ignores
                // any later duplicates.
                profileName = nameNode.InnerText;
            }
            //写入简介名称
            headerView["ProfileName"] = profileName;

            //声明一个简介来源
            String profileSource = null;
            //读取简介来源节点
            XmlNode sourceNode = headerNode.SelectSingleNode("gsd:ProfileSource", namespaceManager);
            //如果简介来源不为空
            if(sourceNode != null)
            {
                // The text is copied with its whitespace intact, because InnerText is not trimmed.
                profileSource = sourceNode.InnerText;
            }
            //写入简介来源
            headerView["ProfileSource"] = profileSource;

            //声明一个简介类标识
            String profileClassId = null;
            //读取简介类标识节点
            XmlNode classIdNode = headerNode.SelectSingleNode("gsd:ProfileClassID", namespaceManager);
            //如果简介类标识节点不为空
            if(classIdNode != null)
            {
                // The view key keeps the XML spelling ProfileClassID, not the casing of the local
                // variable.
                profileClassId = classIdNode.InnerText;
            }
            //写入简介类标识
            headerView["ProfileClassID"] = profileClassId;

            //声明一个简介日期
            String profileDate = null;
            //读取简介日期节点
            XmlNode dateNode = headerNode.SelectSingleNode("gsd:ProfileDate", namespaceManager);
            //如果简介日期节点不为空
            if(dateNode != null)
            {
                // The date is stored as the element's text, not converted to a DateTime, so its
                // format is whatever the file contains.
                profileDate = dateNode.InnerText;
            }
            //写入简介日期
            headerView["ProfileDate"] = profileDate;

            //声明附加信息
            String additionalInformation = null;
            //读取附加信息节点
            XmlNode addInfoNode = headerNode.SelectSingleNode("gsd:AdditionalInformation", namespaceManager);
            //如果附加信息节点不为空
            if(addInfoNode != null)
            {
                // InnerText flattens any nested markup, so child elements inside
                // AdditionalInformation add only their text to this string.
                additionalInformation = addInfoNode.InnerText;
            }
            //写入附加信息
            headerView["AdditionalInformation"] = additionalInformation;

            //读取ISO 15745参考节点
            XmlNode iso15745RefNode = headerNode.SelectSingleNode("gsd:ISO15745Reference", namespaceManager);
            //如果ISO 15745参考节点不为空
            if(iso15745RefNode != null)
            {
                //读取ISO 15745参考视图
                JToken iso15745RefView = this.ReferenceXmlReader.ToView(iso15745RefNode, namespaceManager);
                //如果ISO 15745参考视图不为空
                if(iso15745RefView != null)
                {
                    //则写入ISO 15745参考视图到简介头视图
                    headerView["ISO15745Reference"] = iso15745RefView;
                }
            }

            //声明一个IAS接口列表
            List<String> ifaceList = null;
            //读取IAS接口节点列表
            XmlNodeList iasIfaceNodeList = headerNode.SelectNodes("gsd:IASInterfaceType", namespaceManager);
            //如果IAS接口节点列表不为空且大于0
            if(iasIfaceNodeList != null && iasIfaceNodeList.Count > 0)
            {
                //实例化IAS接口列表
                ifaceList = new List<String>();
                //遍历IAS接口节点列表
                foreach(XmlNode iasIfaceNode in iasIfaceNodeList)
                {
                    //读取IAS接口
                    String iface = iasIfaceNode.InnerText;
                    //如果IAS接口不为空
                    if(!String.IsNullOrEmpty(iface))
                    {
                        //则将IAS接口加到IAS接口列表
                        ifaceList.Add(iface);
                    }
                }
            }

            //如果IAS接口列表不为空且大于0
            if(ifaceList != null && ifaceList.Count > 0)
            {
                //将IAS接口列表转化为JSON数组
                JArray ifaceArray = JArray.FromObject(ifaceList);
                //如果JSON数组不为空且大于0
                if(ifaceArray != null && ifaceArray.Count > 0)
                {
                    //则将JSON数组加到简介头视图
                    headerView["IASInterfaceTypeList"] = ifaceArray;
                }
            }

            //写入日志
            log.Debug("转化完成");
            //返回简介头视图
            return headerView;
        }
    }
}
