/*
 * Routes incoming device data into caches arranged under a five-level key: scan type, scan
 * interface, scan protocol, product family and device type. AddTDD walks that path and creates any
 * missing level. On the first record for a device type, it asks the "TDDCFactoryManager" bean from
 * AppSession to generate a cache, then forwards the record to that cache. Clear asks the "TVSIC"
 * bean for the real scan interfaces of one scan type and virtual interface, and clears every cache
 * under each listed interface and protocol. All dictionary work happens under lockObj, and Dispose
 * tears down every level and nulls the fields.
 */
using System;
using System.Collections.Generic;
using System.Text;
using NLog;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;

namespace ValriNia.Framework.Impl {

	/// <summary>
	/// 表示默认的设备数据缓存器管理器实现类
	/// </summary>
	[AppConfig(Name = "TDDCManager", Type = typeof(ITDDCManager))]
	public class TDDCManagerImpl : ITDDCManager, IDisposable {

		//日志输出对象
		private static Logger log = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// 应用会话对象
		/// </summary>
		[AppResource]
		public IAppSession AppSession;

		//设备数据缓存器字典。
		//1_Key: 扫描类型
		//1_Value: 2_Dictionary
		//2_Key: 扫描接口
		//2_Value: 3_Dictionary
		//3_Key: 扫描协议
		//3_Value: 4_Dictionary
		//4_Key: 产品族
		//4_Value: 5_Dictionary
		//5_Key: 设备类型
		//5_Value: ITDDC
		private Dictionary<string, object> __ScanTypeDictionary = new Dictionary<string, object>();
		/// <summary>
		/// Guards __ScanTypeDictionary and every nested dictionary. The nested dictionaries are
		/// never locked separately.
		/// </summary>
		private object lockObj = new object();

		#region ITDDCManager 成员

