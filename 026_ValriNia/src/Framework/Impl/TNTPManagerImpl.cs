/*
 * Keeps ITNTP time-synchronisation handlers in a two-level registry keyed by scan type and scan
 * protocol, and fans one synchronisation request out to them. Startup reads ScanType,
 * ScanInterface and an optional DeviceList from its JSON argument, gets a list of entries from the
 * TVSIC bean of the injected AppSession, then calls each registered handler whose protocol matches
 * an entry's ScanProtocol. Each handler call receives its own JSON object made from the scan type,
 * that entry's protocol and interface, and a deep copy of the device list. AddTNTP and the
 * dispatch loop share one lock; Dispose disposes every handler and nulls the registry, the session
 * and the lock.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Text;

namespace ValriNia.Framework.Impl
{
    /// <summary>
    /// Ntp管理器接口实现类
    /// </summary>
    [AppConfig(Name = "TNTPManager", Type = typeof(ITNTPManager))]
    public class TNTPManagerImpl : ITNTPManager
    {
        /// <summary>
        /// 应用会话
        /// </summary>
        [AppResource]
        public IAppSession AppSession;

        /// <summary>
        /// Shared by AddTNTP and the dispatch loop in Startup; the GetRSIList call in Startup
        /// happens before it is taken.
        /// </summary>
        private object lockObj = new object();

        /// <summary>
        /// 日志接口
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 扫描类型字典
        /// </summary>
        private Dictionary<String, Object> __ScanTypeDictionary = new Dictionary<String, Object>();

        /// <summary>
        /// 添加TNTP
        /// </summary>
        /// <param name="param">TNTP</param>
        public void AddTNTP(ITNTP param)
        {
            if (param == null)
            {
                log.Error("无法获取需要添加的时间同步");
                return;
            }
            //扫描类型
            String scanType = param.ScanType;
            //判断扫描类型
            if (string.IsNullOrEmpty(scanType))
            {
                Type type = param.GetType();
                String typeName = type.FullName;
                //为空
                log.Error(new StringBuilder("无法获取时间同步的扫描类型: ITNTP: ")
                    .Append(typeName).ToString());
                return;
            }
            //扫描协议
            String scanProtocol = param.ScanProtocol;
            //判断扫描协议
            if (string.IsNullOrEmpty(scanProtocol))
            {
                Type type = param.GetType();
                String typeName = type.FullName;
                //为空
                log.Error(new StringBuilder("无法获取时间同步的扫描协议: ITNTP: ")
                    .Append(typeName).ToString());
                return;
            }
            // Finding or creating the inner dictionary and checking for a duplicate run as one
            // locked step, so two registrations for a new scan type cannot each create an inner
            // dictionary.
            lock (this.lockObj)
            {
                //判断扫描类型字典中是否存指定的扫描类型
                Dictionary<String, ITNTP> scanProtocolDictionary = null;
                if (this.__ScanTypeDictionary.ContainsKey(scanType))
                {
                    // The outer dictionary holds its values as Object; AddTNTP is its only writer
                    // and always stores a Dictionary<String, ITNTP>, so the cast recovers that
                    // inner dictionary.
                    scanProtocolDictionary = this.__ScanTypeDictionary[scanType] as Dictionary<String, ITNTP>;
                }
                else
                {
                    //扫描类型字典中不存在指定的扫描类型
                    scanProtocolDictionary = new Dictionary<String, ITNTP>();
                    this.__ScanTypeDictionary.Add(scanType, scanProtocolDictionary);
                }
                //判断是否存在指定的扫描协议
                if (scanProtocolDictionary.ContainsKey(scanProtocol))
                {
                    // A duplicate scan type and protocol pair keeps the first handler and drops
                    // the new one with an error log.
                    Type type = param.GetType();
                    String typeName = type.FullName;
                    //存在重复的扫描协议
                    log.Error(new StringBuilder("指定扫描协议的时间同步已存在: {ITNTP: [")
                        .Append(typeName)
                        .Append("], ScanType: [")
                        .Append(scanType)
                        .Append("], ScanProtocol: [")
                        .Append(scanProtocol)
                        .Append("]}").ToString());
                    return;
                }
                //添加
                scanProtocolDictionary.Add(scanProtocol, param);
            }
        }

        /// <summary>
        /// 开始时间同步
        /// </summary>
        /// <param name="param">时间同步参数</param>
        public void Startup(JToken param)
        {
            if(param == null)
            {
                log.Error("无法获取时间同步的参数");
                return;
            }
            //获取扫描类型
            String scanType = param.Value<String>("ScanType");
            // ScanType is required because it picks both the registry branch and the filter sent
            // to GetRSIList; ScanInterface is required too but is only forwarded to GetRSIList.
            if (string.IsNullOrEmpty(scanType))
            {
                log.Error("无法获取时间同步的扫描类型: NTPParam: " + param.ToString());
                return;
            }
            //获取扫描接口
            String scanInterface = param.Value<String>("ScanInterface");
            if (string.IsNullOrEmpty(scanInterface))
            {
                log.Error("无法获取时间同步的扫描接口: NTPParam: " + param.ToString());
                return;
            }
            //获取设备列表
            JArray deviceList = param["DeviceList"] as JArray;
            //组装列表参数
            JToken getRSIListParam = new JObject();
            // Only ScanType and ScanInterface go into the query; DeviceList and any other fields
            // of param are not sent to GetRSIList.
            getRSIListParam["ScanType"] = scanType;
            getRSIListParam["ScanInterface"] = scanInterface;
            //获取智能设备接口列表
            ITVSIC TVSIC = this.AppSession.GetAppBean("TVSIC").GetValue<ITVSIC>();
            // The bean is looked up on each call, outside the lock, so GetRSIList runs
            // concurrently with registrations.
            JArray RSIList = TVSIC.GetRSIList(getRSIListParam);
            // A null or empty list ends the call without a log entry and without starting any
            // handler.
            if (RSIList == null)
            {
                return;
            }
            if (RSIList.Count < 1)
            {
                return;
            }
            //获取扫描协议
            lock (this.lockObj)
            {
                // An unknown scan type, or one with no handlers, also ends the call without
                // logging.
                if (this.__ScanTypeDictionary.ContainsKey(scanType))
                {
                    Dictionary<String, ITNTP> scanProtocolDictionary = this.__ScanTypeDictionary[scanType] as Dictionary<String, ITNTP>;
                    if (scanProtocolDictionary.Count > 0)
                    {
                        // Each list entry can start at most one handler, the one registered under
                        // its ScanProtocol; entries whose protocol has no handler are skipped.
                        // Example: entries with protocols P1, P2 and P1, and a handler only for
                        // P1, start the P1 handler twice, each time with that entry's
                        // ScanInterface.
                        foreach (JToken RSI in RSIList)
                        {
                            String scanProtocol = RSI.Value<String>("ScanProtocol");
                            String RSIScanInterface = RSI.Value<String>("ScanInterface");
                            //判断扫描协议
                            if (scanProtocolDictionary.ContainsKey(scanProtocol))
                            {
                                //组装时间同步参数
                                ITNTP TNTP = scanProtocolDictionary[scanProtocol];
                                // A fresh object per entry, so no two handler calls share a
                                // parameter object and the caller's param is never handed on.
                                JToken TNTPParam = new JObject();
                                TNTPParam["ScanType"] = scanType;
                                TNTPParam["ScanProtocol"] = scanProtocol;
                                TNTPParam["ScanInterface"] = RSIScanInterface;
                                //添加设备列表
                                if (deviceList != null && deviceList.Count > 0)
                                {
                                    // The device list is deep-cloned for every handler call so a
                                    // handler that alters its DeviceList cannot affect the next
                                    // call; a missing or empty list leaves the key out entirely.
                                    JArray deviceListClone = deviceList.DeepClone() as JArray;
                                    TNTPParam["DeviceList"] = deviceListClone;
                                }
                                //开始时间同步
                                try
                                {
                                    // Handlers run inside the lock, so a slow Startup delays the
                                    // remaining entries and any concurrent AddTNTP; an exception
                                    // is logged and the loop moves on to the next entry.
                                    TNTP.Startup(TNTPParam);
                                }
                                catch (Exception e)
                                {
                                    Type type = TNTP.GetType();
                                    String typeName = type.FullName;
                                    log.Error(e, new StringBuilder("时间同步时发生错误: ITNTP: ")
                                        .Append(typeName).ToString());
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 销毁
        /// </summary>
        public void Dispose()
        {
            if(this.__ScanTypeDictionary != null)
            {
                if (this.__ScanTypeDictionary.Count > 0)
                {
                    // Inner dictionaries are cleared after their own loop and the outer one after
                    // all of them, so nothing is modified while it is enumerated; a handler whose
                    // Dispose throws is logged and the others are still disposed.
                    foreach (String scanType in this.__ScanTypeDictionary.Keys)
                    {
                        Dictionary<String, ITNTP> scanProtocolDictionary = this.__ScanTypeDictionary[scanType] as Dictionary<String, ITNTP>;

                        if (scanProtocolDictionary.Count > 0)
                        {
                            foreach (String scanProtocol in scanProtocolDictionary.Keys)
                            {
                                ITNTP value = scanProtocolDictionary[scanProtocol];
                                try
                                {
                                    //销毁时间同步
                                    value.Dispose();
                                }
                                catch (Exception e)
                                {
                                    Type type = value.GetType();
                                    String typeName = type.FullName;
                                    //销毁时间同步时发生错误
                                    log.Error(e, new StringBuilder("销毁时间同步时发生错误: ITNTP: ")
                                        .Append(typeName).ToString());
                                }
                            }
                            //清空集合
                            scanProtocolDictionary.Clear();
                        }
                    }
                    //清空扫描类型字典集合
                    this.__ScanTypeDictionary.Clear();
                }
                // The injected session is released together with the registry; a second Dispose
                // finds a null dictionary and skips all of this.
                this.__ScanTypeDictionary = null;
                this.AppSession = null;
                this.lockObj = null;
            }
        }
    }
}
