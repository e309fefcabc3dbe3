/*
 * Builds module-group XML elements from JSON view objects, the reverse of
 * ChannelGroupXmlReaderImpl. The list overload converts each token in order and returns the nodes
 * unattached, or null for a null or empty array. The single-node overload creates an element named
 * after Category and writes every attribute from its matching key, whether or not the key is
 * present. It then appends the channel elements that ChannelWriter builds from ChannelList.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Xml;

namespace PelmeDor.P600.XML.Impl
{
	[AppService(Name = "ChannelGroupXmlWriter", Type = typeof(IChannelGroupXmlWriter))]
	public class ChannelGroupXmlWriterImpl : IChannelGroupXmlWriter
	{
		private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Named to match ChannelXmlWriterImpl's registration; it is used only when a group has
		/// channels.
		/// </summary>
		[AppResource("ChannelXmlWriter")]
		public IChannelXmlWriter ChannelWriter;


		public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray groupJArray)
		{
			log.Debug("将通道分组视图列表转化为通道分组节点列表...");
			List<XmlNode> groupNodeList = null;
			if (groupJArray != null && groupJArray.Count > 0)
			{
				groupNodeList = new List<XmlNode>();
				XmlNode groupNode;
				foreach (JToken groupJToken in groupJArray)
				{
					groupNode = this.ToNode(doc, parentNode, groupJToken);
					if (groupJToken != null)
					{
						groupNodeList.Add(groupNode);
					}
				}
			}
			log.Debug("转化完成");
			if (groupNodeList != null && groupNodeList.Count > 0)
			{
				return groupNodeList;
			}
			return null;
		}

		/// <summary>
		/// The returned element is created in doc but not inserted under parentNode; the caller
		/// attaches it.
		/// </summary>
		public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken groupJToken)
		{
			log.Debug("将通道分组视图转化为通道分组节点...");
			string categoryStr = groupJToken.Value<string>("Category");
			XmlNode groupNode = doc.CreateElement(categoryStr);

			XmlAttribute typeAttr = doc.CreateAttribute("type");
			typeAttr.Value = groupJToken.Value<string>("ModuleType");
			groupNode.Attributes.Append(typeAttr);

			XmlAttribute nameAttr = doc.CreateAttribute("name");
			nameAttr.Value = groupJToken.Value<string>("ModuleTypeName");
			groupNode.Attributes.Append(nameAttr);

			XmlAttribute idAttr = doc.CreateAttribute("id");
			idAttr.Value = groupJToken.Value<string>("PositionName");
			groupNode.Attributes.Append(idAttr);

			XmlAttribute DOAttr = doc.CreateAttribute("DO");
			// Value<string> turns the integer that the reader stored into text, so DOCount 8 is
			// written as DO="8". A missing key reads as null.
			DOAttr.Value = groupJToken.Value<string>("DOCount");
			groupNode.Attributes.Append(DOAttr);

			XmlAttribute DIAttr = doc.CreateAttribute("DI");
			DIAttr.Value = groupJToken.Value<string>("DICount");
			groupNode.Attributes.Append(DIAttr);

			XmlAttribute AOAttr = doc.CreateAttribute("AO");
			AOAttr.Value = groupJToken.Value<string>("AOCount");
			groupNode.Attributes.Append(AOAttr);

			XmlAttribute AIAttr = doc.CreateAttribute("AI");
			AIAttr.Value = groupJToken.Value<string>("AICount");
			groupNode.Attributes.Append(AIAttr);

			XmlAttribute addrOutAttr = doc.CreateAttribute("addr_out");
			addrOutAttr.Value = groupJToken.Value<string>("AddrOut");
			groupNode.Attributes.Append(addrOutAttr);

			XmlAttribute addrInAttr = doc.CreateAttribute("addr_in");
			addrInAttr.Value = groupJToken.Value<string>("AddrIn");
			groupNode.Attributes.Append(addrInAttr);

			XmlAttribute orderNumberAttr = doc.CreateAttribute("slot");
			orderNumberAttr.Value = groupJToken.Value<string>("OrderNumber");
			groupNode.Attributes.Append(orderNumberAttr);

			// A missing key or a non-array value makes the cast give null, and then no channel
			// elements are added.
			JArray ChannelJArray = groupJToken["ChannelList"] as JArray;
			if (ChannelJArray != null && ChannelJArray.Count > 0)
			{
				// groupNode is passed as the parent, but the channel nodes are still appended
				// here, in the order ChannelWriter returned them.
				List<XmlNode> ChannelNodeList = ChannelWriter.ToNode(doc, groupNode, ChannelJArray);
				if (ChannelNodeList != null && ChannelNodeList.Count > 0)
				{
					foreach (XmlNode ChannelNode in ChannelNodeList)
					{
						groupNode.AppendChild(ChannelNode);
					}
				}
			}
			log.Debug("转化完成");
			return groupNode;
		}
	}
}
