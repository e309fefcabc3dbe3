/*
 * Builds the LOC XML element for one CI710 device from a JSON device object. Identity fields are
 * copied onto LOC attributes, and the timing and addressing fields go into a nested ARG element.
 * Any ETH, COM and module arrays are then handed to the three injected writers, which the
 * application fills by resource name. Their returned nodes are appended in that order, after ARG.
 * The new element is created in doc but not attached, so the caller must append it where it
 * belongs.
 */
using System.Collections.Generic;
using System.Xml;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common;
using PelmeDor.Common.XML;
using PelmeDor.P700.XML.Slave.CI710;

namespace PelmeDor.P700.XML.Impl
{
	/// <summary>
	/// 遠隔ユニットXMLデータ作成I/F実装クラス
	/// </summary>
	[AppService(Names = new string[] { "CI710SlaveDeviceXmlWriter" }, Types = new System.Type[] { typeof(ICI710SlaveDeviceXmlWriter) })]
	public class CI710SlaveDeviceXmlWriterImpl : ICI710SlaveDeviceXmlWriter
	{
		/// <summary>
		/// ETHインターフェースXMLデータ作成DIクラス
		/// </summary>
		[AppResource("CI710ETHXmlWriter")]
		public IETHXmlWriter ETHService;

		/// <summary>
		/// COMインターフェースXMLデータ作成DIクラス
		/// </summary>
		[AppResource("CI710COMXmlWriter")]
		public ICOMXmlWriter COMService;

		/// <summary>
		/// チャンネルグループXMLデータ作成DIクラス
		/// </summary>
		[AppResource("ChannelGroupXmlWriter")]
		public IChannelGroupXmlWriter ModuleService;

		// Ignores parentNode and gives the new LOC element to each sub-writer as their parent.
		// Every attribute is read as a string, so a JSON number such as 3 is written as "3".
		public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken param)
		{
			// Created but not yet inserted into doc; the caller attaches the returned node.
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

			string count = param.Value<string>(Obj.KEY_COUNT);
			// A missing or empty count falls back to "0", so the count attribute is always
			// written. For example, an object with no count key gives count="0", while "5" is kept
			// as is.
			if (count == null || count.Length < 1) {
				count = "0";
			}
			XmlAttribute count2 = doc.CreateAttribute(XmlKey.LOC.KEY_COUNT);
			count2.Value = count;
			locNode.Attributes.Append(count2);

			// Groups the delay, scan rate, TCP timeout and address type settings under one ARG
			// child, apart from the identity attributes.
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

			// ARG is appended before the interface nodes, so it stays the first child of LOC.
			locNode.AppendChild(argNode);

			// The as-cast yields null when the key is absent or holds a non-array value, and
			// either case skips the ETH step without error.
			JArray ethJArray = param[Obj.KEY_ETH_LIST] as JArray;
			if (ethJArray != null && ethJArray.Count > 0) {
				// The writer returns a list rather than attaching nodes itself, so each node is
				// appended here; a null or empty list adds nothing.
				List<XmlNode> ethNodeList = ETHService.ToNode(doc, locNode, ethJArray);
				if (ethNodeList != null && ethNodeList.Count > 0) {
					foreach (XmlNode ethNode in ethNodeList) {
						locNode.AppendChild(ethNode);
					}
				}
			}

			JArray comJArray = param[Obj.KEY_COM_LIST] as JArray;
			if (comJArray != null && comJArray.Count > 0) {
				List<XmlNode> comNodeList = COMService.ToNode(doc, locNode, comJArray);
				if (comNodeList != null && comNodeList.Count > 0) {
					foreach (XmlNode comNode in comNodeList) {
						locNode.AppendChild(comNode);
					}
				}
			}

			// Module entries are written through the channel group writer and follow all ETH and
			// COM nodes.
			JArray moduleJArray = param[Obj.KEY_MODULE_LIST] as JArray;
			if (moduleJArray != null && moduleJArray.Count > 0) {
				List<XmlNode> moduleNodeList = ModuleService.ToNode(doc, locNode, moduleJArray);
				if (moduleNodeList != null && moduleNodeList.Count > 0) {
					foreach (XmlNode moduleNode in moduleNodeList) {
						locNode.AppendChild(moduleNode);
					}
				}
			}

			// Returns the LOC element even when no lists were present; it then holds only its
			// attributes and the ARG child.
			return locNode;
		}
	}
}
