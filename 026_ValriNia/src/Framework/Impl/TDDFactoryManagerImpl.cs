/*
 * Keeps device data factories grouped by scan type and then by scan protocol, and passes a device
 * item JSON to the factories registered under its ScanType and ScanProtocol fields until one of
 * them formats it. AddFactory builds the two-level map as needed and appends to a list, so several
 * factories can share one type and protocol pair, and TryFormat tries them in the order they were
 * added. Both methods lock lockObj around the shared map. Dispose disposes every registered
 * factory, then empties and drops the map, so it must be the last call on an instance.
 */
using System;
using System.Collections.Generic;
using Mimevan.Tools.Config.Local;
using NLog;
using Newtonsoft.Json.Linq;

namespace ValriNia.Framework.Impl
{
    /// <summary>
    /// 设备数据工厂编排器实现类。
    /// </summary>
    [AppConfig(Name = "TDDFactoryManager", Type = typeof(ITDDFactoryManager))]
    public class TDDFactoryManagerImpl : ITDDFactoryManager, IDisposable
    {
        //==============================================================

        #region 定义字段

        // 日志器
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Guards __ScanTypeDictionary for AddFactory and TryFormat; Dispose sets it to null.
        /// </summary>
        private object lockObj = new object();
        /// <summary>
        /// Each value is a Dictionary&lt;String, List&lt;ITDDFactory&gt;&gt; keyed by scan
        /// protocol, stored as object, so every read casts it back with as.
        /// </summary>
        private Dictionary<String, Object> __ScanTypeDictionary = new Dictionary<string, object>();
        #endregion
        // 定义字段
        //==============================================================

        #region ITDDFactoryManager 成员

        /// <summary>
        /// 添加设备数据工厂。
        /// </summary>
        /// <param name="param">设备数据工厂</param>
        public void AddFactory(ITDDFactory param)
        {
            // Invalid input is logged and ignored rather than thrown, and the same applies to the
            // two key checks below.
            if (param == null)
            {
                log.Error("无法获取需要添加的设备数据工厂");
                return;
            }

            // ScanType and ScanProtocol must both be non-empty because they become the two map
            // keys.
            String scanType = param.ScanType;
            if (String.IsNullOrEmpty(scanType))
            {
                var fn = param.GetType().FullName;
                log.Error("无法获取设备数据工厂的扫描类型: Type: [" + fn + "]");
                return;
            }

            String scanProtocol = param.ScanProtocol;
            if (String.IsNullOrEmpty(scanProtocol))
            {
                var fn = param.GetType().FullName;
                log.Error("无法获取设备数据工厂的通信协议: {Type: [" + fn + "], ScanType: [" + scanType + "]}");
                return;
            }

            Dictionary<String, List<ITDDFactory>> scanProtocolDictionary = null;
            List<ITDDFactory> tddFactoryList = null;
            lock (lockObj)
            {
                scanProtocolDictionary = null;
                // Gets the protocol map for this scan type, or creates and registers it on first
                // use.
                if (__ScanTypeDictionary.ContainsKey(scanType))
                {
                    scanProtocolDictionary = __ScanTypeDictionary[scanType] as Dictionary<String, List<ITDDFactory>>;
                }
                else
                {
                    scanProtocolDictionary = new Dictionary<String, List<ITDDFactory>>();
                    __ScanTypeDictionary.Add(scanType, scanProtocolDictionary);
                }

                tddFactoryList = null;
                // Gets or creates the factory list for the pair; the debug entry is written only
                // when the pair is first seen, so later factories for the same pair are added
                // without a log.
                if (scanProtocolDictionary.ContainsKey(scanProtocol))
                {
                    tddFactoryList = scanProtocolDictionary[scanProtocol];
                }
                else
                {
                    tddFactoryList = new List<ITDDFactory>();
                    scanProtocolDictionary.Add(scanProtocol, tddFactoryList);

                    var fn = param.GetType().FullName;
                    log.Debug("添加设备数据工厂: {ITDDFactory: [" + fn + "], ScanType: [" + scanType + "], ScanProtocol: [" + scanProtocol + "]}");
                }

                // No duplicate check is made, so adding the same factory twice puts it in the list
                // twice and TryFormat can call it twice.
                tddFactoryList.Add(param);
            }
        }

