/*
 * Builds the LOC XML element for one CM710 device from a JSON device object. It follows the CI710
 * writer's layout: identity attributes on LOC, then an ARG child with the timing and addressing
 * settings. After that come nodes for the ETH and COM arrays, which have no module list. The ETH
 * writer and the ModBus COM port writer are injected by resource name and called only when their
 * arrays are present and non-empty.
 */
using System.Collections.Generic;
using System.Xml;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common;
using PelmeDor.Common.XML;
using PelmeDor.P700.XML.Slave.CM710;

namespace PelmeDor.P700.XML.Impl
{
	/// <summary>
	/// 遠隔ユニットXMLデータ作成I/F実装クラス
	/// </summary>
	[AppService(Names = new string[] { "CM710SlaveDeviceXmlWriter" }, Types = new System.Type[] { typeof(ICM710SlaveDeviceXmlWriter) })]
	public class CM710SlaveDeviceXmlWriterImpl : ICM710SlaveDeviceXmlWriter
	{
		/// <summary>
		/// ETHインターフェースXMLデータ作成I/F
		/// </summary>
		[AppResource("CM710ETHXmlWriter")]
		public IETHXmlWriter ETHService;

		/// <summary>
		/// COMインターフェースXMLデータ作成I/F
		/// </summary>
		[AppResource("ModBusCOMPortXmlWriter")]
		public IModBusCOMPortXmlWriter COMService;

		// parentNode is not used for attaching; the new LOC element is passed to the sub-writers
		// as their parent, and the caller appends the result.
		public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken param)
		{
			// The element belongs to doc but stays detached until the caller inserts it.
			XmlNode locNode = doc.CreateElement(XmlKey.LOC.TAG);

			XmlAttribute type = doc.CreateAttribute("type");
			type.Value = param.Value<string>(Obj.KEY_DEVICE_TYPE);
			locNode.Attributes.Append(type);

			XmlAttribute name = doc.CreateAttribute("name");
			name.Value = param.Value<string>(Obj.KEY_DEVICE_TYPE_NAME);
			locNode.Attributes.Append(name);

			XmlAttribute protocol = doc.CreateAttribute("interface");
			protocol.Value = param.Value<string>(Obj.KEY_PROTOCOL);
			locNode.Attributes.Append(protocol);

			XmlAttribute id = doc.CreateAttribute("id");
			id.Value = param.Value<string>(Obj.KEY_POSITION_NAME);
			locNode.Attributes.Append(id);

			XmlAttribute slot = doc.CreateAttribute("slot");
			slot.Value = param.Value<string>(Obj.KEY_ORDER_NUMBER);
			locNode.Attributes.Append(slot);

			// An absent or empty count is written as "0"; a value of "2" passes through unchanged.
			// The matching reader later parses this to an integer.
			string count = param.Value<string>(Obj.KEY_COUNT);
			if (count == null || count.Length < 1) {
				count = "0";
			}
			XmlAttribute count2 = doc.CreateAttribute(XmlKey.LOC.KEY_COUNT);
			count2.Value = count;
			locNode.Attributes.Append(count2);

			// Holds delay, scan rate, TCP timeout and address type as ARG attributes; the CM710
			// reader reads back the same four names.
			XmlNode argNode = doc.CreateElement(XmlKey.LOC.ARG.TAG);

			XmlAttribute DelayTime = doc.CreateAttribute(XmlKey.LOC.ARG.KEY_DELAY_TIME);
			DelayTime.Value = param.Value<string>(Obj.KEY_DELAY_TIME);
			argNode.Attributes.Append(DelayTime);

			XmlAttribute ScanRate = doc.CreateAttribute(XmlKey.LOC.ARG.KEY_SCAN_RATE);
			ScanRate.Value = param.Value<string>(Obj.KEY_SCAN_RATE);
			argNode.Attributes.Append(ScanRate);

			XmlAttribute TCPTimeout = doc.CreateAttribute(XmlKey.LOC.ARG.KEY_TCP_TIMEOUT);
			TCPTimeout.Value = param.Value<string>(Obj.KEY_TCP_TIMEOUT);
			argNode.Attributes.Append(TCPTimeout);

			XmlAttribute AddrType = doc.CreateAttribute(XmlKey.LOC.ARG.KEY_ADDR_TYPE);
			AddrType.Value = param.Value<string>(Obj.KEY_ADDR_TYPE);
			argNode.Attributes.Append(AddrType);

			// Appending ARG first keeps it ahead of the ETH and COM nodes in child order.
			locNode.AppendChild(argNode);

			// A missing or non-array ETH value gives null from the cast, and the ETH step is
			// skipped.
			JArray ethJArray = param[Obj.KEY_ETH_LIST] as JArray;
			if (ethJArray != null && ethJArray.Count > 0) {
				List<XmlNode> ethNodeList = ETHService.ToNode(doc, locNode, ethJArray);
				if (ethNodeList != null && ethNodeList.Count > 0) {
					foreach (XmlNode ethNode in ethNodeList) {
						locNode.AppendChild(ethNode);
					}
				}
			}

			// COM entries use the ModBus COM port writer, so the node format follows that writer
			// rather than a plain COM writer.
			JArray comJArray = param[Obj.KEY_COM_LIST] as JArray;
			if (comJArray != null && comJArray.Count > 0) {
				List<XmlNode> comNodeList = COMService.ToNode(doc, locNode, comJArray);
				if (comNodeList != null && comNodeList.Count > 0) {
					foreach (XmlNode comNode in comNodeList) {
						locNode.AppendChild(comNode);
					}
				}
			}

			// The element is returned even with no interface lists, holding only its attributes
			// and ARG.
			return locNode;
		}
	}
}
