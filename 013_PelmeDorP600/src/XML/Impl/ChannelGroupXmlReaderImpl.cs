/*
 * Turns module-group XML elements, and the channel elements inside them, into JSON view objects.
 * The list overload sends each node through the single-node overload and returns null when nothing
 * was produced. The single-node overload takes the element's own name as Category and copies type,
 * name and id as strings. It parses DO, DI, AO, AI, addr_out, addr_in and slot as integers, and
 * hands the channel children to ChannelReader, whose result becomes ChannelList.
 * ChannelGroupXmlWriterImpl writes the same keys back to the same attributes.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Xml;

namespace PelmeDor.P600.XML.Impl
{
	[AppService(Name = "ChannelGroupXmlReader", Type = typeof(IChannelGroupXmlReader))]
	public class ChannelGroupXmlReaderImpl : IChannelGroupXmlReader
	{
		private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Named to match ChannelXmlReaderImpl's registration. It must be set before a group with
		/// channel children is read, or the call on it throws.
		/// </summary>
		[AppResource("ChannelXmlReader")]
		public IChannelXmlReader ChannelReader;


		public JArray ToView(XmlNodeList groupNodeList)
		{
			log.Debug("将通道分组节点列表转化为通道分组视图列表...");
			JArray groupJArray = null;
			if (groupNodeList != null && groupNodeList.Count > 0)
			{
				groupJArray = new JArray();
				JToken groupJToken;
				foreach (XmlNode groupNode in groupNodeList)
				{
					groupJToken = this.ToView(groupNode);
					if (groupJToken != null)
					{
						groupJArray.Add(groupJToken);
					}
				}
			}
			log.Debug("转化完成");
			// Returns null, not an empty array, when the input is null or empty or nothing was
			// converted.
			if (groupJArray != null && groupJArray.Count > 0)
			{
				return groupJArray;
			}
			return null;
		}

		public JToken ToView(XmlNode groupNode)
		{
			log.Debug("将通道分组节点转化为通道分组视图...");
			JToken groupJToken = new JObject();
			// The element name itself, not an attribute, carries the category, so the writer has
			// to rebuild the element under this name.
			string categoryStr = groupNode.Name;
			groupJToken["Category"] = categoryStr;

			string moduleTypeStr = null;
			XmlAttribute typeAttr = groupNode.Attributes["type"];
			if (typeAttr != null)
			{
				moduleTypeStr = typeAttr.Value;
			}
			groupJToken["ModuleType"] = moduleTypeStr;

			string moduleTypeNameStr = null;
			XmlAttribute nameAttr = groupNode.Attributes["name"];
			if (nameAttr != null)
			{
				moduleTypeNameStr = nameAttr.Value;
			}
			groupJToken["ModuleTypeName"] = moduleTypeNameStr;

			string positionNameStr = null;
			XmlAttribute idAttr = groupNode.Attributes["id"];
			if (idAttr != null)
			{
				positionNameStr = idAttr.Value;
			}
			groupJToken["PositionName"] = positionNameStr;

			// Each count and address below follows one rule: a missing or empty attribute gives 0,
			// and a value that int.Parse rejects is logged and also gives 0. For example, DO="8"
			// gives 8, DO="eight" logs a FormatException and gives 0, and DO="99999999999" logs an
			// OverflowException and gives 0.
			int DOCount = 0;
			XmlAttribute DOAttr = groupNode.Attributes["DO"];
			if (DOAttr != null)
			{
				string DOStr = DOAttr.Value;
				if (DOStr != null && DOStr.Length > 0)
				{
					try
					{
						DOCount = int.Parse(DOStr);
					}
					catch (Exception ex)
					{
						log.Error(ex, "无法将字符串转化为数字");
					}
				}
			}
			groupJToken["DOCount"] = DOCount;

			int DICount = 0;
			XmlAttribute DIAttr = groupNode.Attributes["DI"];
			if (DIAttr != null)
			{
				string DIStr = DIAttr.Value;
				if (DIStr != null && DIStr.Length > 0)
				{
					try
					{
						DICount = int.Parse(DIStr);
					}
					catch (Exception ex)
					{
						log.Error(ex, "无法将字符串转化为数字");
					}
				}
			}
			groupJToken["DICount"] = DICount;

			int AOCount = 0;
			XmlAttribute AOAttr = groupNode.Attributes["AO"];
			if (AOAttr != null)
			{
				string AOStr = AOAttr.Value;
				if (AOStr != null && AOStr.Length > 0)
				{
					try
					{
						AOCount = int.Parse(AOStr);
					}
					catch (Exception ex)
					{
						log.Error(ex, "无法将字符串转化为数字");
					}
				}
			}
			groupJToken["AOCount"] = AOCount;

			int AICount = 0;
			XmlAttribute AIAttr = groupNode.Attributes["AI"];
			if (AIAttr != null)
			{
				string AIStr = AIAttr.Value;
				if (AIStr != null && AIStr.Length > 0)
				{
					try
					{
						AICount = int.Parse(AIStr);
					}
					catch (Exception ex)
					{
						log.Error(ex, "无法将字符串转化为数字");
					}
				}
			}
			groupJToken["AICount"] = AICount;

			int addrOut = 0;
			XmlAttribute addrOutAttr = groupNode.Attributes["addr_out"];
			if (addrOutAttr != null)
			{
				string addrOutStr = addrOutAttr.Value;
				if (addrOutStr != null && addrOutStr.Length > 0)
				{
					try
					{
						addrOut = int.Parse(addrOutStr);
					}
					catch (Exception ex)
					{
						log.Error(ex, "无法将字符串转化为数字");
					}
				}
			}
			groupJToken["AddrOut"] = addrOut;

			int addrIn = 0;
			XmlAttribute addrInAttr = groupNode.Attributes["addr_in"];
			if (addrInAttr != null)
			{
				string addrInStr = addrInAttr.Value;
				if (addrInStr != null && addrInStr.Length > 0)
				{
					try
					{
						addrIn = int.Parse(addrInStr);
					}
					catch (Exception ex)
					{
						log.Error(ex, "无法将字符串转化为数字");
					}
				}
			}
			groupJToken["AddrIn"] = addrIn;

			int orderNumber = 0;
			XmlAttribute orderNumberAttr = groupNode.Attributes["slot"];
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
			groupJToken["OrderNumber"] = orderNumber;

			// Only direct children named channel are read; channel elements nested deeper are
			// ignored.
			XmlNodeList channelNodeList = groupNode.SelectNodes("channel");
			if (channelNodeList != null && channelNodeList.Count > 0)
			{
				JArray channelJArray = ChannelReader.ToView(channelNodeList);
				if (channelJArray != null && channelJArray.Count > 0)
				{
					// The key is left out entirely when there are no channels, so a missing
					// ChannelList means the group has none.
					groupJToken["ChannelList"] = channelJArray;
				}
			}
			log.Debug("转化完成");
			return groupJToken;
		}
	}
}
