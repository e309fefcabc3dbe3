/*
 * Keeps a name-keyed registry of cache factories and passes each generation request to the factory
 * named by the request's own "TDDCFactory" field. AddFactory and GenerateTDDC both hold lockObj
 * while they use the dictionary, so registration and generation never run at the same time.
 * Dispose disposes every registered factory and then nulls the dictionary and the lock object, so
 * the instance must not be used afterwards. Failures are logged and become a silent return or a
 * null result instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.Text;
using NLog;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.Config.Local;

namespace ValriNia.Framework.Impl {
	/// <summary>
	/// 表示默认的设备数据缓存工厂管理器实现类
	/// </summary>
	[AppConfig(Name = "TDDCFactoryManager", Type = typeof(ITDDCFactoryManager))]
	public class TDDCFactoryManagerImpl : ITDDCFactoryManager, IDisposable {

		//日志输出对象
		private static Logger log = LogManager.GetCurrentClassLogger();

		//设备数据缓存工厂字典。键:工厂名称;值: 设备数据缓存工厂
		private object lockObj = new object();
		/// <summary>
		/// Keyed by factory name. Each name holds one factory, and the first registration of a name
		/// wins.
		/// </summary>
		private Dictionary<string, ITDDCFactory> __FactoryDictionary = new Dictionary<string, ITDDCFactory>();

		#region ITDDCFactoryManager 成员

		/// <summary>
		/// 添加设备数据缓存工厂
		/// </summary>
		/// <param name="param">设备数据缓存工厂实例</param>
		public void AddFactory(ITDDCFactory param) {
			// Null or unnamed factories are logged and never registered.
			if (null == param) {
				log.Error("无法获取需要添加的设备数据缓存工厂");
				goto Tag_Return;
			}
			string FactoryName = param.Name;
			if (string.IsNullOrEmpty(FactoryName)) {
				Type type = param.GetType();
				string TypeName = type.FullName;
				StringBuilder sb = new StringBuilder("无法获取需要添加的设备数据缓存工厂的名称: Type: [");
				sb.Append(TypeName);
				sb.Append("]");
				log.Error(sb.ToString());
				goto Tag_Return;
			}

			lock (lockObj) {
				// A duplicate name leaves the existing factory in place and only logs the new one.
				// For example, registering two factories both named "A" keeps the first.
				if (__FactoryDictionary.ContainsKey(FactoryName)) {
					Type type = param.GetType();
					string TypeName = type.FullName;
					StringBuilder sb1 = new StringBuilder("指定名称的设备数据缓存工厂已存在: {Type: [");
					sb1.Append(TypeName);
					sb1.Append("], Name: [");
					sb1.Append(FactoryName);
					sb1.Append("]}");
					log.Error(sb1.ToString());
					goto Tag_LockEnd;
				}
				__FactoryDictionary.Add(FactoryName, param);
				Type type1 = param.GetType();
				string TypeName1 = type1.FullName;
				StringBuilder sb2 = new StringBuilder("添加设备数据缓存工厂: {ITDDCFactory: [");
				sb2.Append(TypeName1);
				sb2.Append("], Name: [");
				sb2.Append(FactoryName);
				sb2.Append("]}");
				log.Debug(sb2.ToString());
				Tag_LockEnd:;
			}
			Tag_Return:;
		}

		/// <summary>
		/// 通过设备数据生成设备数据缓存
		/// </summary>
		/// <param name="param">设备数据</param>
		/// <returns>设备数据缓存器</returns>
		public ITDDC GenerateTDDC(JToken param) {
			ITDDC tddc = null;
			if (null == param) {
				log.Error("无法获取生成设备数据缓存的参数");
				goto Tag_Return;
			}
			// A missing or empty factory name returns null without locking.
			string FactoryName = param.Value<string>("TDDCFactory");
			if (string.IsNullOrEmpty(FactoryName)) {
				StringBuilder sb = new StringBuilder("无法获取需要生成设备数据缓存的设备数据的设备数据缓存工厂名称: TDD: ");
				sb.Append(param.ToString());
				log.Error(sb.ToString());
				goto Tag_Return;
			}

			lock (lockObj) {
				if (__FactoryDictionary.ContainsKey(FactoryName)) {
					ITDDCFactory tddcFactory = __FactoryDictionary[FactoryName];
					// An exception from the factory is logged with the factory's type and name,
					// and the method returns null, so callers only ever see a null cache.
					try {
						// Runs while lockObj is held, so a slow factory blocks other registrations
						// and generations until it returns.
						tddc = tddcFactory.GenerateTDDC(param);
					} catch (Exception e) {
						Type type = tddcFactory.GetType();
						string TypeName = type.FullName;
						StringBuilder sb = new StringBuilder("生成设备数据缓存时发生错误: {Type: [");
						sb.Append(TypeName);
						sb.Append("], Name: [");
						sb.Append(FactoryName);
						sb.Append("]}");
						log.Error(e, sb.ToString());
					}
					goto Tag_LockEnd;
				}
				StringBuilder sb2 = new StringBuilder("无法获取指定名称的设备数据缓存工厂: TDDCFactory: ");
				sb2.Append(FactoryName);
				log.Error(sb2.ToString());
				Tag_LockEnd:;
			}

			Tag_Return:
			return tddc;
		}

		public void Dispose() {
			if (null != __FactoryDictionary) {
				// Each factory's Dispose is wrapped on its own, so one failure does not stop the
				// rest from being disposed.
				foreach (string key0 in __FactoryDictionary.Keys) {
					ITDDCFactory tddcFactory = __FactoryDictionary[key0];
					try {
						tddcFactory.Dispose();
					} catch (Exception e) {
						Type type = tddcFactory.GetType();
						string TypeName = type.FullName;
						StringBuilder sb = new StringBuilder("销毁设备数据缓存工厂时发生错误: {Type: [");
						sb.Append(TypeName);
						sb.Append("], Name: [");
						sb.Append(key0);
						sb.Append("]}");
						log.Error(e, sb.ToString());
					}
				}
				__FactoryDictionary.Clear();
				__FactoryDictionary = null;
				lockObj = null;
			}
		}

		#endregion
	}
}
