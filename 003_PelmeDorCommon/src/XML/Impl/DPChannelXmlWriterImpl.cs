/*
 * Writes each channel JSON object as a channel element with name, mode (from DataType), opc and
 * slot attributes; the array overload skips null results and returns null when nothing was built.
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
	[AppService(Names = new[]{"DPChannelXmlWriter"}, Types = new[]{typeof(IDPChannelXmlWriter)})]
	public class DPChannelXmlWriterImpl : IDPChannelXmlWriter
	{
		public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray param){
			List<XmlNode> nodeList = new List<XmlNode>();
			foreach (JToken jToken in param) {
				XmlNode node = ToNode(doc, parentNode, jToken);
				if (node != null) {
					nodeList.Add(node);
				}
			}
			if(nodeList.Count > 0){
				return nodeList;
			}
			return null;	
		}
		
		public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken param){
			XmlNode element = doc.CreateElement("channel");
			XmlAttribute nameAttribute = doc.CreateAttribute("name");
			nameAttribute.Value = param.Value<string>("Name");
			element.Attributes.Append(nameAttribute);

			XmlAttribute modeAttribute = doc.CreateAttribute("mode");
			modeAttribute.Value = param.Value<string>("DataType");
			element.Attributes.Append(modeAttribute);

			// OPC is written as "1" or "0"; a missing OPC key reads as false.
			bool J_OPC = param.Value<bool>("OPC");
			XmlAttribute opcAttribute = doc.CreateAttribute("opc");
			opcAttribute.Value = J_OPC ? "1" : "0";
			element.Attributes.Append(opcAttribute);

			// OrderNumber is read as an int, so a missing key gives slot "0", and a string such as
			// "07" is written as "7".
			int orderNumber = param.Value<int>("OrderNumber");
			XmlAttribute slotAttribute = doc.CreateAttribute("slot");
			slotAttribute.Value = "" + orderNumber;
			element.Attributes.Append(slotAttribute);
			return element;
		}
		
	}
}
