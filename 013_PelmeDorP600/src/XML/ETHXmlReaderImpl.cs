/*
 * Turns controller network-port XML elements into JSON view objects. The list overload sends each
 * node through the single-node overload and keeps the results in document order. The single-node
 * overload reads the name, port, addr, enable and slot attributes into the keys Name, Path,
 * IPAdress, Enable and OrderNumber. A missing text attribute becomes a JSON null, and a missing or
 * unparsable number becomes 0. Bad attribute values are logged or defaulted, never thrown.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Xml;

namespace PelmeDor.P600.XML
{
	/// <summary>
	/// Registered under the same name that LOCXmlReaderImpl's ETHReader field asks for.
	/// </summary>
	[Mimevan.Tools.Bus.Local.AppService(Name = "LOCETHProtocolXmlReader", Type = typeof(ILOCETHProtocolXmlReader))]
	public class ETHXmlReaderImpl : ILOCETHProtocolXmlReader
	{
		private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();


		public JArray ToView(XmlNodeList ethNodeList)
		{
			log.Debug("将通道控制器的网络端口节点列表转化为网络端口视图列表...");
			JArray ethJArray = null;
			if (ethNodeList != null && ethNodeList.Count > 0)
			{
				ethJArray = new JArray();
				JToken ethJToken;
				foreach (XmlNode ethNode in ethNodeList)
				{
					ethJToken = this.ToView(ethNode);
					if (ethJToken != null)
					{
						ethJArray.Add(ethJToken);
					}
				}
			}
			log.Debug("转化完成");
			// A null or empty input yields null, not an empty array.
			if (ethJArray != null && ethJArray.Count > 0)
			{
				return ethJArray;
			}
			return null;
		}

		public JToken ToView(XmlNode ethNode)
		{
			log.Debug("将通道控制器的网络端口节点转化为网络端口视图...");
			JToken ethNodeJToken = new JObject();
			string nameStr = null;
			XmlAttribute nameAttr = ethNode.Attributes["name"];
			if (nameAttr != null)
			{
				nameStr = nameAttr.Value;
			}
			ethNodeJToken["Name"] = nameStr;
			string pathStr = null;
			XmlAttribute pathAttr = ethNode.Attributes["port"];
			if (pathAttr != null)
			{
				pathStr = pathAttr.Value;
			}
			ethNodeJToken["Path"] = pathStr;
			string ipStr = null;
			XmlAttribute ipAttr = ethNode.Attributes["addr"];
			if (ipAttr != null)
			{
				ipStr = ipAttr.Value;
			}
			ethNodeJToken["IPAdress"] = ipStr;
			bool enableBool = false;
			XmlAttribute enableAttr = ethNode.Attributes["enable"];
			if (enableAttr != null)
			{
				string enableStr = enableAttr.Value;
				// Only the exact text "1" enables the port; "true" or "01" give false.
				enableBool = enableStr == "1";
			}
			ethNodeJToken["Enable"] = enableBool;
			int orderNumber = 0;
			XmlAttribute orderNumberAttr = ethNode.Attributes["slot"];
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
			ethNodeJToken["OrderNumber"] = orderNumber;

			log.Debug("转化完成");
			return ethNodeJToken;
		}
	}
}
