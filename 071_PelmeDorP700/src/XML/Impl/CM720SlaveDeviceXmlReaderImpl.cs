/*
 * Turns a CM720 LOC element back into a JSON device object. Identity attributes are copied, count
 * and slot are parsed to integers, and ARG attributes are kept as strings. ETH children go to an
 * injected ETH reader. From a DP child, only the file name attribute is kept, under the config
 * template name key, and the rest of that element is not read. Absent data leaves its key out of
 * the result.
 */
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
	/// ボードXMLデータ展開I/F実装クラス
	/// </summary>
	[AppService(Names = new string[] { "CM720SlaveDeviceXmlReader" }, Types = new System.Type[] { typeof(ICM720SlaveDeviceXmlReader) })]
	public class CM720SlaveDeviceXmlReaderImpl : ICM720SlaveDeviceXmlReader
	{
		/// <summary>
		/// ETHインターフェースXMLデータ展開I/F
		/// </summary>
		[AppResource("CM720ETHXmlReader")]
		public IETHXmlReader ETHService;

		/// <summary>
		/// ボードXMLノード展開メソッド
		/// </summary>
		/// <param name="param">ボードXMLノードターゲット</param>
		/// <returns>ボードXMLノード展開データ</returns>
		public JToken ToView(XmlNode param)
		{
			// The object grows only with keys for data that is present; callers must not assume
			// any key exists.
			JToken view = new JObject();

			XmlAttribute type = param.Attributes["type"];
			if (type != null) {
				view[Obj.KEY_DEVICE_TYPE] = type.Value;
			}

			XmlAttribute name = param.Attributes["name"];
			if (name != null) {
				view[Obj.KEY_DEVICE_TYPE_NAME] = name.Value;
			}

			XmlAttribute protocol = param.Attributes["interface"];
			if (protocol != null) {
				view[Obj.KEY_PROTOCOL] = protocol.Value;
			}

			XmlAttribute id = param.Attributes["id"];
			if (id != null) {
				view[Obj.KEY_POSITION_NAME] = id.Value;
			}

			// int.Parse throws FormatException on non-numeric text such as "a"; "1" becomes the
			// integer 1. An empty value is skipped.
			XmlAttribute count = param.Attributes[XmlKey.LOC.KEY_COUNT];
			if (count != null) {
				string temp = count.Value;
				if (temp != null && temp.Length > 0) {
					view[Obj.KEY_COUNT] = int.Parse(temp);
				}
			}

			XmlAttribute slot = param.Attributes["slot"];
			if (slot != null) {
				string temp = slot.Value;
				if (temp != null && temp.Length > 0) {
					view[Obj.KEY_ORDER_NUMBER] = int.Parse(temp);
				}
			}

			// Reads the first matching ARG node only, so any further ARG elements are ignored.
			XmlNode argNode = param.SelectSingleNode(XmlKey.LOC.ARG.TAG);
			if (argNode != null) {
				XmlAttribute DelayTime = argNode.Attributes[XmlKey.LOC.ARG.KEY_DELAY_TIME];
				if (DelayTime != null) {
					view[Obj.KEY_DELAY_TIME] = DelayTime.Value;
				}

				XmlAttribute ScanRate = argNode.Attributes[XmlKey.LOC.ARG.KEY_SCAN_RATE];
				if (ScanRate != null) {
					view[Obj.KEY_SCAN_RATE] = ScanRate.Value;
				}

				XmlAttribute TCPTimeout = argNode.Attributes[XmlKey.LOC.ARG.KEY_TCP_TIMEOUT];
				if (TCPTimeout != null) {
					view[Obj.KEY_TCP_TIMEOUT] = TCPTimeout.Value;
				}

				XmlAttribute AddrType = argNode.Attributes[XmlKey.LOC.ARG.KEY_ADDR_TYPE];
				if (AddrType != null) {
					view[Obj.KEY_ADDR_TYPE] = AddrType.Value;
				}
			}

			// Every ETH child found is converted in one call, and the array is stored only if it
			// has entries.
			XmlNodeList ethNodeList = param.SelectNodes(XmlKey.ETH.TAG);
			if (ethNodeList != null && ethNodeList.Count > 0) {
				JArray ethJArray = ETHService.ToView(ethNodeList);
				if (ethJArray != null && ethJArray.Count > 0) {
					view[Obj.KEY_ETH_LIST] = ethJArray;
				}
			}

			// Only the first DP node is used; a LOC with no DP child leaves the template key
			// unset.
			XmlNode DPNode = param.SelectSingleNode(XmlKey.DP.TAG);
			if (DPNode != null) {
				XmlAttribute fileName = DPNode.Attributes[XmlKey.DP.KEY_FILE_NAME];
				if (fileName != null) {
					string FileName = fileName.Value;
					// An empty file name is treated like a missing one, so the template key never
					// holds "".
					if (FileName != null && FileName.Length > 0) {
						view[Obj.KEY_CONFIG_TEMPLATE_NAME] = FileName;
					}
				}
			}

			// Always returns a JObject, which may be empty, never null.
			return view;
		}
	}
}
