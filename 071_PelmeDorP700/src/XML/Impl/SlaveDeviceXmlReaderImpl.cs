/*
 * Converts slave device XML elements into JSON by sending each element to the reader that matches
 * its type attribute. Type "2" goes to the LOC reader, "3" to CI710, "4" to CM710, "5" to CM720
 * and "6" to the ModBus reader. The five readers are injected by resource name. The list method
 * calls the single-node method for each element, drops null results, and returns null instead of
 * an empty array.
 */
using System.Xml;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common;
using PelmeDor.Common.XML;

namespace PelmeDor.P700.XML.Impl
{
	/// <summary>
	/// プラントXMLデータ展開I/F実装クラス
	/// </summary>
	[AppService(Names = new string[] { "SlaveDeviceXmlReader" }, Types = new System.Type[] { typeof(ISlaveDeviceXmlReader) })]
	public class SlaveDeviceXmlReaderImpl : ISlaveDeviceXmlReader
	{
		/// <summary>
		/// コマンド局インターフェースXMLデータ展開DIクラス
		/// </summary>
		[AppResource("LOCXmlReader")]
		public ILOCXmlReader LOCXmlReader;

		/// <summary>
		/// P700 CPUボードXMLデータ展開DIクラス
		/// </summary>
		[AppResource("CI710SlaveDeviceXmlReader")]
		public ICI710SlaveDeviceXmlReader CI710XmlReader;

		/// <summary>
		/// P700 I/Fボード CM710XMLデータ展開DIクラス
		/// </summary>
		[AppResource("CM710SlaveDeviceXmlReader")]
		public ICM710SlaveDeviceXmlReader CM710XmlReader;

		/// <summary>
		/// P700 I/Fボード CM720XMLデータ展開DIクラス
		/// </summary>
		[AppResource("CM720SlaveDeviceXmlReader")]
		public ICM720SlaveDeviceXmlReader CM720XmlReader;

		/// <summary>
		/// ModBus通信モジュールXMLデータ展開DIクラス
		/// </summary>
		[AppResource("ModBusSlaveDeviceXmlReader")]
		public IModBusSlaveDeviceXmlReader ModBusXmlReader;
		
		/// <summary>
		/// デバイスリスト展開メソッド
		/// </summary>
		/// <param name="deviceNodeList">デバイスリスト展開元</param>
		/// <returns>デバイスリスト展開値</returns>
		public JArray ToView(XmlNodeList deviceNodeList)
		{
			// Devices keep their XML order; elements whose type matches no reader produce null and
			// are left out.
			JArray deviceJArray = new JArray();
			foreach (XmlNode deviceNode in deviceNodeList) {
				JToken deviceJToken = ToView(deviceNode);
				if (deviceJToken != null) {
					deviceJArray.Add(deviceJToken);
				}
			}
			// Returns null, not an empty array, when no element converted; for example, a list
			// holding only type "9" elements gives null.
			if (deviceJArray.Count > 0) {
				return deviceJArray;
			}
			return null;
		}
		
		/// <summary>
		/// デバイス展開メソッド
		/// </summary>
		/// <param name="deviceNode">デバイス展開元</param>
		/// <returns>デバイス展開値</returns>
		public JToken ToView(XmlNode deviceNode)
		{
			// Remains null when the type matches no branch, and the list method then skips the
			// element.
			JToken deviceJToken = null;
			
			// デバイスタイプ
			XmlAttribute typeAttr = deviceNode.Attributes["type"];
			// Every device element must carry a type attribute. The value is compared as exact
			// text, so "03" or " 3" matches no branch.
			string type = typeAttr.Value;
			
			// コマンド局
			if (type == "2") {
				deviceJToken = LOCXmlReader.ToView(deviceNode);
			}
			// P700 CPUボード
			else if (type == "3") {
				deviceJToken = CI710XmlReader.ToView(deviceNode);
			}
			// Interface Board
			else if (type == "4") {
				deviceJToken = CM710XmlReader.ToView(deviceNode);
			}
			// ACT1 Board
			else if (type == "5") {
				deviceJToken = CM720XmlReader.ToView(deviceNode);
			}
			// ModBus Communication Module
			else if (type == "6") {
				deviceJToken = ModBusXmlReader.ToView(deviceNode);
			}
			
			return deviceJToken;
		}
	}
}
