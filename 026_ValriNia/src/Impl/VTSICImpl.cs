/*
 * Keeps an in-memory three-level map from scan type to virtual scan interface to scan protocol to
 * real scan interface, filled from JSON arrays and queried with JSON parameter objects.
 * UpdateVTSIList rebuilds the entries of one scan type. GetRTSI resolves one protocol of a virtual
 * interface to its real interface, and GetRTSIList returns every mapping of a virtual interface as
 * JSON objects. The shared dictionary is read and written under one lock object. Dispose empties
 * every level and sets the dictionary and lock to null, so it has to be the last call on an
 * instance.
 */
using Mimevan.Tools.Config.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Text;

namespace ValriNia.Impl
{
    /// <summary>
    /// 虚拟扫描接口控制器接口实现
    /// </summary>
    [AppConfigAttribute(Name = "VTSIC", Type = typeof(IVTSIC))]
    public class VTSICImpl : IVTSIC
    {

        /// <summary>
        /// 日志
        /// </summary>
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 虚拟扫描接口字典
        /// scanType = new Dictionary
        /// {
        /// esKey = ScanType, esValue = new Dictionary
        ///                             {
        ///                              esKey = 虚拟扫描接口(VirtualScanInterface), esValue = new Dictionary
        ///                                                                                   {
        ///                                                                                    esKey = 扫描协议(ScanProtocol), esValue = 实际扫描接口(RealScanInterface)
        ///                                                                                   }
        ///                             }
        /// }
        /// </summary>
        private Dictionary<string, object> __ScanTypeDictionary = new Dictionary<string, object>();

        /// <summary>
        /// 同步锁
        /// </summary>
        private object lockObj = new object();

        /// <summary>
        /// 更新虚拟扫描接口列表
        /// </summary>
        /// <param name="scanType">扫描类型</param>
        /// <param name="vtsiJArray">虚拟扫描接口列表</param>
        public void UpdateVTSIList(string scanType, JArray vtsiJArray)
        {
            // The whole rebuild runs under the lock that GetRTSI and GetRTSIList also take, so a
            // reader sees either the old entries of a scan type or the fully loaded new ones,
            // never a partial state.
            lock (lockObj)
            {
                // An update replaces the entries of a known scan type instead of merging into
                // them: its inner dictionary is kept in place but emptied first. Other scan types
                // are left untouched.
                Dictionary<string, object> vScanInterfaceDictionary = null;
                //如果字典中包含指定扫描类型的扫描接口
                if (__ScanTypeDictionary.ContainsKey(scanType))
                {
                    //代替值
                    vScanInterfaceDictionary = __ScanTypeDictionary[scanType] as Dictionary<string, object>;
                    //清空扫描接口字典
                    ClearVTSIDictionary(vScanInterfaceDictionary);
                }
                else
                {
                    //新建字典
                    vScanInterfaceDictionary = new Dictionary<string, object>();
                    //添加
                    __ScanTypeDictionary.Add(scanType, vScanInterfaceDictionary);
                }

                // Each token's "Value" string becomes the key of the virtual interface. A token
                // without "Value" yields null, and Dictionary.ContainsKey(null) throws
                // ArgumentNullException, which leaves the lock and ends the update partway.
                foreach (JToken token in vtsiJArray)
                {
                    //虚拟扫描接口
                    string vScanInterface = token.Value<string>("Value");
                    //扫描协议集合
                    Dictionary<string, string> scanProtocolDictionary = null;
                    //如果扫描类型字典中包含扫描协议集合
                    if (vScanInterfaceDictionary.ContainsKey(vScanInterface))
                    {
                        // When two tokens in the same array share a Value, the protocols of the
                        // second are added to the dictionary already made for the first.
                        scanProtocolDictionary = vScanInterfaceDictionary[vScanInterface] as Dictionary<string, string>;
                    }
                    else
                    {
                        //新建字典
                        scanProtocolDictionary = new Dictionary<string, string>();
                        //添加
                        vScanInterfaceDictionary.Add(vScanInterface, scanProtocolDictionary);
                    }
                    //实际扫描接口列表
                    JArray rScanInterfaceArray = token["ScanInterfaceList"] as JArray;
                    // A virtual interface with no ScanInterfaceList, or with an empty one, still
                    // stays registered with an empty protocol dictionary. GetRTSI then returns
                    // null without logging, and GetRTSIList returns null.
                    if (rScanInterfaceArray == null)
                    {
                        continue;
                    }
                    if (rScanInterfaceArray.Count < 1)
                    {
                        continue;
                    }
                    // Each child item supplies its protocol through "ScanProtocol" and its real
                    // interface through "Value".
                    foreach (JToken token2 in rScanInterfaceArray)
                    {
                        //扫描协议
                        string scanProtocol = token2.Value<string>("ScanProtocol");
                        //实际扫描接口
                        string rScanInterface = token2.Value<string>("Value");
                        //如果扫描协议集合中已经存在当前扫描协议
                        if (scanProtocolDictionary.ContainsKey(scanProtocol))
                        {
                            // The first mapping for a protocol wins. For children (P1 to A) then
                            // (P1 to B), A is kept, and B is logged with all four keys and
                            // skipped.
                            StringBuilder sb = new StringBuilder("指定扫描协议的实际扫描接口已存在: {");
                            sb.Append("ScanType");
                            sb.Append(": [");
                            sb.Append(scanType);
                            sb.Append("], ");
                            sb.Append("VirtualScanInterface");
                            sb.Append(": [");
                            sb.Append(vScanInterface);
                            sb.Append("], ");
                            sb.Append("ScanProtocol");
                            sb.Append(": [");
                            sb.Append(scanProtocol);
                            sb.Append("], ");
                            sb.Append("RealScanInterface");
                            sb.Append(": [");
                            sb.Append(rScanInterface);
                            sb.Append("]}");
                            log.Error(sb.ToString());
                            continue;
                        }
                        // A null "Value" is stored as-is. GetRTSIList later skips such entries,
                        // while GetRTSI returns the null.
                        scanProtocolDictionary.Add(scanProtocol, rScanInterface);
                    }
                }
            }
        }

