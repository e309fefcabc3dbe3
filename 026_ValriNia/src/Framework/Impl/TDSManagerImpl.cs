/*
 * Registers one device scanner for each pair of scan type and scan protocol, and starts or stops
 * the scanners that match an interface request. Startup and Shutdown take a JSON with ScanType and
 * ScanInterface and ask the ITVSIC bean from AppSession for a list of entries. For each entry they
 * look up the scanner registered for the request's scan type and the entry's ScanProtocol, then
 * hand it a new JSON holding the type, the protocol and the entry's interface. AddTDS and both run
 * paths lock lockObj over the two-level map, and AppSession must be set before either run path is
 * called. Dispose disposes every scanner and drops the map.
 */
using System;
using System.Collections.Generic;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using NLog;
using Newtonsoft.Json.Linq;

namespace ValriNia.Framework.Impl
{
    /// <summary>
    /// 设备扫描编排器实现类。
    /// </summary>
    [AppConfig(Name = "TDSManager", Type = typeof(ITDSManager))]
    public class TDSManagerImpl : ITDSManager, IDisposable
    {
        //==============================================================

        #region 定义字段

        // 日志器
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Marked AppResource and read only in Startup and Shutdown to fetch the TVSIC bean, so it
        /// must be assigned before they run.
        /// </summary>
        [AppResource]
        public IAppSession AppSession;

        private object lockObj = new object();
        /// <summary>
        /// Each value is a Dictionary&lt;String, ITDS&gt; keyed by scan protocol, stored as object
        /// and cast back with as.
        /// </summary>
        private Dictionary<String, Object> __ScanTypeDictionary = new Dictionary<string, object>();
        #endregion
        // 定义字段
        //==============================================================

        #region ITDSManager 成员

        /// <summary>
        /// 添加设备扫描器
        /// </summary>
        /// <param name="param">设备扫描器接口</param>
        public void AddTDS(ITDS param)
        {
            // Invalid scanners are logged and ignored rather than thrown, and the same applies to
            // the key checks below.
            if (param == null)
            {
                log.Error("无法获取需要添加的设备扫描器");
                return;
            }

            // ScanType and ScanProtocol must both be non-empty because they are the two map keys.
            String scanType = param.ScanType;
            if (String.IsNullOrEmpty(scanType))
            {
                String fn = param.GetType().FullName;
                log.Error("无法获取设备扫描器的扫描类型: IDS: " + fn);
                return;
            }

            String scanProtocol = param.ScanProtocol;
            if (String.IsNullOrEmpty(scanProtocol))
            {
                String fn = param.GetType().FullName;
                log.Error("无法获取设备扫描器的扫描协议: IDS: " + fn);
                return;
            }

            Dictionary<String, ITDS> scanProtocolDictionary = null;

            lock (lockObj)
            {
                if (__ScanTypeDictionary.ContainsKey(scanType))
                {
                    scanProtocolDictionary = __ScanTypeDictionary[scanType] as Dictionary<String, ITDS>;
                }
                else
                {
                    scanProtocolDictionary = new Dictionary<String, ITDS>();
                    __ScanTypeDictionary.Add(scanType, scanProtocolDictionary);
                }

                // Only one scanner is kept per pair: the first one registered stays, and a later
                // one is logged and dropped.
                if (scanProtocolDictionary.ContainsKey(scanProtocol))
                {
                    String fn = param.GetType().FullName;
                    log.Error("指定扫描协议的设备扫描器已存在: {IDS: [" + fn + "], ScanType: [" + scanType + "], ScanProtocol: [" + scanProtocol + "]}");
                    return;
                }

                scanProtocolDictionary.Add(scanProtocol, param);
            }
        }

        /// <summary>
        /// Starts every registered scanner that matches an entry returned by GetRSIList for the
        /// requested scan type and interface.
        /// </summary>
        public void Startup(JToken param)
        {
            if (param == null)
            {
                log.Error("无法获取设备扫描参数");
                return;
            }

            String scanType = param.Value<String>("ScanType");
            if (String.IsNullOrEmpty(scanType))
            {
                log.Error("无法获取设备扫描参数的扫描类型: StartupScanParam: " + param.ToString());
                return;
            }

            // The interface is required here but is only passed on to GetRSIList; each scanner
            // receives the interface from its own list entry.
            String scanInterface = param.Value<String>("ScanInterface");
            if (String.IsNullOrEmpty(scanInterface))
            {
                log.Error("无法获取设备扫描参数的扫描接口: StartupScanParam: " + param.ToString());
                return;
            }

            // The query is built from just these two values, so any other fields in param are not
            // passed on.
            JToken scanParam = new JObject();
            scanParam["ScanType"] = scanType;
            scanParam["ScanInterface"] = scanInterface;

            // The bean is fetched again on every call rather than being kept in a field.
            ITVSIC tsic = AppSession.GetAppBean("TVSIC").GetValue<ITVSIC>();
            JArray tsiList = tsic.GetRSIList(scanParam);
            // A null or empty list ends the call without writing any log entry.
            if (tsiList == null)
            {
                return;
            }
            if (tsiList.Count < 1)
            {
                return;
            }

            // The lock is held across every scanner's Startup call, so AddTDS and Shutdown wait
            // until all of them return.
            lock (lockObj)
            {
                if (__ScanTypeDictionary.ContainsKey(scanType))
                {
                    Dictionary<String, ITDS> scanProtocolDictionary = __ScanTypeDictionary[scanType] as Dictionary<String, ITDS>;
                    if (scanProtocolDictionary.Count > 0)
                    {
                        // For example, with ScanType "T" and entries whose protocols are "P1" and
                        // "P2", the scanner under T/P1 receives {ScanType: T, ScanProtocol: P1,
                        // ScanInterface: the first entry's interface}, and if no scanner exists
                        // for P2 an error is logged and the loop moves on.
                        foreach (JToken i in tsiList)
                        {
                            String scanProtocol = i.Value<String>("ScanProtocol");
                            String sInterface = i.Value<String>("ScanInterface");
                            if (scanProtocolDictionary.ContainsKey(scanProtocol))
                            {
                                ITDS tds = scanProtocolDictionary[scanProtocol];
                                JToken param0 = new JObject();
                                param0["ScanType"] = scanType;
                                param0["ScanProtocol"] = scanProtocol;
                                param0["ScanInterface"] = sInterface;

                                // An exception from one scanner is logged, and the remaining
                                // entries are still processed.
                                try
                                {
                                    tds.Startup(param0);
                                }
                                catch (Exception e)
                                {
                                    var fn = tds.GetType().FullName;
                                    log.Error(e, "设备扫描器开始扫描设备时发生错误: IDS: " + fn);
                                }
                            }
                            else
                            {
                                log.Error("指定扫描协议的设备扫描器不存在: {ScanType: [" + scanType + "], ScanProtocol: [" + scanProtocol + "]}");
                            }
                        }
                    }
                }
                else
                {
                    log.Error("无法获取指定扫描类型的设备扫描器列表: ScanType: " + scanType);
                }
            }
        }

