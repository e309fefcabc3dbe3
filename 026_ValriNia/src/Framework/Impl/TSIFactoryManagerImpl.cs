/*
 * Holds ITSIFactory instances in a two-level registry keyed by scan type and scan protocol, and
 * builds a combined scan-interface list for one scan type. GetTSIList asks every factory under the
 * requested scan type for its entries, deep-copies them, then groups them by their Name field into
 * one object per name that carries a new random GUID as Value, the scan type, and a
 * ScanInterfaceList of the grouped entries. Factory calls happen inside the lock, and the grouping
 * works on the copies after it is released. AddFactory writes the registry under the same lock,
 * and Dispose disposes every factory and nulls the registry and the lock.
 */
using Mimevan.Tools.Config.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Text;

namespace ValriNia.Framework.Impl
{
    /// <summary>
    /// 扫描接口工厂管理器接口实现类
    /// </summary>
    [AppConfig(Name = "TSIFactoryManager", Type = typeof(ITSIFactoryManager))]
    public class TSIFactoryManagerImpl : ITSIFactoryManager
    {
        /// <summary>
        /// Guards __ScanTypeDictionary and its inner dictionaries for AddFactory and the
        /// factory-query phase of GetTSIList.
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
        /// 添加扫描接口工厂
        /// </summary>
        /// <param name="param">扫描接口工厂</param>
        public void AddFactory(ITSIFactory param)
        {
            if (param == null)
            {
                log.Error("无法获取需要添加的扫描接口工厂");
                return;
            }
            //扫描类型
            String scanType = param.ScanType;
            if (string.IsNullOrEmpty(scanType))
            {
                Type type = param.GetType();
                String typeName = type.FullName;
                log.Error(new StringBuilder("无法获取需要添加的扫描接口工厂的扫描类型: ITSIFactory: ")
                    .Append(typeName).ToString());
                return;
            }
            //扫描协议
            String scanProtocol = param.ScanProtocol;
            if (string.IsNullOrEmpty(scanProtocol))
            {
                Type type = param.GetType();
                String typeName = type.FullName;
                log.Error(new StringBuilder("无法获取需要添加的扫描接口工厂的扫描协议: ITSIFactory: ")
                    .Append(typeName).ToString());
                return;
            }
            // Finding or creating the inner dictionary and checking for a duplicate run as one
            // locked step, so two registrations for a new scan type cannot each create an inner
            // dictionary.
            lock (this.lockObj)
            {
                //判断扫描类型字典中是否存指定的扫描类型
                Dictionary<String, ITSIFactory> scanProtocolDictionary = null;
                if (this.__ScanTypeDictionary.ContainsKey(scanType))
                {
                    scanProtocolDictionary = this.__ScanTypeDictionary[scanType] as Dictionary<String, ITSIFactory>;
                }
                else
                {
                    //扫描类型字典中不存在指定的扫描类型
                    scanProtocolDictionary = new Dictionary<String, ITSIFactory>();
                    this.__ScanTypeDictionary.Add(scanType, scanProtocolDictionary);
                }
                //判断是否存在指定的扫描协议
                if (scanProtocolDictionary.ContainsKey(scanProtocol))
                {
                    // The first factory for a scan type and protocol pair is kept; a later one
                    // with the same pair is logged and not stored.
                    Type type = param.GetType();
                    String typeName = type.FullName;
                    //存在重复的扫描协议
                    log.Error(new StringBuilder("指定扫描协议的扫描接口工厂已存在: {ITSIFactory: [")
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
                //输出添加成功信息
                Type type1 = param.GetType();
                String typeName1 = type1.FullName;
                //添加成功
                log.Debug(new StringBuilder("添加扫描接口工厂: {ITSIFactory: [")
                    .Append(typeName1)
                    .Append("], ScanType: [")
                    .Append(scanType)
                    .Append("], ScanProtocol: [")
                    .Append(scanProtocol)
                    .Append("]}").ToString());
            }
        }

        /// <summary>
        /// 获取扫描接口列表
        /// </summary>
        /// <param name="param">获取扫描接口列表的参数</param>
        /// <returns>扫描接口列表</returns>
        public JArray GetTSIList(JToken param)
        {
            // Stays null unless grouping yields at least one group; every empty or failed path
            // returns null, never an empty array.
            JArray result = null;
            if (param == null)
            {
                log.Error("无法获取获取扫描接口列表的参数");
                return null;
            }
            // Only ScanType is read here; the whole param token is handed unchanged to each
            // factory's GetTSIList.
            String scanType = param.Value<String>("ScanType");
            if (string.IsNullOrEmpty(scanType))
            {
                log.Error("无法获取获取扫描接口列表的参数的扫描类型: GetTSIListParam: " + param.ToString());
                return null;
            }
            // Collects deep copies, so the grouping below never holds or alters tokens that a
            // factory returned.
            List<JToken> __result = new List<JToken>();
            lock (this.lockObj)
            {
                if (this.__ScanTypeDictionary.ContainsKey(scanType))
                {
                    Dictionary<String, ITSIFactory> scanProtocolDictionary = this.__ScanTypeDictionary[scanType] as Dictionary<String, ITSIFactory>;
                    //遍历扫描协议字典
                    foreach (String scanProtocol in scanProtocolDictionary.Keys)
                    {
                        ITSIFactory factory = scanProtocolDictionary[scanProtocol];
                        JArray scanInterfaceList = null;
                        try
                        {
                            // Each factory runs inside the lock; a throw, a null result or an
                            // empty array only skips that factory, and the other protocols still
                            // contribute.
                            scanInterfaceList = factory.GetTSIList(param);
                        }
                        catch (Exception e)
                        {
                            Type type = factory.GetType();
                            String typeName = type.FullName;
                            log.Error(e, new StringBuilder("获取扫描接口列表时发生错误: ITSIFactory: ").Append(typeName).ToString());
                            continue;
                        }
                        if (scanInterfaceList == null)
                        {
                            continue;
                        }
                        if (scanInterfaceList.Count < 1)
                        {
                            continue;
                        }
                        //添加结果
                        foreach (JToken scanInterface in scanInterfaceList)
                        {
                            __result.Add(scanInterface.DeepClone());
                        }
                    }
                }
                else
                {
                    // An unknown scan type leaves __result empty, so the method returns null right
                    // after this log.
                    log.Error("无法获取指定扫描类型的扫描协议字典: ScanType: " + scanType);
                }
            }
            if (__result.Count < 1)
            {
                return null;
            }
            //创建名称字典
            Dictionary<String, JToken> nameDictionary = new Dictionary<String, JToken>();
            // Entries are grouped by their Name. Example: entries named "COM1" from two protocols
            // and one named "COM2" give two groups, COM1 with a two-element ScanInterfaceList and
            // COM2 with one.
            foreach (JToken __value in __result)
            {
                String scanName = __value.Value<String>("Name");
                String scanValue = __value.Value<String>("Value");
                JToken __result1 = null;
                if (nameDictionary.ContainsKey(scanName))
                {
                    __result1 = nameDictionary[scanName];
                }
                else
                {
                    __result1 = new JObject();
                    // A new GUID is generated on each call, so the same name gets a different
                    // group Value every time and that Value cannot serve as a stable key across
                    // calls.
                    String uuid = Guid.NewGuid().ToString();
                    __result1["Name"] = scanName;
                    __result1["Value"] = uuid;
                    __result1["ScanType"] = scanType;
                    nameDictionary.Add(scanName, __result1);
                }
                //添加扫描接口列表
                JArray scanInterfaceList = __result1["ScanInterfaceList"] as JArray;
                if (scanInterfaceList == null)
                {
                    scanInterfaceList = new JArray();
                    __result1["ScanInterfaceList"] = scanInterfaceList;
                }
                // Each grouped entry is copied again before it is attached, keeping the entries in
                // __result separate from the returned groups.
                JToken scanInterface = __value.DeepClone();
                scanInterfaceList.Add(scanInterface);
            }
            if (nameDictionary.Count < 1)
            {
                return null;
            }
            //返回扫描接口列表
            result = new JArray();
            foreach (String scanName in nameDictionary.Keys)
            {
                JToken __value = nameDictionary[scanName];
                // Each group is deep-copied into the new array that becomes the return value.
                result.Add(__value.DeepClone());
            }
            if (result != null && result.Count > 0)
            {
                return result;
            }
            return null;
        }

        /// <summary>
        /// 销毁
        /// </summary>
        public void Dispose()
        {
            if (this.__ScanTypeDictionary != null)
            {
                if (this.__ScanTypeDictionary.Count > 0)
                {
                    // Inner dictionaries are cleared after their own loop and the outer one after
                    // all of them, so no dictionary changes during enumeration; a factory whose
                    // Dispose throws is logged and the rest still run.
                    foreach (String scanType in this.__ScanTypeDictionary.Keys)
                    {
                        Dictionary<String, ITSIFactory> scanProtocolDictionary = this.__ScanTypeDictionary[scanType] as Dictionary<String, ITSIFactory>;
                        if (scanProtocolDictionary.Count > 0)
                        {
                            foreach (String scanProtocol in scanProtocolDictionary.Keys)
                            {
                                ITSIFactory value = scanProtocolDictionary[scanProtocol];
                                try
                                {
                                    value.Dispose();
                                }
                                catch (Exception e)
                                {
                                    Type type = value.GetType();
                                    String typeName = type.FullName;
                                    log.Error(e, new StringBuilder("销毁扫描接口工厂时发生错误: ITSIFactory: ")
                                        .Append(typeName).ToString());
                                }
                            }
                            scanProtocolDictionary.Clear();
                        }
                    }
                    this.__ScanTypeDictionary.Clear();
                }
                // Both references are nulled only inside the null check, so a repeated Dispose
                // does nothing.
                this.__ScanTypeDictionary = null;
                this.lockObj = null;
            }
        }
    }
}