        /// <summary>
        /// 获取实际扫描接口（映射接口）
        /// </summary>
        /// <param name="param">参数（扫描类型：ScanType，虚拟扫描接口：ScanInterface，扫描协议：ScanProtocol）</param>
        /// <returns>实际扫描接口</returns>
        public string GetRTSI(JToken param)
        {
            // 映射接口
            string mapping = null;

            //扫描类型
            string _scanType = param.Value<string>("ScanType");
            // The three parameters are checked before the lock is taken. Any missing or empty one
            // logs the whole parameter object and returns null.
            if (string.IsNullOrEmpty(_scanType))
            {
                log.Error($"无法获取扫描类型参数: GetRTSIParam: {param.ToString()}");
                return mapping;
            }
            //虚拟扫描接口
            string vScanInterface = param.Value<string>("ScanInterface");
            if (string.IsNullOrEmpty(vScanInterface))
            {
                log.Error($"无法获取虚拟扫描接口参数: GetRTSIParam:{param.ToString()}");
                return mapping;
            }
            //扫描协议
            string scanProtocol = param.Value<string>("ScanProtocol");
            if (string.IsNullOrEmpty(scanProtocol))
            {
                log.Error($"无法获取扫描协议参数: GetRTSIParam:{param.ToString()}");
                return mapping;
            }

            // The lookups descend the same three levels that UpdateVTSIList builds, and each level
            // is read under the lock.
            lock (lockObj)
            {
                //虚拟扫描接口字典
                Dictionary<string, object> vScanInterfaceDictionary = null;
                //如果字典中包含指定扫描类型的扫描接口
                if (__ScanTypeDictionary.ContainsKey(_scanType))
                {
                    //代替值
                    vScanInterfaceDictionary = __ScanTypeDictionary[_scanType] as Dictionary<string, object>;
                }
                else
                {
                    StringBuilder sb = new StringBuilder("无法获取指定扫描类型的虚拟扫描接口列表: ");
                    sb.Append("ScanType");
                    sb.Append(": ");
                    sb.Append(_scanType);
                    log.Error(sb.ToString());
                    return mapping;
                }
                //扫描协议集合
                Dictionary<string, string> scanProtocolDictionary = null;
                // A scan type that was loaded but has no entry for this virtual interface is
                // logged and yields null.
                if (vScanInterfaceDictionary.ContainsKey(vScanInterface))
                {
                    scanProtocolDictionary = vScanInterfaceDictionary[vScanInterface] as Dictionary<string, string>;
                }
                else
                {
                    StringBuilder sb = new StringBuilder("无法获取指定虚拟扫描接口的扫描协议列表: {");
                    sb.Append("ScanType");
                    sb.Append(": [");
                    sb.Append(_scanType);
                    sb.Append("], ");
                    sb.Append("VirtualScanInterface");
                    sb.Append(": [");
                    sb.Append(vScanInterface);
                    sb.Append("]}");
                    log.Error(sb.ToString());
                    return mapping;
                }
                // An unknown protocol under a known virtual interface yields null with no log
                // entry, unlike the two outer misses.
                if (scanProtocolDictionary.ContainsKey(scanProtocol))
                {
                    mapping = scanProtocolDictionary[scanProtocol];
                }
            }
            return mapping;
        }