		/// <summary>
		/// 添加设备数据
		/// </summary>
		/// <param name="param">添加设备数据参数(AddTDDParam)</param>
		/// <returns>是否生成设备数据缓存(Y: YES; N: NO)</returns>
		//AddTDDParam
		//{
		//	"ScanType": "",//扫描类型
		//	"ScanInterface": "",//虚拟扫描接口
		//	"ScanProtocol": "",//扫描协议
		//	"ProductFamily": "",//产品族
		//	"DeviceType": "",//设备类型
		//	"TDDCFactory": ""//设备数据缓存工厂名称
		//}
		public string AddTDD(JToken param) {
			// Stays null unless a cache exists or is created for the record and that cache's
			// AddTDD returns a value.
			string result = null;
			if (null == param) {
				log.Error("无法获取需要添加的设备数据");
				goto Tag_Return;
			}
			// All six fields are required. The first missing or empty one is logged with the whole
			// record, and the method returns null without touching the dictionaries.
			string ScanType = param.Value<string>("ScanType");
			if (string.IsNullOrEmpty(ScanType)) {
				log.Error("无法获取需要添加的设备数据的扫描类型: TDD: " + param.ToString());
				goto Tag_Return;
			}
			string ScanInterface = param.Value<string>("ScanInterface");
			if (string.IsNullOrEmpty(ScanInterface)) {
				log.Error("无法获取需要添加的设备数据的扫描接口: TDD: " + param.ToString());
				goto Tag_Return;
			}
			string ScanProtocol = param.Value<string>("ScanProtocol");
			if (string.IsNullOrEmpty(ScanProtocol)) {
				log.Error("无法获取需要添加的设备数据的扫描协议: TDD: " + param.ToString());
				goto Tag_Return;
			}
			string ProductFamily = param.Value<string>("ProductFamily");
			if (string.IsNullOrEmpty(ProductFamily)) {
				log.Error("无法获取需要添加的设备数据的产品族: TDD: " + param.ToString());
				goto Tag_Return;
			}
			string DeviceType = param.Value<string>("DeviceType");
			if (string.IsNullOrEmpty(DeviceType)) {
				log.Error("无法获取需要添加的设备数据的设备类型: TDD: " + param.ToString());
				goto Tag_Return;
			}
			string TDDCFactory = param.Value<string>("TDDCFactory");
			if (string.IsNullOrEmpty(TDDCFactory)) {
				log.Error("无法获取需要添加的设备数据的设备数据缓存工厂: TDD: " + param.ToString());
				goto Tag_Return;
			}

			lock (lockObj) {
				Dictionary<string, object> ScanTypeDictionary = null;
				// Each level is fetched or created in turn, so the path down to the product-family
				// level exists even when cache generation later fails. For example, a first record
				// for ("T","I","P","F","D") creates four empty dictionaries before the factory is
				// called.
				if (__ScanTypeDictionary.ContainsKey(ScanType)) {
					ScanTypeDictionary = (__ScanTypeDictionary[ScanType] as Dictionary<string, object>);
				} else {
					ScanTypeDictionary = new Dictionary<string, object>();
					__ScanTypeDictionary.Add(ScanType, ScanTypeDictionary);
				}
				Dictionary<string, object> ScanInterfaceDictionary = null;
				if (ScanTypeDictionary.ContainsKey(ScanInterface)) {
					ScanInterfaceDictionary = (ScanTypeDictionary[ScanInterface] as Dictionary<string, object>);
				} else {
					ScanInterfaceDictionary = new Dictionary<string, object>();
					ScanTypeDictionary.Add(ScanInterface, ScanInterfaceDictionary);
				}
				Dictionary<string, object> ScanProtocolDictionary = null;
				if (ScanInterfaceDictionary.ContainsKey(ScanProtocol)) {
					ScanProtocolDictionary = (ScanInterfaceDictionary[ScanProtocol] as Dictionary<string, object>);
				} else {
					ScanProtocolDictionary = new Dictionary<string, object>();
					ScanInterfaceDictionary.Add(ScanProtocol, ScanProtocolDictionary);
				}
				// This level holds Dictionary<string, ITDDC> rather than Dictionary<string,
				// object>. Clear and Dispose cast to the same type.
				Dictionary<string, ITDDC> ProductFamilyDictionary = null;
				if (ScanProtocolDictionary.ContainsKey(ProductFamily)) {
					ProductFamilyDictionary = (ScanProtocolDictionary[ProductFamily] as Dictionary<string, ITDDC>);
				} else {
					ProductFamilyDictionary = new Dictionary<string, ITDDC>();
					ScanProtocolDictionary.Add(ProductFamily, ProductFamilyDictionary);
				}
				ITDDC tddc = null;
				// An existing cache for the device type is reused. Only the first record on a key
				// path causes a factory call, and later records' TDDCFactory field is not read.
				if (ProductFamilyDictionary.ContainsKey(DeviceType)) {
					tddc = ProductFamilyDictionary[DeviceType];
				} else {
					//获取设备数据缓存工厂
					ITDDCFactoryManager tddcFactoryMgr = AppSession.GetAppBean("TDDCFactoryManager").GetValue<ITDDCFactoryManager>();
					JToken Param_GenerateTDDC = new JObject();
					Param_GenerateTDDC["ScanType"] = ScanType;
					Param_GenerateTDDC["ScanInterface"] = ScanInterface;
					Param_GenerateTDDC["ScanProtocol"] = ScanProtocol;
					Param_GenerateTDDC["ProductFamily"] = ProductFamily;
					Param_GenerateTDDC["DeviceType"] = DeviceType;
					Param_GenerateTDDC["TDDCFactory"] = TDDCFactory;
					// The full incoming record goes to the factory manager, which picks the
					// factory from the record's "TDDCFactory" field.
					tddc = tddcFactoryMgr.GenerateTDDC(param);
					// On a null result no entry is stored for the device type, so the next record
					// on the same path tries generation again.
					if (null == tddc) {
						log.Error("无法生成新的设备数据缓存: GenerateTDDCParam: " + Param_GenerateTDDC.ToString());
						goto Tag_LockEnd;
					}
					ProductFamilyDictionary.Add(DeviceType, tddc);
				}
				if (null != tddc) {
					// The record is handed to the cache while lockObj is still held, and the
					// cache's return value becomes the method's result.
					result = tddc.AddTDD(param);
				}
				Tag_LockEnd:;
			}

			Tag_Return:
			return result;
		}

