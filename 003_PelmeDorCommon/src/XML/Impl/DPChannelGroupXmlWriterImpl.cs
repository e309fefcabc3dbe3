/*
 * Turns channel-group JSON into XML elements: each group becomes one element whose tag name is its
 * Category value. The element carries the group's type, name, position, DO/DI/AO/AI counts, in and
 * out addresses and order number as attributes, and its channels, written by the channel writer,
 * are appended as children. The array overload builds one element per group for the device writer
 * to attach.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System.Collections.Generic;
using System.Xml;

namespace PelmeDor.Common.XML.Impl
{
	[AppService(Names = new[]{"DPChannelGroupXmlWriter"}, Types = new[]{typeof(IDPChannelGroupXmlWriter)})]
	public class DPChannelGroupXmlWriterImpl : IDPChannelGroupXmlWriter
	{
		[AppResource("DPChannelXmlWriter")]
		public IDPChannelXmlWriter ChannelWriter;
		
		public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray param){
			List<XmlNode> nodeList = new List<XmlNode>();
			// Nodes are only returned, not attached to parentNode; an empty array yields null
			// rather than an empty list, which callers check for.
			foreach (JToken jToken in param) {
				XmlNode node = ToNode(doc, parentNode, jToken);
				if (jToken != null) {
					nodeList.Add(node);
				}
			}
			if(nodeList.Count > 0){
				return nodeList;
			}
			return null;	
		}
		
		public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken param){
			// Category becomes the element name, so it must be a valid XML name or CreateElement
			// throws.
			string moduleTypeName = param.Value<string>("Category");
			XmlNode element = doc.CreateElement(moduleTypeName);
			XmlAttribute attribute = doc.CreateAttribute("type");
			attribute.Value = param.Value<string>("ModuleType");
			element.Attributes.Append(attribute);
			XmlAttribute attribute1 = doc.CreateAttribute("name");
			attribute1.Value = param.Value<string>("ModuleTypeName");
			element.Attributes.Append(attribute1);
			XmlAttribute idAttribute = doc.CreateAttribute("id");
			// Position is written as the id attribute, and OrderNumber, further down, as slot.
			idAttribute.Value = param.Value<string>("Position");
			element.Attributes.Append(idAttribute);
			XmlAttribute DOAttribute = doc.CreateAttribute("DO");
			DOAttribute.Value = param.Value<string>("DOCount");
			element.Attributes.Append(DOAttribute);
			XmlAttribute DIAttribute = doc.CreateAttribute("DI");
			DIAttribute.Value = param.Value<string>("DICount");
			element.Attributes.Append(DIAttribute);
			XmlAttribute AOAttribute = doc.CreateAttribute("AO");
			AOAttribute.Value = param.Value<string>("AOCount");
			element.Attributes.Append(AOAttribute);
			XmlAttribute AIAttribute = doc.CreateAttribute("AI");
			AIAttribute.Value = param.Value<string>("AICount");
			element.Attributes.Append(AIAttribute);
			XmlAttribute addrOutAttribute = doc.CreateAttribute("addr_out");
			addrOutAttribute.Value = param.Value<string>("AddrOut");
			element.Attributes.Append(addrOutAttribute);
			XmlAttribute addrInAttribute = doc.CreateAttribute("addr_in");
			addrInAttribute.Value = param.Value<string>("AddrIn");
			element.Attributes.Append(addrInAttribute);
			XmlAttribute slotAttribute = doc.CreateAttribute("slot");
			slotAttribute.Value = param.Value<string>("OrderNumber");
			element.Attributes.Append(slotAttribute);
			// A missing, non-array or empty ChannelList gives an element with attributes only.
			JArray JChannelList = param["ChannelList"] as JArray;
			if(JChannelList != null && JChannelList.Count > 0){
				List<XmlNode> channelList = ChannelWriter.ToNode(doc, element, JChannelList);
				if(channelList != null && channelList.Count > 0){
					foreach (XmlNode node in channelList) {
						element.AppendChild(node);
					}
				}
			}
			return element;
		}
	}
}