        /// <summary>
        /// 获取实际扫描接口映射列表
        /// </summary>
        /// <param name="param">参数（扫描类型：ScanType，虚拟扫描接口：ScanInterface）</param>
        /// <returns>实际扫描接口映射列表</returns>
        public JArray GetRTSIList(JToken param)
        {
            //映射列表
            JArray scanInterfaceMappingArray = null;

            //扫描类型
            string _scanType = param.Value<string>("ScanType");
            // Only ScanType and ScanInterface are needed here, because the method returns every
            // protocol of the virtual interface.
            if (string.IsNullOrEmpty(_scanType))
            {
                log.Error($"无法获取扫描类型参数: GetRTSIListParam: {param.ToString()}");
                return scanInterfaceMappingArray;
            }
            //虚拟扫描接口
            string vScanInterface = param.Value<string>("ScanInterface");
            if (string.IsNullOrEmpty(vScanInterface))
            {
                log.Error($"无法获取虚拟扫描接口参数: GetRTSIListParam:{param.ToString()}");
                return scanInterfaceMappingArray;
            }

            lock (lockObj)
            {
                //虚拟扫描接口字典
                Dictionary<string, object> vScanInterfaceDictionary = null;
                //如果字典中包含指定扫描类型的扫描接口
                if (__ScanTypeDictionary.ContainsKey(_scanType))
                {
                    //代替值
                    vScanInterfaceDictionary = __ScanTypeDictionary[_scanType] as Dictionary<string, object>;
                }
                else
                {
                    StringBuilder sb = new StringBuilder("无法获取指定扫描类型的虚拟扫描接口列表: ");
                    sb.Append("ScanType");
                    sb.Append(": ");
                    sb.Append(_scanType);
                    log.Error(sb.ToString());
                    return scanInterfaceMappingArray;
                }
                //扫描协议集合
                Dictionary<string, string> scanProtocolDictionary = null;
                if (vScanInterfaceDictionary.ContainsKey(vScanInterface))
                {
                    scanProtocolDictionary = vScanInterfaceDictionary[vScanInterface] as Dictionary<string, string>;
                }
                else
                {
                    StringBuilder sb = new StringBuilder("无法获取指定虚拟扫描接口的扫描协议列表: {");
                    sb.Append("ScanType");
                    sb.Append(": [");
                    sb.Append(_scanType);
                    sb.Append("], ");
                    sb.Append("VirtualScanInterface");
                    sb.Append(": [");
                    sb.Append(vScanInterface);
                    sb.Append("]}");
                    log.Error(sb.ToString());
                    return scanInterfaceMappingArray;
                }
                // An empty protocol dictionary, which is left by a token without child items,
                // returns null without logging.
                if (scanProtocolDictionary.Count < 1)
                {
                    return scanInterfaceMappingArray;
                }

                // Each stored pair becomes one object whose ScanInterface holds the real
                // interface, not the virtual one. For example, ScanType T with virtual V mapping
                // P1 to A gives {ScanType: T, ScanProtocol: P1, ScanInterface: A}.
                scanInterfaceMappingArray = new JArray();
                foreach (string scanProtocol in scanProtocolDictionary.Keys)
                {
                    string rScanInterface = scanProtocolDictionary[scanProtocol];
                    // Entries stored with a null or empty real interface are left out of the
                    // result.
                    if (string.IsNullOrEmpty(rScanInterface))
                    {
                        continue;
                    }
                    JToken vtsiToken = new JObject();
                    vtsiToken["ScanType"] = _scanType;
                    vtsiToken["ScanProtocol"] = scanProtocol;
                    vtsiToken["ScanInterface"] = rScanInterface;

                    scanInterfaceMappingArray.Add(vtsiToken);
                }
            }

            // If every entry was skipped, the array is empty and null is returned instead. Callers
            // therefore get either null or a non-empty array, never an empty one.
            if (scanInterfaceMappingArray != null && scanInterfaceMappingArray.Count > 0)
            {
                return scanInterfaceMappingArray;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Clears the innermost protocol dictionaries first, then each virtual-interface
        /// dictionary, then the outer map. A second call finds the field already null and does
        /// nothing.
        /// </summary>
        public void Dispose()
        {
            if(__ScanTypeDictionary != null)
            {
                if(__ScanTypeDictionary.Count > 0)
                {
                    foreach(string key in __ScanTypeDictionary.Keys)
                    {
                        // The casts rely on the value types that UpdateVTSIList stores:
                        // Dictionary<string, object> at the second level and Dictionary<string,
                        // string> at the third.
                        Dictionary<string, object> d = __ScanTypeDictionary[key] as Dictionary<string, object>;
                        if(d.Count > 0)
                        {
                            foreach(string k in d.Keys)
                            {
                                Dictionary<string, string> t = d[k] as Dictionary<string, string>;
                                if(t.Count > 0)
                                {
                                    t.Clear();
                                }
                            }
                            d.Clear();
                        }
                    }
                    __ScanTypeDictionary.Clear();
                }
                __ScanTypeDictionary = null;
                // Once the lock object is null, any later call to the update or lookup methods
                // reaches lock(null), which throws ArgumentNullException.
                lockObj = null;
            }
        }

        /// <summary>
        /// 清空扫描接口字典
        /// </summary>
        /// <param name="param">扫描接口字典</param>
        private void ClearVTSIDictionary(Dictionary<string, object> param)
        {
            // Used only by UpdateVTSIList, while it holds the lock. Each protocol dictionary is
            // emptied before the virtual-interface dictionary itself is cleared, and the emptied
            // object stays as the scan type's entry.
            if (param.Count < 1)
            {
                return;
            }
            foreach (string key in param.Keys)
            {
                // Every value here was stored as Dictionary<string, string> by UpdateVTSIList.
                Dictionary<string, string> d = param[key] as Dictionary<string, string>;
                if (d.Count < 1)
                {
                    continue;
                }
                d.Clear();
            }
            param.Clear();
        }

    }
}
