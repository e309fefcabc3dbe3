/*
 * Builds the root DP element for a configuration: enable is always "1", count comes from
 * DeviceCount and file_name from Name, and each entry of DeviceList becomes a SLAVE child through
 * the device writer.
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
	[AppService(Names = new[]{"DPConfigXmlWriter"}, Types = new[]{typeof(IDPConfigXmlWriter)})]
	public class DPConfigXmlWriterImpl : IDPConfigXmlWriter
	{
		[AppResource("DPDeviceXmlWriter")]
		public IDPDeviceXmlWriter DeviceXmlWriter;
		// The returned element is not attached to parentNode; the caller must append it.
		public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken configJToken){
			XmlNode dpNode = doc.CreateElement("DP");
			XmlAttribute enableAttribute = doc.CreateAttribute("enable");
			enableAttribute.Value = "1";
			dpNode.Attributes.Append(enableAttribute);
			XmlAttribute countAttribute = doc.CreateAttribute("count");
			// count is copied as given, not computed from DeviceList, so the two can disagree.
			countAttribute.Value = configJToken.Value<string>("DeviceCount");
			dpNode.Attributes.Append(countAttribute);
			XmlAttribute fileNameAttribute = doc.CreateAttribute("file_name");
			fileNameAttribute.Value = configJToken.Value<string>("Name");
			dpNode.Attributes.Append(fileNameAttribute);
			JArray JDeviceList = configJToken["DeviceList"] as JArray;
			if(JDeviceList != null && JDeviceList.Count > 0){
				List<XmlNode> deviceList = DeviceXmlWriter.ToNode(doc, dpNode, JDeviceList);
				if(deviceList != null && deviceList.Count > 0){
					foreach (XmlNode node in deviceList) {
						dpNode.AppendChild(node);
					}
				}
			}
			return dpNode;
		}
	}
}