        /// <summary>
        /// Mirrors Startup step for step, but calls Shutdown on each matched scanner instead.
        /// </summary>
        public void Shutdown(JToken param)
        {
            if (param == null)
            {
                log.Error("无法获取关闭设备扫描参数");
                return;
            }

            String scanType = param.Value<String>("ScanType");
            if (String.IsNullOrEmpty(scanType))
            {
                log.Error("无法获取关闭设备扫描参数的扫描类型: ShutdownScanParam: " + param.ToString());
                return;
            }

            String scanInterface = param.Value<String>("ScanInterface");
            if (String.IsNullOrEmpty(scanInterface))
            {
                log.Error("无法获取关闭设备扫描参数的扫描接口: ShutdownScanParam: " + param.ToString());
                return;
            }

            JToken scanParam = new JObject();
            scanParam["ScanType"] = scanType;
            scanParam["ScanInterface"] = scanInterface;

            ITVSIC tsic = AppSession.GetAppBean("TVSIC").GetValue<ITVSIC>();
            JArray tsiList = tsic.GetRSIList(scanParam);
            if (tsiList == null)
            {
                return;
            }
            if (tsiList.Count < 1)
            {
                return;
            }

            // As in Startup, the lock stays held while every matched scanner shuts down.
            lock (lockObj)
            {
                if (__ScanTypeDictionary.ContainsKey(scanType))
                {
                    Dictionary<String, ITDS> scanProtocolDictionary = __ScanTypeDictionary[scanType] as Dictionary<String, ITDS>;
                    if (scanProtocolDictionary.Count > 0)
                    {
                        foreach (JToken i in tsiList)
                        {
                            String scanProtocol = i.Value<String>("ScanProtocol");
                            String sInterface = i.Value<String>("ScanInterface");
                            if (scanProtocolDictionary.ContainsKey(scanProtocol))
                            {
                                ITDS tds = scanProtocolDictionary[scanProtocol];
                                JToken param0 = new JObject();
                                param0["ScanType"] = scanType;
                                param0["ScanProtocol"] = scanProtocol;
                                param0["ScanInterface"] = sInterface;

                                try
                                {
                                    // Each scanner gets its own new JSON, built the same way as in
                                    // Startup.
                                    tds.Shutdown(param0);
                                }
                                catch (Exception e)
                                {
                                    var fn = tds.GetType().FullName;
                                    log.Error(e, "设备扫描器停止扫描设备时发生错误: IDS: " + fn);
                                }
                            }
                            else
                            {
                                log.Error("指定扫描协议的设备扫描器不存在: {ScanType: [" + scanType + "], ScanProtocol: [" + scanProtocol + "]}");
                            }
                        }
                    }
                }
                else
                {
                    log.Error("无法获取指定扫描类型的设备扫描器列表: ScanType: " + scanType);
                }
            }
        }

        #endregion
        // ITDSManager 成员
        //==============================================================

        #region IDisposable 成员

        public void Dispose()
        {
            // Dispose sets the map to null at the end, so a second call does nothing.
            if (__ScanTypeDictionary != null)
            {
                if (__ScanTypeDictionary.Count > 0)
                {
                    foreach (String i in __ScanTypeDictionary.Keys)
                    {
                        Dictionary<String, ITDS> value = __ScanTypeDictionary[i] as Dictionary<String, ITDS>;
                        if (value.Count > 0)
                        {
                            foreach (String j in value.Keys)
                            {
                                ITDS tds = value[j];
                                // Each scanner's Dispose is wrapped so that one failure does not
                                // stop the others from being disposed.
                                try
                                {
                                    tds.Dispose();
                                }
                                catch (Exception e)
                                {
                                    var fn = tds.GetType().FullName;
                                    log.Error(e, "销毁设备扫描器时发生错误: IDS: " + fn);
                                }
                            }

                            value.Clear();
                        }
                    }

                    __ScanTypeDictionary.Clear();
                }

                // After this point AddTDS, Startup and Shutdown must not be called on this
                // instance.
                __ScanTypeDictionary = null;
                lockObj = null;
            }
        }

        #endregion
        // IDisposable 成员
        //==============================================================
    }
}
