/*
 * Builds channel elements from JSON channel views, the reverse of ChannelXmlReaderImpl. The list
 * overload converts each token in order, skips null results, and returns null for a null or empty
 * array. The single-node overload writes the name, mode, type, opc and slot attributes from Name,
 * DataType, ChannelType, OPC and OrderNumber.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Xml;

namespace PelmeDor.P600.XML.Impl
{
	[AppService(Name = "ChannelXmlWriter", Type = typeof(IChannelXmlWriter))]
	public class ChannelXmlWriterImpl : IChannelXmlWriter
	{
		private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();


		public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray channelJArray)
		{
			log.Debug("将通道视图列表转化为通道节点列表...");
			List<XmlNode> channelNodeList = null;
			if (channelJArray != null && channelJArray.Count > 0)
			{
				channelNodeList = new List<XmlNode>();
				XmlNode channelNode;
				foreach (JToken channelJToken in channelJArray)
				{
					channelNode = this.ToNode(doc, parentNode, channelJToken);
					if (channelNode != null)
					{
						channelNodeList.Add(channelNode);
					}
				}
			}
			log.Debug("转化完成");
			if (channelNodeList != null && channelNodeList.Count > 0)
			{
				return channelNodeList;
			}
			return null;
		}

		public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken channelJToken)
		{
			log.Debug("将通道视图转化为通道节点...");
			// The element is created in doc but not attached here; ChannelGroupXmlWriterImpl
			// appends it to the group element.
			XmlNode channelNode = doc.CreateElement("channel");
			XmlAttribute nameAttr = doc.CreateAttribute("name");
			nameAttr.Value = channelJToken.Value<string>("Name");
			channelNode.Attributes.Append(nameAttr);

			XmlAttribute dataTypeAttr = doc.CreateAttribute("mode");
			dataTypeAttr.Value = channelJToken.Value<string>("DataType");
			channelNode.Attributes.Append(dataTypeAttr);

			XmlAttribute channelTypeAttr = doc.CreateAttribute("type");
			channelTypeAttr.Value = channelJToken.Value<string>("ChannelType");
			channelNode.Attributes.Append(channelTypeAttr);

			// A missing OPC key reads as false and is written as opc="0".
			bool OPCBool = channelJToken.Value<bool>("OPC");
			XmlAttribute OPCAttr = doc.CreateAttribute("opc");
			OPCAttr.Value = OPCBool ? "1" : "0";
			channelNode.Attributes.Append(OPCAttr);

			// A missing OrderNumber reads as 0, and a string value such as "5" is converted,
			// giving slot="5".
			int orderNumber = channelJToken.Value<int>("OrderNumber");
			XmlAttribute orderNumberAttr = doc.CreateAttribute("slot");
			orderNumberAttr.Value = orderNumber.ToString();
			channelNode.Attributes.Append(orderNumberAttr);

			log.Debug("转化完成");
			return channelNode;
		}
	}
}
