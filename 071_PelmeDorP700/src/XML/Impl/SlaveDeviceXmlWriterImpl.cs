/*
 * Converts JSON device objects into slave device XML elements by sending each object to the writer
 * for its type. The type is read from the device type key, falling back to the LOC type key when
 * that is empty. It is then matched as "2" LOC, "3" CI710, "4" CM710, "5" CM720 or "6" ModBus,
 * against writers injected by resource name. The list method collects the non-null nodes, and the
 * caller must attach them.
 */
using System.Collections.Generic;
using System.Xml;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common;
using PelmeDor.Common.XML;

namespace PelmeDor.P700.XML.Impl
{
	/// <summary>
	/// プラントXMLデータ作成I/F実装クラス
	/// </summary>
	[AppService(Names = new string[] { "SlaveDeviceXmlWriter" }, Types = new System.Type[] { typeof(ISlaveDeviceXmlWriter) })]
	public class SlaveDeviceXmlWriterImpl : ISlaveDeviceXmlWriter
	{
		/// <summary>
		/// コマンド局回線インターフェースXMLデータ作成DIクラス
		/// </summary>
		[AppResource("LOCXmlWriter")]
		public ILOCXmlWriter LOCXmlWriter;

		/// <summary>
		/// P700 CPUボードXMLデータ作成DIクラス
		/// </summary>
		[AppResource("CI710SlaveDeviceXmlWriter")]
		public ICI710SlaveDeviceXmlWriter CI710XmlWriter;

		/// <summary>
		/// P700 I/Fボード CM710XMLデータ作成DIクラス
		/// </summary>
		[AppResource("CM710SlaveDeviceXmlWriter")]
		public ICM710SlaveDeviceXmlWriter CM710XmlWriter;

		/// <summary>
		/// P700 I/Fボード CM720XMLデータ作成DIクラス
		/// </summary>
		[AppResource("CM720SlaveDeviceXmlWriter")]
		public ICM720SlaveDeviceXmlWriter CM720XmlWriter;

		/// <summary>
		/// ModBus通信モジュールXMLデータDIクラス
		/// </summary>
		[AppResource("ModBusSlaveDeviceXmlWriter")]
		public IModBusSlaveDeviceXmlWriter ModBusXmlWriter;

		// Calls the single-object method for each array entry in order and keeps only the nodes
		// produced; entries with an unknown type are dropped.
		public List<XmlNode> ToNode(XmlDocument doc, XmlNode parentNode, JArray deviceJArray)
		{
			List<XmlNode> deviceNodeList = new List<XmlNode>();
			foreach (JToken deviceJToken in deviceJArray) {
				XmlNode deviceNode = ToNode(doc, parentNode, deviceJToken);
				if (deviceNode != null) {
					deviceNodeList.Add(deviceNode);
				}
			}
			// Returns null, not an empty list, when nothing was produced, so callers must check
			// for null before appending.
			if (deviceNodeList.Count > 0) {
				return deviceNodeList;
			}
			return null;
		}
		
		// parentNode is passed unchanged to the chosen writer. The returned node is not attached
		// here, and the result is null when the type matches no writer.
		public XmlNode ToNode(XmlDocument doc, XmlNode parentNode, JToken deviceJToken)
		{
			XmlNode deviceNode = null;
			
			// デバイスタイプ
			string type = deviceJToken.Value<string>(Obj.KEY_DEVICE_TYPE);
			// Falls back to the LOC type key when the device type is missing or empty. For
			// example, an object with only the LOC type set to "2" is written by the LOC writer.
			if (type == null || type.Length < 1) {
				type = deviceJToken.Value<string>(Obj.KEY_LOC_TYPE);
			}
			
			// コマンド局
			if (type == "2") {
				deviceNode = LOCXmlWriter.ToNode(doc, parentNode, deviceJToken);
			}
			// P700 CPUボード
			else if (type == "3") {
				deviceNode = CI710XmlWriter.ToNode(doc, parentNode, deviceJToken);
			}
			// Interface Board
			else if (type == "4") {
				deviceNode = CM710XmlWriter.ToNode(doc, parentNode, deviceJToken);
			}
			// ACT1 Board
			else if (type == "5") {
				deviceNode = CM720XmlWriter.ToNode(doc, parentNode, deviceJToken);
			}
			// ModBus
			else if (type == "6") {
				deviceNode = ModBusXmlWriter.ToNode(doc, parentNode, deviceJToken);
			}
			
			// Null for an unrecognized type, which the list method filters out.
			return deviceNode;
		}
	}
}
