/*
 * Maps each virtual scan interface to the real scan interface used for each scan protocol, grouped
 * by scan type. UpdateVSIList replaces the whole mapping for one scan type from a JSON array.
 * GetRSI resolves a single real interface, and GetRSIList returns all of them for one virtual
 * interface as JSON objects. Every read and write goes through lockObj. Dispose empties and nulls
 * the dictionaries, so the instance must not be used afterwards.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using NLog;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.Config.Local;

namespace ValriNia.Framework.Impl {
	/// <summary>
	/// 表示默认的虛拟扫描接口-实际扫描接口关联器实现类
	/// </summary>
	[AppConfig(Name = "TVSIC", Type = typeof(ValriNia.Framework.ITVSIC))]
	public class TVSICImpl : ITVSIC, IDisposable {

		/// <summary>
		/// 输出日志的对象
		/// </summary>
		private static Logger log = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// 虚拟扫描接口对象的字典
		/// <para>1_Key: 扫描类型</para>
		/// <para>1_Value: 虚拟扫描接口字典，输入虚拟扫描接口ID可以获取对应虚拟扫描接口字典</para>
		/// <para>2_Key: 虚拟扫描接口ID</para>
		/// <para>2_Value: 扫描接口字典，输入扫描协议可以获取对应真实扫描接口</para>
		/// <para>3_Key: 扫描协议</para>
		/// <para>3_Value: 真实扫描接口ID</para>
		/// </summary>
		private Dictionary<string, object> __ScanTypeDictionary = new Dictionary<string, object>();

		/// <summary>
		/// 字典对象的线程锁
		/// </summary>
		private object lockObj = new object();

		/// <summary>
		/// 更新虚拟扫描接口与真实扫描接口内存数据缓存
		/// </summary>
		/// <param name="scanType">扫描类型</param>
		/// <param name="vsiJArray">虚拟扫描接口列表</param>
		public void UpdateVSIList(string scanType, JArray vsiJArray) {
			// Entries for the scan type are cleared first, so the call replaces the old mapping
			// instead of merging into it. Other scan types are left untouched.
			lock (lockObj) {
				Dictionary<string, object> __VSIListDictionary = null;
				if (this.__ScanTypeDictionary.ContainsKey(scanType)) {
					__VSIListDictionary = this.__ScanTypeDictionary[scanType] as Dictionary<string, object>;
					this.ClearVSIDictionary(__VSIListDictionary);
				} else {
					__VSIListDictionary = new Dictionary<string, object>();
					this.__ScanTypeDictionary.Add(scanType, __VSIListDictionary);
				}

				// Each element's "Value" is the virtual interface ID, and its "ScanInterfaceList"
				// holds {ScanProtocol, Value} pairs. For example,
				// [{"Value":"V1","ScanInterfaceList":[{"ScanProtocol":"P","Value":"R1"}]}] maps V1
				// plus P to R1.
				foreach (JToken jobj in vsiJArray) {
					string VirtualScanInterface = jobj.Value<string>("Value");
					Dictionary<string, string> __RSIListDictionary = null;
					// A virtual interface repeated within the same array shares one inner
					// dictionary, so its lists are merged.
					if (__VSIListDictionary.ContainsKey(VirtualScanInterface)) {
						__RSIListDictionary = __VSIListDictionary[VirtualScanInterface] as Dictionary<string, string>;
					} else {
						__RSIListDictionary = new Dictionary<string, string>();
						__VSIListDictionary.Add(VirtualScanInterface, __RSIListDictionary);
					}

					JArray RSIJArray = jobj["ScanInterfaceList"] as JArray;
					// A virtual interface with a missing or empty list is still registered, with
					// an empty protocol dictionary.
					if (null == RSIJArray) {
						continue;
					}
					if (RSIJArray.Count < 1) {
						continue;
					}
					foreach (JToken jRSIObj in RSIJArray) {
						string ScanProtocol = jRSIObj.Value<string>("ScanProtocol");
						string RealScanInterface = jRSIObj.Value<string>("Value");
						// Within one virtual interface, each protocol maps to one real interface.
						// A later duplicate is logged and skipped, so the first one wins.
						if (__RSIListDictionary.ContainsKey(ScanProtocol)) {
							StringBuilder sb = new StringBuilder("指定扫描协议的实际扫描接口已存在: {ScanType: [");
							sb.Append(scanType);
							sb.Append("], VirtualScanInterface: [");
							sb.Append(VirtualScanInterface);
							sb.Append("], ScanProtocol: [");
							sb.Append(ScanProtocol);
							sb.Append("], RealScanInterface: [");
							sb.Append(RealScanInterface);
							sb.Append("]}");
							log.Error(sb.ToString());
							continue;
						}
						__RSIListDictionary.Add(ScanProtocol, RealScanInterface);
					}
				}
			}

		}

		/// <summary>
		/// 获取实际扫描接口
		/// </summary>
		/// <param name="param">获取实际扫描接口参数(GetRSIParam)</param>
		/// <returns>实际扫描接口</returns>
		//GetRSIParam
		//{
		//	"ScanType": "",//扫描类型
		//	"ScanInterface": "",//虚拟扫描接口
		//	"ScanProtocol": ""//扫描协议
		//}
		public string GetRSI(JToken param) {
			string RSI = null;
			// All three fields are required. A missing one is logged and null is returned without
			// locking.
			string ScanType = param.Value<string>("ScanType");
			if (string.IsNullOrEmpty(ScanType)) {
				log.Error("无法获取扫描类型参数: GetRSIParam: " + param.ToString());
				goto Tag_Return;
			}
			string ScanInterface = param.Value<string>("ScanInterface");
			if (string.IsNullOrEmpty(ScanInterface)) {
				log.Error("无法获取虚拟扫描接口参数: GetRSIParam:" + param.ToString());
				goto Tag_Return;
			}
			string ScanProtocol = param.Value<string>("ScanProtocol");
			if (string.IsNullOrEmpty(ScanProtocol)) {
				log.Error("无法获取扫描协议参数: GetRSIParam:" + param.ToString());
				goto Tag_Return;
			}

			//获取字典数据
			lock (lockObj) {
				Dictionary<string, object> __VSIListDictionary = null;
				// Unknown scan types and virtual interfaces are logged as errors, while an unknown
				// protocol just returns null without a log entry.
				if (this.__ScanTypeDictionary.ContainsKey(ScanType)) {
					__VSIListDictionary = this.__ScanTypeDictionary[ScanType] as Dictionary<string, object>;
				} else {
					StringBuilder sb1 = new StringBuilder("无法获取指定扫描类型的虚拟扫描接口列表: ScanType: ");
					sb1.Append(ScanType);
					log.Error(sb1.ToString());
					goto Tag_LockEnd;
				}

				Dictionary<string, string> __RSIListDictionary = null;
				if (__VSIListDictionary.ContainsKey(ScanInterface)) {
					__RSIListDictionary = __VSIListDictionary[ScanInterface] as Dictionary<string, string>;
				} else {
					StringBuilder sb2 = new StringBuilder("无法获取指定虚拟扫描接口的扫描协议列表: {ScanType: [");
					sb2.Append(ScanType);
					sb2.Append("], VirtualScanInterface: [");
					sb2.Append(ScanInterface);
					sb2.Append("]}");
					log.Error(sb2.ToString());
					goto Tag_LockEnd;
				}

				if (__RSIListDictionary.ContainsKey(ScanProtocol)) {
					RSI = __RSIListDictionary[ScanProtocol];
				}
				Tag_LockEnd:;
			}
			Tag_Return:
			return RSI;
		}

		/// <summary>
		/// 获取实际扫描接口列表
		/// </summary>
		/// <param name="param">获取实际扫描接口列表参数(GetRSIListParam)</param>
		/// <returns>实际扫描接口列表</returns>
		//GetRSIListParam
		//{
		//	"ScanType": "",//扫描类型
		//	"ScanInterface": ""//虚拟扫描接口
		//}
		public JArray GetRSIList(JToken param) {
			JArray jArray = null;
			string ScanType = param.Value<string>("ScanType");
			if (string.IsNullOrEmpty(ScanType)) {
				log.Error("无法获取扫描类型参数: GetRSIListParam: " + param.ToString());
				goto Tag_Return;
			}
			string ScanInterface = param.Value<string>("ScanInterface");
			if (string.IsNullOrEmpty(ScanInterface)) {
				log.Error("无法获取虚拟扫描接口参数: GetRSIListParam:" + param.ToString());
				goto Tag_Return;
			}

			//获取字典数据
			lock (lockObj) {
				Dictionary<string, object> __VSIListDictionary = null;
				if (this.__ScanTypeDictionary.ContainsKey(ScanType)) {
					__VSIListDictionary = this.__ScanTypeDictionary[ScanType] as Dictionary<string, object>;
				} else {
					StringBuilder sb1 = new StringBuilder("无法获取指定扫描类型的虚拟扫描接口列表: ScanType: ");
					sb1.Append(ScanType);
					log.Error(sb1.ToString());
					goto Tag_LockEnd;
				}
				Dictionary<string, string> __RSIListDictionary = null;
				if (__VSIListDictionary.ContainsKey(ScanInterface)) {
					__RSIListDictionary = __VSIListDictionary[ScanInterface] as Dictionary<string, string>;
				} else {
					StringBuilder sb2 = new StringBuilder("无法获取指定虚拟扫描接口的扫描协议列表: {ScanType: [");
					sb2.Append(ScanType);
					sb2.Append("], VirtualScanInterface: [");
					sb2.Append(ScanInterface);
					sb2.Append("]}");
					log.Error(sb2.ToString());
					goto Tag_LockEnd;
				}

				// A virtual interface with no protocols produces no array.
				if (__RSIListDictionary.Count < 1) {
					goto Tag_LockEnd;
				}
				jArray = new JArray();
				foreach (string ScanProtocol in __RSIListDictionary.Keys) {
					string RealScanInterface = __RSIListDictionary[ScanProtocol];
					// Entries whose real interface is null or empty are skipped, so the array can
					// end up empty.
					if (string.IsNullOrEmpty(RealScanInterface)) {
						continue;
					}
					// Each item puts the real interface under "ScanInterface", the shape
					// TDDCManagerImpl.Clear reads from the list.
					JToken jobj = new JObject();
					jobj["ScanType"] = ScanType;
					jobj["ScanProtocol"] = ScanProtocol;
					jobj["ScanInterface"] = RealScanInterface;
					jArray.Add(jobj);
				}

				Tag_LockEnd:;
			}

			// Every failure path and an empty result both return null, so callers never receive an
			// empty array.
			Tag_Return:
			if (null != jArray) {
				if (jArray.Count > 0) {
					return jArray;
				}
			}
			return null;
		}

		#region IDisposable 成员

		/// <summary>
		/// 销毁器对象
		/// </summary>
		public void Dispose() {
			// The null check makes repeated Dispose calls do nothing.
			if (null != __ScanTypeDictionary) {
				if (__ScanTypeDictionary.Count > 0) {
					foreach (string key0 in __ScanTypeDictionary.Keys) {
						Dictionary<string, object> Key0_Value0 = __ScanTypeDictionary[key0] as Dictionary<string, object>;
						if (Key0_Value0.Count > 0) {
							foreach (string Key0_1 in Key0_Value0.Keys) {
								Dictionary<string, string> Key0_1_Value1 = Key0_Value0[Key0_1] as Dictionary<string, string>;
								if (Key0_1_Value1.Count > 0) {
									Key0_1_Value1.Clear();
								}
							}
							Key0_Value0.Clear();
						}
					}
					__ScanTypeDictionary.Clear();
				}
				__ScanTypeDictionary = null;
				lockObj = null;
			}
		}

		#endregion

		/// <summary>
		/// 清理虚拟扫描接口内存数据字典对象
		/// </summary>
		/// <param name="param">虚拟扫描接口字典</param>
		private void ClearVSIDictionary(Dictionary<string, object> param) {
			// Empties each inner protocol dictionary before clearing the outer one. UpdateVSIList
			// calls this while lockObj is held.
			if (param.Count > 0) {
				foreach (string key0 in param.Keys) {
					Dictionary<string, string> Key0_Value0 = param[key0] as Dictionary<string, string>;
					if (Key0_Value0.Count > 0) {
						Key0_Value0.Clear();
					}
				}
				param.Clear();
			}
		}

	}
}
