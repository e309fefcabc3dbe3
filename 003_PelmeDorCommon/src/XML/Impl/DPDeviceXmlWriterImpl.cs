/*
 * Writes each device JSON object as a SLAVE element with id from Position, name from DeviceType,
 * count from ModuleCount and slot from OrderNumber, and appends the group elements built from its
 * ModuleList. It sits between the config writer, which calls the array overload, and the
 * channel-group writer.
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
	[AppService(Names = new[]{"DPDeviceXmlWriter"}, Types = new[]{typeof(IDPDeviceXmlWriter)})]
	public class DPDeviceXmlWriterImpl : IDPDeviceXmlWriter
	{
		[AppResource("DPChannelGroupXmlWriter")]
		public IDPChannelGroupXmlWriter GroupXmlWriter;
		// Returns null for an empty array, which the config writer checks before appending.
		public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray param){
			List<XmlNode> nodeList = new List<XmlNode>();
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
		public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken deviceJToken){
			XmlNode element = doc.CreateElement("SLAVE");
			XmlAttribute idAttribute = doc.CreateAttribute("id");
			idAttribute.Value = deviceJToken.Value<string>("Position");
			element.Attributes.Append(idAttribute);
			XmlAttribute nameAttribute = doc.CreateAttribute("name");
			nameAttribute.Value = deviceJToken.Value<string>("DeviceType");
			element.Attributes.Append(nameAttribute);
			string ModuleCount = deviceJToken.Value<string>("ModuleCount");
			// A missing or empty ModuleCount is written as "0", so count is never empty; ""
			// becomes "0", while "3" passes unchanged.
			if(ModuleCount == null || ModuleCount.Length < 1){
				ModuleCount = "0";
			}
			XmlAttribute countAttribute = doc.CreateAttribute("count");
			countAttribute.Value = ModuleCount;
			element.Attributes.Append(countAttribute);
			XmlAttribute slotAttribute = doc.CreateAttribute("slot");
			slotAttribute.Value = deviceJToken.Value<string>("OrderNumber");
			element.Attributes.Append(slotAttribute);
			JArray JModuleList = deviceJToken["ModuleList"] as JArray;
			if(JModuleList != null && JModuleList.Count > 0){
				// Group nodes come back unattached and are appended here in array order.
				List<XmlNode> groupList = GroupXmlWriter.ToNode(doc, element, JModuleList);
				if(groupList != null && groupList.Count > 0){
					foreach (XmlNode node in groupList) {
						element.AppendChild(node);
					}
				}
			}
			return element;
		}
	}
}
