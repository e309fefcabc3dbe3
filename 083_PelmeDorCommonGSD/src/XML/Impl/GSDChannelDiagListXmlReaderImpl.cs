/*
 * Builds the JSON view of a channel diagnosis list by splitting the list node's children into
 * three groups and passing each group to its own injected item reader. The groups are
 * ChannelDiagItem, SystemDefinedChannelDiagItem and ProfileChannelDiagItem. Each group's array is
 * attached only when it has at least one element, so an empty group leaves its key out. A list
 * with none of these children becomes an empty object.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using System;
using System.Data.SQLite;
using System.Xml;

namespace PelmeDor.Common.GSD.XML.Impl
{
    [AppService(Name = "GSDChannelDiagListXmlReader", Type = typeof(IGSDChannelDiagListXmlReader))]
    public class GSDChannelDiagListXmlReaderImpl : IGSDChannelDiagListXmlReader
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The three readers are injected by the AppService names of the matching item reader
        /// classes in this namespace. Each one is called only when its element group is non-empty.
        /// </summary>
        [AppResource("GSDChannelDiagItemXmlReader")]
        public IGSDChannelDiagItemXmlReader ChannelDiagItemXmlReader;

        [AppResource("GSDSystemDefinedChannelDiagItemXmlReader")]
        public IGSDSystemDefinedChannelDiagItemXmlReader SystemDefinedChannelXmlReader;


        [AppResource("GSDProfileChannelDiagItemXmlReader")]
        public IGSDProfileChannelDiagItemXmlReader ProfileChannelDiagItemXmlReader;


        public Newtonsoft.Json.Linq.JToken ToView(XmlNode listNode, XmlNamespaceManager namespaceManager)
        {
            log.Debug("将通道诊断列表节点转化为通道诊断列表视图...");

            Newtonsoft.Json.Linq.JToken rChannelDiagList = new Newtonsoft.Json.Linq.JObject();

            // 通道诊断项列表
            XmlNodeList channelDiagItemNodeList = listNode.SelectNodes("gsd:ChannelDiagItem", namespaceManager);
            // SelectNodes collects all matching direct children in document order. Elements of
            // different groups that are interleaved in the XML end up in separate arrays, and
            // their relative order across groups is not kept.
            if (channelDiagItemNodeList != null && channelDiagItemNodeList.Count > 0)
            {
                Newtonsoft.Json.Linq.JArray rChannelDiagItemList = ChannelDiagItemXmlReader.ToView(channelDiagItemNodeList, namespaceManager);
                // The item readers return null for empty input, so the Count check only guards
                // against an empty array being attached.
                if (rChannelDiagItemList != null && rChannelDiagItemList.Count > 0)
                {
                    rChannelDiagList["ChannelDiagItemList"] = rChannelDiagItemList;
                }
            }

            // 系统定义的通道诊断项列表
            XmlNodeList systemChannelDiagItemNodeList = listNode.SelectNodes("gsd:SystemDefinedChannelDiagItem", namespaceManager);
            if (systemChannelDiagItemNodeList != null && systemChannelDiagItemNodeList.Count > 0)
            {
                Newtonsoft.Json.Linq.JArray rSystemDefinedChannelDiagItemList = SystemDefinedChannelXmlReader.ToView(systemChannelDiagItemNodeList, namespaceManager);
                if (rSystemDefinedChannelDiagItemList != null && rSystemDefinedChannelDiagItemList.Count > 0)
                {
                    rChannelDiagList["SystemDefinedChannelDiagItemList"] = rSystemDefinedChannelDiagItemList;
                }
            }


            // 简要通道诊断项列表
            XmlNodeList profileChannelDiagItemNodeList = listNode.SelectNodes("gsd:ProfileChannelDiagItem", namespaceManager);
            if (profileChannelDiagItemNodeList != null && profileChannelDiagItemNodeList.Count > 0)
            {
                Newtonsoft.Json.Linq.JArray rProfileChannelDiagItemList = ProfileChannelDiagItemXmlReader.ToView(profileChannelDiagItemNodeList, namespaceManager);
                if (rProfileChannelDiagItemList != null && rProfileChannelDiagItemList.Count > 0)
                {
                    // Unlike the other two groups, this array is stored under
                    // ProfileChannelDiagItem, with no List suffix, and consumers must read that
                    // exact key.
                    rChannelDiagList["ProfileChannelDiagItem"] = rProfileChannelDiagItemList;
                }
            }

            log.Debug("转化完成");
            return rChannelDiagList;
        }
    }
}
