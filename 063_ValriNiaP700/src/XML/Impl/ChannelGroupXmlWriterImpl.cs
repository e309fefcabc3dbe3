/*
 * Builds XML module elements from JSON module objects of the shape the reader produces. Each
 * object becomes an element named by its Category. type, name and id are always written, count and
 * address attributes only when present and non-empty, and slot always. Channel children are
 * created by the injected ChannelXmlWriter. Created nodes are not attached to parentNode; the
 * caller appends them where needed.
 */
#region Std. using
using System;
using System.Collections.Generic;
using System.Xml;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
#endregion

namespace ValriNia.P700.XML.Impl
{
    /// <summary>
    /// 板卡类型文件写入服务类。
    /// </summary>
    [AppServiceAttribute(
       Names = new string[] { "ChannelGroupXmlWriter" },
       Types = new Type[] { typeof(IChannelGroupXmlWriter) }
       )]
    public class ChannelGroupXmlWriterImpl : IChannelGroupXmlWriter
    {
        /// <summary>
        /// 通道配置文件写入器。
        /// </summary>
        [Mimevan.Tools.App.Local.AppResourceAttribute("ChannelXmlWriter")]
        public IChannelXmlWriter ChannelWriter;

        /// <summary>
        /// 根据板卡段参数生成对应的xml文件的板卡节点。
        /// </summary>
        /// <param name="doc">当前XML文档</param>
        /// <param name="parentNode">当前节点(单板)对应的父节点</param>
        /// <param name="param">板卡段参数</param>
        /// <returns>板卡节点数组</returns>
        public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray param)
        {
            // Returns null instead of an empty list when param yields no nodes.
            List<XmlNode> nodeList = new List<XmlNode>();
            foreach (JToken p in param)
            {
                XmlNode node = ToNode(doc, parentNode, p);
                if (p != null)
                {
                    nodeList.Add(node);
                }
            }
            if (nodeList.Count > 0)
            {
                return nodeList;
            }

            return null;
        }

        /// <summary>
        /// 根据板卡参数生成对应的xml文件的板卡节点。
        /// </summary>
        /// <param name="doc">当前XML文档</param>
        /// <param name="parentNode">当前节点(单板)对应的父节点</param>
        /// <param name="param">板卡参数</param>
        /// <returns>板卡节点</returns>
        public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken param)
        {
            //板卡类型
            string category = param.Value<string>("Category");

            //当前节点
            XmlNode moduleNode = doc.CreateElement(category);

            //板卡类型
            XmlAttribute valueAttribute = doc.CreateAttribute("type");
            // These three attributes are appended without a presence check, unlike the counts and
            // addresses below.
            valueAttribute.Value = param.Value<string>("ModuleType");
            moduleNode.Attributes.Append(valueAttribute);

            //板卡名称
            valueAttribute = doc.CreateAttribute("name");
            valueAttribute.Value = param.Value<string>("ModuleTypeName");
            moduleNode.Attributes.Append(valueAttribute);

            //板卡编号
            valueAttribute = doc.CreateAttribute("id");
            valueAttribute.Value = param.Value<string>("PositionName");
            moduleNode.Attributes.Append(valueAttribute);

            //数字量输出数目
            string DOCountStr = param.Value<string>("DOCount");
            // Value<string> converts the integer stored by the reader to text, so DOCount 16
            // becomes DO="16". A missing key gives null, and the attribute is left off.
            if (DOCountStr != null && DOCountStr.Length > 0)
            {
                valueAttribute = doc.CreateAttribute("DO");
                valueAttribute.Value = DOCountStr;
                moduleNode.Attributes.Append(valueAttribute);
            }

            //数字量输入数目
            string DICountStr = param.Value<string>("DICount");
            if (DICountStr != null && DICountStr.Length > 0)
            {
                valueAttribute = doc.CreateAttribute("DI");
                valueAttribute.Value = DICountStr;
                moduleNode.Attributes.Append(valueAttribute);
            }

            //模拟量输出数目
            string AOCountStr = param.Value<string>("AOCount");
            if (AOCountStr != null && AOCountStr.Length > 0)
            {
                valueAttribute = doc.CreateAttribute("AO");
                valueAttribute.Value = AOCountStr;
                moduleNode.Attributes.Append(valueAttribute);
            }

            //模拟量输入数目
            string AICountStr = param.Value<string>("AICount");
            if (AICountStr != null && AICountStr.Length > 0)
            {
                valueAttribute = doc.CreateAttribute("AI");
                valueAttribute.Value = AICountStr;
                moduleNode.Attributes.Append(valueAttribute);
            }

            //扰动基地址
            string addrOutStr = param.Value<string>("AddrOut");
            // Addresses are written back as plain decimal text, the form the reader's Int32.Parse
            // accepts.
            if (addrOutStr != null && addrOutStr.Length > 0)
            {
                valueAttribute = doc.CreateAttribute("addr_out");
                valueAttribute.Value = addrOutStr;
                moduleNode.Attributes.Append(valueAttribute);
            }

            //输入数据表起始地址
            string addrInStr = param.Value<string>("AddrIn");
            if (addrInStr != null && addrInStr.Length > 0)
            {
                valueAttribute = doc.CreateAttribute("addr_in");
                valueAttribute.Value = addrInStr;
                moduleNode.Attributes.Append(valueAttribute);
            }

            //板卡顺序编号
            string orderNumberStr = param.Value<string>("OrderNumber");
            // slot is the only numeric attribute with a default. A missing or empty OrderNumber
            // gives slot="0", while OrderNumber 2 gives slot="2".
            if (orderNumberStr == null || (orderNumberStr.Length < 1))
            {
                orderNumberStr = "0";
            }
            valueAttribute = doc.CreateAttribute("slot");
            valueAttribute.Value = orderNumberStr;
            moduleNode.Attributes.Append(valueAttribute);

            //通道列表
            JArray _channelList = param["ChannelList"] as JArray;
            // A ChannelList that is missing or not a JArray becomes null through the as cast, so
            // the module is written with no channel children.
            if (_channelList != null && _channelList.Count > 0)
            {
                // moduleNode is passed as parentNode, and the returned channel nodes are appended
                // to it here in list order.
                List<XmlNode> channelList = ChannelWriter.ToNode(doc, moduleNode, _channelList);
                if (channelList != null && channelList.Count > 0)
                {
                    foreach (XmlNode node in channelList)
                    {
                        moduleNode.AppendChild(node);
                    }
                }
            }

            return moduleNode;
        }
    }
}