		/// <summary>
		/// 清理设备数据
		/// </summary>
		/// <param name="param">清理设备数据参数(ClearTDDListParam)</param>
		//ClearTDDListParam
		//{
		//	"ScanType": "",//扫描类型
		//	"ScanInterface": "",//虚拟扫描接口
		//	"ScanProtocol": ""//扫描协议
		//}
		public void Clear(JToken param) {
			if (null == param) {
				log.Error("无法获取清理设备数据的参数");
				goto Tag_Return;
			}
			// Only ScanType and ScanInterface are required here. The same param then goes to
			// GetRSIList, which reads those two fields.
			string ScanType = param.Value<string>("ScanType");
			if (string.IsNullOrEmpty(ScanType)) {
				log.Error("无法获取清理设备数据的参数的扫描类型: ClearTDDListParam: " + param.ToString());
				goto Tag_Return;
			}
			string ScanInterface = param.Value<string>("ScanInterface");
			if (string.IsNullOrEmpty(ScanInterface)) {
				log.Error("无法获取清理设备数据的参数的扫描接口: ClearTDDListParam: " + param.ToString());
				goto Tag_Return;
			}

			//获取实际扫描接口列表
			ITVSIC tvsic = AppSession.GetAppBean("TVSIC").GetValue<ITVSIC>();
			// A null or empty list means no real interfaces are known for this virtual interface,
			// and nothing is cleared.
			JArray RSIList = tvsic.GetRSIList(param);
			if (null == RSIList) {
				goto Tag_Return;
			}
			if (RSIList.Count < 1) {
				goto Tag_Return;
			}

			//清理设备数据缓存器
			lock (lockObj) {
				if (__ScanTypeDictionary.ContainsKey(ScanType)) {
					Dictionary<string, object> ScanTypeDictionary = __ScanTypeDictionary[ScanType] as Dictionary<string, object>;
					if (ScanTypeDictionary.Count > 0) {
						// Each list item's real interface is used as the second-level key and its
						// protocol as the third. For example, an item {ScanProtocol:"P",
						// ScanInterface:"R"} clears every cache under ScanType → "R" → "P".
						foreach (JToken item in RSIList) {
							string scanProtocol = item.Value<string>("ScanProtocol");
							string realScanInterface = item.Value<string>("ScanInterface");
							if (ScanTypeDictionary.ContainsKey(realScanInterface)) {
								Dictionary<string, object> ScanInterfaceDictionary = ScanTypeDictionary[realScanInterface] as Dictionary<string, object>;
								if (ScanInterfaceDictionary.Count > 0) {
									if (ScanInterfaceDictionary.ContainsKey(scanProtocol)) {
										Dictionary<string, object> ScanProtocolDictionary = ScanInterfaceDictionary[scanProtocol] as Dictionary<string, object>;
										if (ScanProtocolDictionary.Count > 0) {
											//遍历产品族
											foreach (string productFamily in ScanProtocolDictionary.Keys) {
												//遍历设备类型
												Dictionary<string, ITDDC> ProductFamilyDictionary = ScanProtocolDictionary[productFamily] as Dictionary<string, ITDDC>;
												if (ProductFamilyDictionary.Count > 0) {
													//获取设备数据缓存器
													foreach (string deviceType in ProductFamilyDictionary.Keys) {
														//清理设备数据缓存器
														ITDDC tddc = ProductFamilyDictionary[deviceType];
														// Caches are only cleared, not removed or disposed,
														// so the dictionary structure stays intact. Each
														// Clear is guarded on its own, so one failing cache
														// does not stop the rest.
														try {
															tddc.Clear();
														} catch (Exception e) {
															Type type = tddc.GetType();
															string TypeName = type.FullName;
															StringBuilder sb = new StringBuilder("清理设备数据缓存时发生错误: ITDDC: ");
															sb.Append(TypeName);
															log.Error(e, sb.ToString());
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
			Tag_Return:;
		}

		public void Dispose() {
			// The null check makes a second Dispose call do nothing.
			if (null != __ScanTypeDictionary) {
				if (__ScanTypeDictionary.Count > 0) {
					// Depth-first walk that disposes every cache at the device-type level, then
					// clears each dictionary on the way back up.
					foreach (string key0 in __ScanTypeDictionary.Keys) {
						Dictionary<string, object> Key0_Value0 = __ScanTypeDictionary[key0] as Dictionary<string, object>;
						if (Key0_Value0.Count > 0) {
							foreach (string Key0_Key1 in Key0_Value0.Keys) {
								Dictionary<string, object> Key0_Key1_Value1 = Key0_Value0[Key0_Key1] as Dictionary<string, object>;
								if (Key0_Key1_Value1.Count > 0) {
									foreach (string Key0_Key1_Key2 in Key0_Key1_Value1.Keys) {
										Dictionary<string, object> Key0_Key1_Key2_Value2 = Key0_Key1_Value1[Key0_Key1_Key2] as Dictionary<string, object>;
										if (Key0_Key1_Key2_Value2.Count > 0) {
											foreach (string Key0_Key1_Key2_Key3 in Key0_Key1_Key2_Value2.Keys) {
												Dictionary<string, ITDDC> Key0_Key1_Key2_Key3_Value3 = Key0_Key1_Key2_Value2[Key0_Key1_Key2_Key3] as Dictionary<string, ITDDC>;
												if (Key0_Key1_Key2_Key3_Value3.Count > 0) {
													//销毁所有设备数据缓存器
													foreach (string Key0_Key1_Key2_Key3_Key4 in Key0_Key1_Key2_Key3_Value3.Keys) {
														ITDDC tddc = Key0_Key1_Key2_Key3_Value3[Key0_Key1_Key2_Key3_Key4];
														// A failing Dispose is logged, and the walk moves on
														// to the next cache.
														try {
															tddc.Dispose();
														} catch (Exception e) {
															Type type = tddc.GetType();
															string TypeName = type.FullName;
															StringBuilder sb = new StringBuilder("销毁设备数据缓存时发生错误: ITDDC: ");
															sb.Append(TypeName);
															log.Error(e, sb.ToString());
														}
													}
													Key0_Key1_Key2_Key3_Value3.Clear();
												}
											}
											Key0_Key1_Key2_Value2.Clear();
										}
									}
									Key0_Key1_Value1.Clear();
								}
							}
							Key0_Value0.Clear();
						}
					}
					__ScanTypeDictionary.Clear();
				}
				__ScanTypeDictionary = null;
				lockObj = null;
				AppSession = null;
			}
		}

		#endregion

	}
}