        /// <summary>
        /// 尝试格式化设备项数据。
        /// </summary>
        /// <param name="param">设备项</param>
        /// <returns>设备项数据</returns>
        public JToken TryFormat(JToken param)
        {
            // Stays null when validation fails, the pair is unknown, or every factory returns null
            // or throws.
            JToken result = null;
            if (param == null)
            {
                log.Error("无法获取设备项");
                return result;
            }

            // The keys come from the item's own ScanType and ScanProtocol properties;
            // Value<String> yields null for an absent property, which IsNullOrEmpty treats as
            // missing.
            String scanType = param.Value<String>("ScanType");
            if (String.IsNullOrEmpty(scanType))
            {
                log.Error("无法获取设备项的扫描类型: TDI: " + param.ToString());
                return result;
            }

            String scanProtocol = param.Value<String>("ScanProtocol");
            if (String.IsNullOrEmpty(scanProtocol))
            {
                log.Error("无法获取设备项的扫描协议: TDI: " + param.ToString());
                return result;
            }

            // The whole factory loop runs inside the lock, so a slow factory holds up AddFactory
            // and other TryFormat callers until it returns.
            lock (lockObj)
            {
                if (__ScanTypeDictionary.ContainsKey(scanType))
                {
                    Dictionary<String, List<ITDDFactory>> scanProtocolDictionary = __ScanTypeDictionary[scanType] as Dictionary<String, List<ITDDFactory>>;
                    if (scanProtocolDictionary.ContainsKey(scanProtocol))
                    {
                        List<ITDDFactory> tddFactoryList = scanProtocolDictionary[scanProtocol];
                        if (tddFactoryList.Count > 0)
                        {
                            // The first non-null result wins; for example, with factories A then
                            // B, if A returns null or throws (the exception is logged), B still
                            // runs and its token is returned.
                            foreach (ITDDFactory i in tddFactoryList)
                            {
                                try
                                {
                                    result = i.TryFormat(param);
                                    if (result != null)
                                    {
                                        break;
                                    }
                                }
                                catch (Exception e)
                                {
                                    var fn = i.GetType().FullName;
                                    log.Error(e, "尝试格式化设备项数据时发生错误: Type: " + fn);
                                }
                            }
                        }
                    }
                    else
                    {
                        // A missing protocol is only a warning, while a missing scan type is an
                        // error; both cases end with a null result.
                        log.Warn("指定扫描协议的设备数据工厂列表不存在: {ScanType: [" + scanType + "], ScanProtocol: [" + scanProtocol + "]}");
                    }
                }
                else
                {
                    log.Error("指定扫描类型的扫描协议列表不存在: ScanType: [" + scanType + "]");
                }
            }

            return result;
        }

        #endregion
        // ITDDFactoryManager 成员
        //==============================================================

        #region IDisposable 成员

        public void Dispose()
        {
            // Walks every scan type, protocol and list; each factory's Dispose is wrapped so that
            // one failure does not stop the others from being disposed.
            foreach (String i in __ScanTypeDictionary.Keys)
            {
                Dictionary<String, List<ITDDFactory>> value = __ScanTypeDictionary[i] as Dictionary<String, List<ITDDFactory>>;
                foreach (String j in value.Keys)
                {
                    List<ITDDFactory> tddFactoryList = value[j];
                    if (tddFactoryList.Count > 0)
                    {
                        foreach (ITDDFactory faCtory in tddFactoryList)
                        {
                            try
                            {
                                faCtory.Dispose();
                            }
                            catch (Exception e)
                            {
                                var fn = faCtory.GetType().FullName;
                                log.Error(e, "销毁设备数据工厂时发生错误: Type: [" + fn + "]");
                            }
                        }

                        // The list is cleared only after all of its factories have been disposed.
                        tddFactoryList.Clear();
                    }
                }

                value.Clear();
            }

            // Once the map and lock are null, AddFactory and TryFormat can no longer be used on
            // this instance.
            __ScanTypeDictionary.Clear();
            __ScanTypeDictionary = null;
            lockObj = null;
        }

        #endregion

        // IDisposable 成员
        //==============================================================
    }
}
