/*
 * Turns one channel-controller XML element into a JSON view, including its network ports, serial
 * ports and module groups. The type, name, interface and id attributes are copied as strings into
 * LOCType, LOCTypeName, Protocol and PositionName. The count and slot attributes are parsed as
 * integers into Count and OrderNumber. Child elements are then delegated: ETH children go to
 * ETHReader, COM children to COMReader, and every child with an id attribute to ModuleReader. Each
 * list key is added only when its reader returns a non-empty array.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Xml;

namespace PelmeDor.P600.XML.Impl
{
	[AppService(Name = "LOCXmlReader", Type = typeof(ILOCXmlReader))]
	public class LOCXmlReaderImpl : ILOCXmlReader
	{
		private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Each of the three fields is named after a reader service; ETHXmlReaderImpl and
		/// ChannelGroupXmlReaderImpl register under the first and third names. Each field must be
		/// set before an element with the matching children is read.
		/// </summary>
		[AppResource("LOCETHProtocolXmlReader")]
		public ILOCETHProtocolXmlReader ETHReader;
		[AppResource("LOCCOMProtocolXmlReader")]
		public ILOCCOMProtocolXmlReader COMReader;
		[AppResource("ChannelGroupXmlReader")]
		public IChannelGroupXmlReader ModuleReader;


		public JToken ToView(XmlNode locNode)
		{
			log.Debug("将通道控制器节点转化为通道控制器视图...");
			JToken locNodeJToken = new JObject();

			string locTypeStr = null;
			XmlAttribute idAttr = locNode.Attributes["type"];
			if (idAttr != null)
			{
				locTypeStr = idAttr.Value;
			}
			locNodeJToken["LOCType"] = locTypeStr;

			string locTypeNameStr = null;
			XmlAttribute nameAttr = locNode.Attributes["name"];
			if (nameAttr != null)
			{
				locTypeNameStr = nameAttr.Value;
			}
			locNodeJToken["LOCTypeName"] = locTypeNameStr;

			string protocolStr = null;
			XmlAttribute interfaceAttr = locNode.Attributes["interface"];
			if (interfaceAttr != null)
			{
				protocolStr = interfaceAttr.Value;
			}
			locNodeJToken["Protocol"] = protocolStr;

			string positionNameStr = null;
			XmlAttribute positionNameAttr = locNode.Attributes["id"];
			if (positionNameAttr != null)
			{
				positionNameStr = positionNameAttr.Value;
			}
			locNodeJToken["PositionName"] = positionNameStr;

			// A missing or empty count gives 0, and text that int.Parse rejects is logged and also
			// gives 0.
			int count = 0;
			XmlAttribute countAttr = locNode.Attributes["count"];
			if (countAttr != null)
			{
				string countStr = countAttr.Value;
				if (countStr != null && countStr.Length > 0)
				{
					try
					{
						count = int.Parse(countStr);
					}
					catch (Exception ex)
					{
						log.Error(ex, "无法将字符串转化为数字");
					}
				}
			}
			locNodeJToken["Count"] = count;

			int orderNumber = 0;
			XmlAttribute orderNumberAttr = locNode.Attributes["slot"];
			if (orderNumberAttr != null)
			{
				string orderNumberStr = orderNumberAttr.Value;
				if (orderNumberStr != null && orderNumberStr.Length > 0)
				{
					try
					{
						orderNumber = int.Parse(orderNumberStr);
					}
					catch (Exception ex)
					{
						log.Error(ex, "无法将字符串转化为数字");
					}
				}
			}
			locNodeJToken["OrderNumber"] = orderNumber;

			XmlNodeList ethNodeList = locNode.SelectNodes("ETH");
			if (ethNodeList != null && ethNodeList.Count > 0)
			{
				JArray ethJArray = ETHReader.ToView(ethNodeList);
				if (ethJArray != null && ethJArray.Count > 0)
				{
					locNodeJToken["ETHList"] = ethJArray;
				}
			}
			XmlNodeList comNodeList = locNode.SelectNodes("COM");
			if (comNodeList != null && comNodeList.Count > 0)
			{
				JArray comJArray = COMReader.ToView(comNodeList);
				if (comJArray != null && comJArray.Count > 0)
				{
					locNodeJToken["COMList"] = comJArray;
				}
			}
			// Any child element with an id attribute matches, whatever its name, so an ETH or COM
			// child that carries an id would also be read here as a module group.
			XmlNodeList moduleGroupNodeList = locNode.SelectNodes("*[@id]");
			if (moduleGroupNodeList != null && moduleGroupNodeList.Count > 0)
			{
				JArray moduleGroupJArray = ModuleReader.ToView(moduleGroupNodeList);
				if (moduleGroupJArray != null && moduleGroupJArray.Count > 0)
				{
					locNodeJToken["ModuleList"] = moduleGroupJArray;
				}
			}
			log.Debug("转化完成");
			return locNodeJToken;
		}
	}
}
