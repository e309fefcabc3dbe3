/*
 * Turns channel XML elements into JSON view objects for ChannelGroupXmlReaderImpl. The list
 * overload converts each node in order and returns null when the result would be empty. The
 * single-node overload maps name, mode and type to Name, DataType and ChannelType as strings, opc
 * to the boolean OPC, and slot to the integer OrderNumber.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Xml;

namespace PelmeDor.P600.XML.Impl
{
	/// <summary>
	/// Registered under the same name that ChannelGroupXmlReaderImpl's ChannelReader field asks
	/// for.
	/// </summary>
	[AppService(Name = "ChannelXmlReader", Type = typeof(IChannelXmlReader))]
	public class ChannelXmlReaderImpl : IChannelXmlReader
	{
		private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();


		public JArray ToView(XmlNodeList channelNodeList)
		{
			log.Debug("将通道节点列表转化为通道视图列表...");
			JArray channelJArray = null;
			if (channelNodeList != null && channelNodeList.Count > 0)
			{
				channelJArray = new JArray();
				JToken channelJToken;
				foreach (XmlNode channelNode in channelNodeList)
				{
					channelJToken = this.ToView(channelNode);
					if (channelJToken != null)
					{
						channelJArray.Add(channelJToken);
					}
				}
			}
			log.Debug("转化完成");
			if (channelJArray != null && channelJArray.Count > 0)
			{
				return channelJArray;
			}
			return null;
		}

		public JToken ToView(XmlNode channelNode)
		{
			log.Debug("将通道节点转化为通道视图...");
			JToken channelJToken = new JObject();

			string nameStr = null;
			XmlAttribute nameAttr = channelNode.Attributes["name"];
			if (nameAttr != null)
			{
				nameStr = nameAttr.Value;
			}
			channelJToken["Name"] = nameStr;

			string dataTypeStr = null;
			XmlAttribute modeAttr = channelNode.Attributes["mode"];
			if (modeAttr != null)
			{
				dataTypeStr = modeAttr.Value;
			}
			channelJToken["DataType"] = dataTypeStr;

			string channelTypeStr = null;
			XmlAttribute typeAttr = channelNode.Attributes["type"];
			if (typeAttr != null)
			{
				channelTypeStr = typeAttr.Value;
			}
			channelJToken["ChannelType"] = channelTypeStr;

			bool OPCBool = false;
			XmlAttribute OPCAttr = channelNode.Attributes["opc"];
			if (OPCAttr != null)
			{
				string OPCStr = OPCAttr.Value;
				// Only "1" gives true, which matches the writer, since it emits "1" or "0".
				OPCBool = OPCStr == "1";
			}
			channelJToken["OPC"] = OPCBool;

			// A missing or empty slot gives 0, and text that int.Parse rejects, such as "A3", is
			// logged and also gives 0.
			int orderNumber = 0;
			XmlAttribute orderNumberAttr = channelNode.Attributes["slot"];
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
			channelJToken["OrderNumber"] = orderNumber;

			log.Debug("转化完成");
			return channelJToken;
		}
	}
}
