/*
 * Builds a JSON view of a GSD request element. Length and APStructureIdentifier are copied as
 * strings and API is parsed to an integer. The Const, Ref and MenuList/MenuItem children go to
 * three injected readers, whose arrays become ConstDataList, ReferenceList and MenuItemList. The
 * list overload runs each node through the single-node overload in document order and returns null
 * instead of an empty array. A child array is attached only when its reader returns a non-empty
 * array, so a missing section leaves no key at all.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Xml;

namespace PelmeDor.Common.GSD.XML.Impl {
    /// <summary>
    /// GSD请求XML读取器
    /// </summary>
    [AppService(Name = "GSDRequestXmlReader", Type = typeof(IGSDRequestXmlReader))]
    public class GSDRequestXmlReaderImpl : IGSDRequestXmlReader {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The three reader fields are used without null checks, each only when its child elements
        /// exist, so each must be set before a request containing those children is converted.
        /// </summary>
        [AppResource("GSDConstXmlReader")]
        public IGSDConstXmlReader ConstXmlReader;

        [AppResource("GSDReferenceXmlReader")]
        public IGSDReferenceXmlReader ReferenceXmlReader;

        [AppResource("GSDMenuItemXmlReader")]
        public IGSDMenuItemXmlReader MenuItemXmlReader;

        /// <summary>
        /// 将请求节点列表转化为请求视图列表
        /// </summary>
        /// <param name="requestNodeList">请求节点列表</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>请求视图列表</returns>
        public JArray ToView(XmlNodeList requestNodeList, XmlNamespaceManager namespaceManager) {
            log.Debug("将请求节点列表转化为请求视图列表...");
            // Left null when no nodes are given, so the method returns null rather than an empty
            // array.
            JArray requestList = null;
            if (requestNodeList != null && requestNodeList.Count > 0) {
                requestList = new JArray();
                foreach (XmlNode requestNode in requestNodeList) {
                    JToken request = ToView(requestNode, namespaceManager);
                    if (request != null) {
                        requestList.Add(request);
                    }
                }
            }
            log.Debug("转化完成");
            if (requestList != null && requestList.Count > 0) {
                return requestList;
            } else {
                return null;
            }
        }

        /// <summary>
        /// 将请求节点转化为请求视图
        /// </summary>
        /// <param name="requestNode">请求节点</param>
        /// <param name="namespaceManager">命名空间管理器</param>
        /// <returns>请求视图</returns>
        public JToken ToView(XmlNode requestNode, XmlNamespaceManager namespaceManager) {
            log.Debug("将请求节点转化为请求视图...");
            JToken request = new JObject();
            // Length
            string length = null;
            XmlAttribute lengthAttr = requestNode.Attributes["Length"];
            if (lengthAttr != null) {
                length = lengthAttr.Value;
            }
            request["Length"] = length;
            // API
            int api = 0;
            // API defaults to 0 when the attribute is missing, empty or unparsable.
            XmlAttribute apiAttr = requestNode.Attributes["API"];
            if (apiAttr != null) {
                string apiText = apiAttr.Value;
                if (!string.IsNullOrEmpty(apiText)) {
                    try {
                        // A parse failure, such as API="0x10" or a value beyond the int range, is
                        // logged and leaves api at 0, so the request is still built; API="16"
                        // gives 16.
                        api = int.Parse(apiText);
                    } catch (Exception e) {
                        log.Error(e, "无法将字符串转化为数字");
                    }
                }
            }
            request["API"] = api;
            // APStructureIdentifier
            string apIdent = null;
            XmlAttribute apIdentAttr = requestNode.Attributes["APStructureIdentifier"];
            if (apIdentAttr != null) {
                apIdent = apIdentAttr.Value;
            }
            request["APStructureIdentifier"] = apIdent;

            // 常数数据列表
            XmlNodeList constNodeList = requestNode.SelectNodes("gsd:Const", namespaceManager);
            // Only direct Const children are selected, since the path is relative with no
            // descendant axis; the gsd prefix must be mapped in the namespace manager.
            if (constNodeList != null && constNodeList.Count > 0) {
                JArray constDataList = ConstXmlReader.ToView(constNodeList, namespaceManager);
                if (constDataList != null && constDataList.Count > 0) {
                    request["ConstDataList"] = constDataList;
                }
            }

            // 参考列表
            XmlNodeList refNodeList = requestNode.SelectNodes("gsd:Ref", namespaceManager);
            if (refNodeList != null && refNodeList.Count > 0) {
                JArray referenceList = ReferenceXmlReader.ToView(refNodeList, namespaceManager);
                if (referenceList != null && referenceList.Count > 0) {
                    request["ReferenceList"] = referenceList;
                }
            }

            // 菜单项列表
            XmlNode menuNode = requestNode.SelectSingleNode("gsd:MenuList", namespaceManager);
            // MenuItem elements are read only from the first MenuList child; a request with no
            // MenuList gets no MenuItemList key.
            if (menuNode != null) {
                XmlNodeList itemNodeList = menuNode.SelectNodes("gsd:MenuItem", namespaceManager);
                if (itemNodeList != null && itemNodeList.Count > 0) {
                    JArray menuItemList = MenuItemXmlReader.ToView(itemNodeList, namespaceManager);
                    if (menuItemList != null && menuItemList.Count > 0) {
                        request["MenuItemList"] = menuItemList;
                    }
                }
            }
            log.Debug("转化完成");
            return request;
        }
    }
}
