/*
 * Turns module elements of a configuration XML document into JSON objects. Each module becomes a
 * JObject whose Category is the element name. Its type, name and id attributes are copied as
 * strings, its count, address and slot attributes are parsed to integers, and its child channel
 * elements are converted by the injected ChannelXmlReader. The list overload collects these
 * objects into a JArray.
 */
#region Std. using
using System;
using System.Xml;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
#endregion

namespace ValriNia.P700.XML.Impl
{
    /// <summary>
    /// 板卡类型文件读取服务类。
    /// </summary>
    [AppServiceAttribute(
       Names = new string[] { "ChannelGroupXmlReader" },
       Types = new Type[] { typeof(IChannelGroupXmlReader) }
       )]
    public class ChannelGroupXmlReaderImpl : IChannelGroupXmlReader
    {
        /// <summary>
        /// 通道配置项读取服务
        /// </summary>
        [Mimevan.Tools.App.Local.AppResourceAttribute("ChannelXmlReader")]
        public IChannelXmlReader ChannelReader;

        /// <summary>
        /// 根据板卡节点列表生成板卡参数。
        /// </summary>
        /// <param name="moduleNodeList">板卡节点列表</param>
        /// <returns>板卡参数</returns>
        public JArray ToView(XmlNodeList moduleNodeList)
        {
            // An empty node list gives null, not an empty JArray, so callers must handle null.
            JArray param = new JArray();
            foreach (XmlNode node in moduleNodeList)
            {
                JToken p = ToView(node);
                if (p != null)
                {
                    param.Add(p);
                }
            }
            if (param.Count > 0)
            {
                return param;
            }

            return null;
        }

        /// <summary>
        /// 根据板卡节点生成板卡参数。
        /// </summary>
        /// <param name="moduleNode">板卡节点</param>
        /// <returns>板卡参数</returns>
        public JToken ToView(XmlNode moduleNode)
        {
            // Keys are added only for attributes that are present, so a missing attribute leaves
            // its key out instead of storing null. Example: <DI type="1" name="DI710" id="A1"
            // DI="16" slot="2"/> gives Category "DI", ModuleType "1", ModuleTypeName "DI710",
            // PositionName "A1", DICount 16 and OrderNumber 2.
            JToken moduleToken = new JObject();

            //板卡类型名
            moduleToken["Category"] = moduleNode.Name;

            //板卡类型
            XmlAttribute valueAttribute = moduleNode.Attributes["type"];
            if (valueAttribute != null)
            {
                moduleToken["ModuleType"] = valueAttribute.Value;
            }

            //板卡名称
            valueAttribute = moduleNode.Attributes["name"];
            if (valueAttribute != null)
            {
                moduleToken["ModuleTypeName"] = valueAttribute.Value;
            }

            //板卡编号
            valueAttribute = moduleNode.Attributes["id"];
            if (valueAttribute != null)
            {
                moduleToken["PositionName"] = valueAttribute.Value;
            }

            //数字量输出数目
            valueAttribute = moduleNode.Attributes["DO"];
            if (valueAttribute != null)
            {
                string DOCountStr = valueAttribute.Value;
                if (DOCountStr != null && DOCountStr.Length > 0)
                {
                    // An empty value is skipped, but any other text must parse as an Int32.
                    // Otherwise Int32.Parse throws FormatException or OverflowException, and the
                    // exception leaves both ToView overloads.
                    moduleToken["DOCount"] = Int32.Parse(DOCountStr);
                }
            }

            //数字量输入数目
            valueAttribute = moduleNode.Attributes["DI"];
            if (valueAttribute != null)
            {
                string DICountStr = valueAttribute.Value;
                if (DICountStr != null && DICountStr.Length > 0)
                {
                    moduleToken["DICount"] = Int32.Parse(DICountStr);
                }
            }

            //模拟量输出数目
            valueAttribute = moduleNode.Attributes["AO"];
            if (valueAttribute != null)
            {
                string AOCountStr = valueAttribute.Value;
                if (AOCountStr != null && AOCountStr.Length > 0)
                {
                    moduleToken["AOCount"] = Int32.Parse(AOCountStr);
                }
            }

            //模拟量输入数目
            valueAttribute = moduleNode.Attributes["AI"];
            if (valueAttribute != null)
            {
                string AICountStr = valueAttribute.Value;
                if (AICountStr != null && AICountStr.Length > 0)
                {
                    moduleToken["AICount"] = Int32.Parse(AICountStr);
                }
            }

            //扰动基地址
            valueAttribute = moduleNode.Attributes["addr_out"];
            if (valueAttribute != null)
            {
                string addrOutStr = valueAttribute.Value;
                if (addrOutStr != null && addrOutStr.Length > 0)
                {
                    // addr_out and addr_in are parsed as decimal, so text such as "0x10" throws
                    // FormatException.
                    moduleToken["AddrOut"] = Int32.Parse(addrOutStr);
                }
            }

            //输入数据表起始基地址
            valueAttribute = moduleNode.Attributes["addr_in"];
            if (valueAttribute != null)
            {
                string addrInStr = valueAttribute.Value;
                if (addrInStr != null && addrInStr.Length > 0)
                {
                    moduleToken["AddrIn"] = Int32.Parse(addrInStr);
                }
            }

            //板卡顺序编号
            valueAttribute = moduleNode.Attributes["slot"];
            if (valueAttribute != null)
            {
                string orderNumberStr = valueAttribute.Value;
                if (orderNumberStr != null && orderNumberStr.Length > 0)
                {
                    // slot becomes OrderNumber. The writer turns a missing OrderNumber back into
                    // slot="0".
                    moduleToken["OrderNumber"] = Int32.Parse(orderNumberStr);
                }
            }

            //通道列表
            XmlNodeList channelNodeList = moduleNode.SelectNodes("channel");
            // SelectNodes("channel") matches only direct child elements named channel. When there
            // are none, ChannelList is left out rather than set to null or an empty array.
            if (channelNodeList != null && channelNodeList.Count > 0)
            {
                // The list is known to be non-empty here, so the channel reader returns a JArray
                // of channel objects, not null.
                moduleToken["ChannelList"] = ChannelReader.ToView(channelNodeList);
            }

            return moduleToken;
        }
    }
}
