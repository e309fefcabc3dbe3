/*
 * Builds the LOC XML element for one CM720 device from a JSON device object. Identity attributes
 * and the ARG settings are written as in the other board writers, followed by ETH nodes from the
 * injected ETH writer. A "DPConfig" value is rendered by the injected DP config writer and
 * appended last. Unlike the CI710 and CM710 writers, the count attribute here comes from whether
 * "DPConfig" is present, not from the count key.
 */
using System.Collections.Generic;
using System.Xml;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common;
using PelmeDor.Common.XML;
using PelmeDor.P700.XML.Slave.CM720;

namespace PelmeDor.P700.XML.Impl
{
	/// <summary>
	/// 遠隔ユニットXMLデータ作成I/F実装クラス
	/// </summary>
	[AppService(Names = new string[] { "CM720SlaveDeviceXmlWriter" }, Types = new System.Type[] { typeof(ICM720SlaveDeviceXmlWriter) })]
	public class CM720SlaveDeviceXmlWriterImpl : ICM720SlaveDeviceXmlWriter
	{
		/// <summary>
		/// ETHインターフェースXMLデータ作成I/F
		/// </summary>
		[AppResource("CM720ETHXmlWriter")]
		public IETHXmlWriter ETHService;

		/// <summary>
		/// コンフィグテンプレート（通信モジュール設定データ）デバイスXMLデータ作成DIクラス
		/// </summary>
		[AppResource("DPConfigXmlWriter")]
		public IDPConfigXmlWriter DPConfigXmlWriter;

		// parentNode is ignored; sub-writers get the new LOC element as their parent, and the
		// caller appends the returned node.
		public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken param)
		{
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

			// The count key in the input is not read. Count is "0" by default and becomes "1" when
			// a DPConfig value exists, matching the single DP child written below.
			string count = "0";
			// The JObject indexer returns null only when the key is absent. An explicit JSON null
			// is still a token, so it counts as present and yields count="1".
			JToken dpConfig = param["DPConfig"];
			if (dpConfig != null) {
				count = "1";
			}
			XmlAttribute count2 = doc.CreateAttribute(XmlKey.LOC.KEY_COUNT);
			count2.Value = count;
			locNode.Attributes.Append(count2);

			// ARG carries delay, scan rate, TCP timeout and address type, the same four attributes
			// the CM720 reader reads.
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

			locNode.AppendChild(argNode);

			// A missing or non-array ETH value becomes null through the cast and adds no nodes.
			JArray ethJArray = param[Obj.KEY_ETH_LIST] as JArray;
			if (ethJArray != null && ethJArray.Count > 0) {
				List<XmlNode> ethNodeList = ETHService.ToNode(doc, locNode, ethJArray);
				if (ethNodeList != null && ethNodeList.Count > 0) {
					foreach (XmlNode ethNode in ethNodeList) {
						locNode.AppendChild(ethNode);
					}
				}
			}

			// The DP node is appended after every ETH node, so it is the last child of LOC.
			if (dpConfig != null) {
				XmlNode DPNode = DPConfigXmlWriter.ToNode(doc, locNode, dpConfig);
				if (dpConfig != null) {
					locNode.AppendChild(DPNode);
				}
			}

			// Returns the LOC element even when neither ETH nor DP data was given.
			return locNode;
		}
	}
}
