/*
 * Builds the JSON view of a submodule list element. It gathers PortSubmoduleItem children and
 * SubmoduleItem children separately and hands each group to its own injected reader. The two
 * results are stored under separate keys, so either key, both or neither may appear.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Xml;
using PelmeDor.Common.GSD.XML;

namespace PelmeDor.Common.GSD.XML.Impl
{
    [AppService(Name = "GSDSubmoduleListXmlReader", Type = typeof(IGSDSubmoduleListXmlReader))]
    public class GSDSubmoduleListXmlReaderImpl : IGSDSubmoduleListXmlReader
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("GSDPortSubmoduleItemXmlReader")]
        public IGSDPortSubmoduleItemXmlReader PortSubmoduleItemXmlReader;

        [AppResource("GSDSubmoduleItemXmlReader")]
        public IGSDSubmoduleItemXmlReader SubmoduleItemXmlReader;

        public JToken ToView(XmlNode listNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将子模块列表节点转化为子模块列表视图...");
            JToken list = new JObject();

            // The two kinds are selected independently, so the document order between interleaved
            // port and regular submodule items is not kept; only order within each kind survives.
            XmlNodeList portSubmoduleItemNodeList = listNode.SelectNodes("gsd:PortSubmoduleItem", namespaceManager);
            if (portSubmoduleItemNodeList!=null && portSubmoduleItemNodeList.Count>0)
            {
                JArray portSubmoduleItemList = PortSubmoduleItemXmlReader.ToView(portSubmoduleItemNodeList, namespaceManager);
                if (portSubmoduleItemList!=null && portSubmoduleItemList.Count>0)
                {
                    list["PortSubmoduleItemList"] = portSubmoduleItemList;
                }
            }

            // Evaluated whether or not port items were found, unlike the record data list reader,
            // where one kind excludes the other.
            XmlNodeList submoduleItemNodeList = listNode.SelectNodes("gsd:SubmoduleItem", namespaceManager);
            if (submoduleItemNodeList!=null && submoduleItemNodeList.Count>0)
            {
                JArray submoduleItemList = SubmoduleItemXmlReader.ToView(submoduleItemNodeList, namespaceManager);
                if (submoduleItemList!=null && submoduleItemList.Count>0)
                {
                    list["SubmoduleItemList"] = submoduleItemList;
                }
            }

            log.Debug("转化完成");
            // Never null; an element with no matching children gives an empty object rather than
            // null.
            return list;
        }
    }
}
