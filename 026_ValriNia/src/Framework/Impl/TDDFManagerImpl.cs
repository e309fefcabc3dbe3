/*
 * Keeps an on/off filter flag for each device type and answers whether a given device record
 * passes it. The flag table is built lazily from the TDTManager's type list the first time any
 * public member needs it. The table is a dictionary keyed by ProductFamily whose values are
 * dictionaries keyed by DeviceType, each holding a JObject {ProductFamily, DeviceType, Filter}.
 * IsFilter reads one flag, the Filter getter exports every entry whose flag is true, and the
 * setter resets all flags to false before turning on the listed ones. All three take lockObj
 * before touching the table, and Dispose empties it.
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
    [AppConfig(Name = "TDDFManager", Type = typeof(ITDDFManager))]
    public class TDDFManagerImpl : ITDDFManager, IDisposable
    {
        /// <summary>
        /// 设备类型数据结构缓冲区
        /// </summary>
        private Dictionary<string, object> __FilterBuffer = null;

        /// <summary>
        /// AppSession must be set before the first member call, because GetFilterBuffer resolves
        /// the TDTManager bean through it when it builds the table.
        /// </summary>
        [AppResource]
        public IAppSession AppSession;

        /// <summary>
        /// Getter and setter use the same JSON shape, {"DeviceTypeList": [{ProductFamily,
        /// DeviceType, ...}]}, so the getter's output can be passed back to the setter to restore
        /// the same set of enabled types; the getter returns null when no type is enabled.
        /// </summary>
        public JToken Filter
        {
            get
            {
                return GetFilter();
            }
            set
            {
                SetFilter(value);
            }
        }

        /// <summary>
        /// Returns the Filter flag stored for the record's ProductFamily and DeviceType, or false
        /// when the record is null, lacks either field, the table is empty, or the pair is not in
        /// the table. Example: with the default table, where every known type starts with Filter
        /// true, a record {ProductFamily: "A", DeviceType: "x"} for a listed type returns true;
        /// after the setter receives a list without A/x, it returns false.
        /// </summary>
        public bool IsFilter(JToken param)
        {
            bool result = false;

            // The do/while(false) blocks act as a single exit: every break skips to the return of
            // result, which stays false unless a flag was read.
            do
            {
                if (param == null)
                {
                    log.Error("无法获取需要判断是否过滤的设备数据");
                    break;
                }

                string tmp_ProductFamily = param.Value<string>("ProductFamily");
                if (string.IsNullOrEmpty(tmp_ProductFamily))
                {
                    log.Error("无法获取设备数据的产品族: TDD: " + param.ToString());
                    break;
                }

                string tmp_DeviceType = param.Value<string>("DeviceType");
                if (string.IsNullOrEmpty(tmp_DeviceType))
                {
                    log.Error("无法获取设备数据的设备类型: TDD: " + param.ToString());
                    break;
                }

                // GetFilterBuffer may build the table on first use, so it is called inside the
                // lock; the build and the reads then share the same lockObj as the getter and
                // setter.
                lock (lockObj)
                {
                    Dictionary<string, object> tmp_DevicesType = GetFilterBuffer();
                    if (tmp_DevicesType == null)
                    {
                        log.Error("无法获取过滤器缓存");
                        break;
                    }
                    else if (tmp_DevicesType.Count < 1)
                    {
                        log.Error("过滤器缓存为空");
                        break;
                    }

                    do
                    {
                        if (tmp_DevicesType.ContainsKey(tmp_ProductFamily))
                        {
                            Dictionary<string, JToken> tmp_DeviceTypeDictionary = tmp_DevicesType[tmp_ProductFamily] as Dictionary<string, JToken>;
                            if (tmp_DeviceTypeDictionary == null)
                            {
                                log.Error(new StringBuilder("无法获取设备类型字典: ProductFamily: ").Append(tmp_ProductFamily));
                                break;
                            }
                            else if (tmp_DeviceTypeDictionary.Count < 1)
                            {
                                log.Error(new StringBuilder("获取设备类型字典为空: ProductFamily: ").Append(tmp_ProductFamily));
                                break;
                            }

                            do
                            {
                                // A DeviceType unknown within a known family leaves result false
                                // without any log entry, unlike an unknown ProductFamily below.
                                if (tmp_DeviceTypeDictionary.ContainsKey(tmp_DeviceType))
                                {
                                    JToken tmp_Value = tmp_DeviceTypeDictionary[tmp_DeviceType];

                                    if (tmp_Value == null)
                                    {
                                        log.Error(new StringBuilder("设备类型为空: {ProductFamily: [").Append(tmp_ProductFamily).Append("], DeviceType: [").Append(tmp_DeviceType).Append("]}"));
                                        break;
                                    }

                                    // Reads the stored entry itself, so the answer reflects the
                                    // most recent setter call.
                                    result = tmp_Value.Value<bool>("Filter");
                                }
                            } while (false);
                        }
                        else
                        {
                            log.Error(new StringBuilder("指定的产品族不存在: {ProductFamily: [").Append(tmp_ProductFamily).Append("], Device: [").Append(param.ToString()).Append("]}"));
                        }
                    } while (false);
                }

            } while (false);

            return result;
        }

        /// <summary>
        /// Clears each inner DeviceType dictionary, then the outer one, and drops both the table
        /// and lockObj; a value that does not cast to Dictionary&lt;string, JToken&gt; is skipped
        /// rather than cleared.
        /// </summary>
        public void Dispose()
        {
            if (__FilterBuffer != null)
            {
                if (__FilterBuffer.Count > 0)
                {
                    foreach (string tmp_ProductFamily in __FilterBuffer.Keys)
                    {
                        Dictionary<string, JToken> tmp_DevicesType = __FilterBuffer[tmp_ProductFamily] as Dictionary<string, JToken>;

                        if (tmp_DevicesType == null)
                        {
                            continue;
                        }
                        else if (tmp_DevicesType.Count < 1)
                        {
                            continue;
                        }

                        tmp_DevicesType.Clear();
                    }

                    __FilterBuffer.Clear();
                }

                __FilterBuffer = null;
            }

            lockObj = null;
        }

        /// <summary>
        /// 获取设备数据结构缓冲
        /// </summary>
        /// <returns></returns>
        private Dictionary<string, object> GetFilterBuffer()
        {
            // Builds the two-level table only while __FilterBuffer is null, and otherwise returns
            // the cached instance; every caller holds lockObj around this call.
            Dictionary<string, object> result = null;

            do
            {
                if (__FilterBuffer == null)
                {
                    // The empty dictionary is stored before the TDTManager is asked for its list.
                    // If that list is null or empty, the empty table stays cached, and later calls
                    // do not ask again; they see Count 0 and log that the buffer is empty.
                    __FilterBuffer = new Dictionary<string, object>();

                    ITDTManager tmp_TDTManager = AppSession.GetAppBean("TDTManager").GetValue<ITDTManager>();

                    JArray tmp_TDTList = tmp_TDTManager.GetTDTList();
                    if (tmp_TDTList == null)
                    {
                        log.Error("设备类型列表为NULL");
                        break;
                    }
                    else if (tmp_TDTList.Count < 1)
                    {
                        log.Error("设备类型列表为空");
                        break;
                    }

                    // Each type record is read only for its ProductFamily and DeviceType strings;
                    // a null record, or one missing either field, is logged and skipped.
                    foreach (JToken tmp_TDT in tmp_TDTList)
                    {
                        if (tmp_TDT == null)
                        {
                            log.Error("设备类型为NULL");
                            continue;
                        }

                        string tmp_ProductFamily = tmp_TDT.Value<string>("ProductFamily");
                        string tmp_DeviceType = tmp_TDT.Value<string>("DeviceType");
                        if (string.IsNullOrEmpty(tmp_ProductFamily))
                        {
                            log.Error(new StringBuilder("无法获取设备类型的产品族: TDT: ").Append(tmp_TDT.ToString()));
                            continue;
                        }

                        if (string.IsNullOrEmpty(tmp_DeviceType))
                        {
                            log.Error(new StringBuilder("无法获取设备类型的设备类型: TDT: ").Append(tmp_TDT.ToString()));
                            continue;
                        }

                        Dictionary<string, JToken> tmp_DeviceTypeDictionary = null;

                        // Groups types by ProductFamily, creating the inner dictionary the first
                        // time a family appears. Example: records A/x, A/y and B/x give {A: {x,
                        // y}, B: {x}}.
                        if (__FilterBuffer.ContainsKey(tmp_ProductFamily))
                        {
                            tmp_DeviceTypeDictionary = __FilterBuffer[tmp_ProductFamily] as Dictionary<string, JToken>;
                        }
                        else
                        {
                            tmp_DeviceTypeDictionary = new Dictionary<string, JToken>();
                            __FilterBuffer.Add(tmp_ProductFamily, tmp_DeviceTypeDictionary);
                        }

                        // A repeated ProductFamily/DeviceType pair keeps the entry from the first
                        // record and only logs a warning.
                        if (tmp_DeviceTypeDictionary.ContainsKey(tmp_DeviceType))
                        {
                            log.Warn(new StringBuilder("指定的设备类型已存在: {ProductFamily: [")
                                .Append(tmp_ProductFamily)
                                .Append("], DeviceType: [")
                                .Append(tmp_DeviceType)
                                .Append("], TDT: [")
                                .Append(tmp_TDT.ToString())
                                .Append("]}"));

                            continue;
                        }

                        // Each entry is a fresh JObject holding only the two key fields plus
                        // Filter. Filter starts as true, so before any setter call every listed
                        // type is enabled.
                        JToken tmp_DeviceFilter = new JObject();
                        tmp_DeviceFilter["ProductFamily"] = tmp_ProductFamily;
                        tmp_DeviceFilter["DeviceType"] = tmp_DeviceType;
                        tmp_DeviceFilter["Filter"] = true;

                        tmp_DeviceTypeDictionary.Add(tmp_DeviceType, tmp_DeviceFilter);
                    }
                }
            } while (false);

            result = __FilterBuffer;

            return result;
        }

        /// <summary>
        /// 获取设备过滤器状态
        /// </summary>
        /// <returns></returns>
        private JToken GetFilter()
        {
            // Walks every family and type and collects deep copies of the entries whose Filter is
            // true. Returns null when the table is empty or nothing is enabled, and otherwise
            // {"DeviceTypeList": [...]}.
            JToken result = null;

            lock (lockObj)
            {
                do
                {
                    Dictionary<string, object> tmp_DevicesType = GetFilterBuffer();
                    if (tmp_DevicesType == null)
                    {
                        log.Error("无法获取过滤器缓存");
                        break;
                    }
                    else if (tmp_DevicesType.Count < 1)
                    {
                        log.Error("过滤器缓存为空");
                        break;
                    }

                    JArray tmp_ResultDeviceTypeList = new JArray();

                    foreach (string tmp_ProductFamily in tmp_DevicesType.Keys)
                    {
                        Dictionary<string, JToken> tmp_DeviceTypeDictionary = tmp_DevicesType[tmp_ProductFamily] as Dictionary<string, JToken>;
                        if (tmp_DeviceTypeDictionary == null)
                        {
                            log.Error(new StringBuilder("无法获取设备类型字典: ProductFamily: ").Append(tmp_ProductFamily));
                            continue;
                        }
                        else if (tmp_DeviceTypeDictionary.Count < 1)
                        {
                            log.Error(new StringBuilder("获取设备类型字典为空: ProductFamily: ").Append(tmp_ProductFamily));
                            continue;
                        }

                        foreach (string tmp_DeviceType in tmp_DeviceTypeDictionary.Keys)
                        {
                            JToken tmp_Value = tmp_DeviceTypeDictionary[tmp_DeviceType];

                            if (tmp_Value == null)
                            {
                                log.Error(new StringBuilder("设备类型为空: {ProductFamily: [").Append(tmp_ProductFamily).Append("], DeviceType: [").Append(tmp_DeviceType).Append("]}"));
                                continue;
                            }

                            bool tmp_Filter = tmp_Value.Value<bool>("Filter");
                            if (tmp_Filter)
                            {
                                // DeepClone hands callers copies, so changing the returned JSON
                                // does not change the stored flags; only SetFilter does.
                                JToken tmp_ResultDeviceType = tmp_Value.DeepClone();
                                tmp_ResultDeviceTypeList.Add(tmp_ResultDeviceType);
                            }
                        }
                    }

                    // An empty result is reported as null rather than as an object with an empty
                    // list.
                    if (tmp_ResultDeviceTypeList.Count > 0)
                    {
                        result = new JObject();
                        result["DeviceTypeList"] = tmp_ResultDeviceTypeList;
                    }
                } while (false);
            }

            return result;
        }

        /// <summary>
        /// 设置设备过滤器状态
        /// </summary>
        /// <param name="param"></param>
        private void SetFilter(JToken param)
        {
            // Replaces the whole enabled set in two passes under lockObj. First every stored
            // Filter flag is set to false, then each listed ProductFamily/DeviceType pair that
            // exists in the table is set to true. Example: a table {A: {x, y}} and a param
            // {DeviceTypeList: [{ProductFamily: A, DeviceType: y}]} leave A/x false and A/y true.
            lock (lockObj)
            {
                do
                {
                    Dictionary<string, object> tmp_DevicesType = GetFilterBuffer();
                    if (tmp_DevicesType == null)
                    {
                        log.Error("无法获取过滤器缓存");
                        break;
                    }
                    else if (tmp_DevicesType.Count < 1)
                    {
                        log.Error("过滤器缓存为空");
                        break;
                    }

                    foreach (string tmp_ProductFamily in tmp_DevicesType.Keys)
                    {
                        Dictionary<string, JToken> tmp_DeviceTypeDictionary = tmp_DevicesType[tmp_ProductFamily] as Dictionary<string, JToken>;
                        if (tmp_DeviceTypeDictionary == null)
                        {
                            log.Error(new StringBuilder("无法获取设备类型字典: ProductFamily: ").Append(tmp_ProductFamily));
                            continue;
                        }
                        else if (tmp_DeviceTypeDictionary.Count < 1)
                        {
                            log.Error(new StringBuilder("获取设备类型字典为空: ProductFamily: ").Append(tmp_ProductFamily));
                            continue;
                        }

                        foreach (string tmp_DeviceType in tmp_DeviceTypeDictionary.Keys)
                        {
                            JToken tmp_Value = tmp_DeviceTypeDictionary[tmp_DeviceType];

                            if (tmp_Value == null)
                            {
                                log.Error(new StringBuilder("设备类型为空: {ProductFamily: [").Append(tmp_ProductFamily).Append("], DeviceType: [").Append(tmp_DeviceType).Append("]}"));
                                continue;
                            }

                            tmp_Value["Filter"] = false;
                        }
                    }

                    // A null param, a missing or non-array DeviceTypeList, or an empty list each
                    // stop after the reset, which leaves every type disabled.
                    if (param == null)
                    {
                        break;
                    }

                    JArray tmp_DeviceTypeList = param["DeviceTypeList"] as JArray;
                    if (tmp_DeviceTypeList == null)
                    {
                        break;
                    }

                    if (tmp_DeviceTypeList.Count < 1)
                    {
                        break;
                    }

                    // List items are matched only by their two string fields; any other properties
                    // they carry are ignored and not copied into the table.
                    foreach (JToken tmp_DeviceType in tmp_DeviceTypeList)
                    {
                        if (tmp_DeviceType == null)
                        {
                            log.Error("无法获取设备类型");
                            continue;
                        }

                        string tmp_ProductFamily = tmp_DeviceType.Value<string>("ProductFamily");
                        string tmp_DeviceId = tmp_DeviceType.Value<string>("DeviceType");
                        if (string.IsNullOrEmpty(tmp_ProductFamily))
                        {
                            log.Error(new StringBuilder("无法获取设备类型的产品族: TDT: ").Append(tmp_DeviceType.ToString()));
                            continue;
                        }

                        if (string.IsNullOrEmpty(tmp_DeviceId))
                        {
                            log.Error(new StringBuilder("无法获取设备类型的设备类型: TDT: ").Append(tmp_DeviceType.ToString()));
                            continue;
                        }

                        if (tmp_DevicesType.ContainsKey(tmp_ProductFamily))
                        {
                            Dictionary<string, JToken> tmp_DeviceTypeDictionary= tmp_DevicesType[tmp_ProductFamily] as Dictionary<string, JToken>;

                            if (tmp_DeviceTypeDictionary == null)
                            {
                                log.Error(new StringBuilder("无法获取设备类型字典: ProductFamily: ").Append(tmp_ProductFamily));
                                continue;
                            }
                            else if (tmp_DeviceTypeDictionary.Count < 1)
                            {
                                log.Error(new StringBuilder("获取设备类型字典为空: ProductFamily: ").Append(tmp_ProductFamily));
                                continue;
                            }

                            do
                            {
                                // A DeviceType not in the family is skipped without logging, while
                                // an unknown ProductFamily is logged below.
                                if (tmp_DeviceTypeDictionary.ContainsKey(tmp_DeviceId))
                                {
                                    JToken tmp_Value = tmp_DeviceTypeDictionary[tmp_DeviceId];

                                    if (tmp_Value == null)
                                    {
                                        log.Error(new StringBuilder("设备类型为空: {ProductFamily: [").Append(tmp_ProductFamily).Append("], DeviceType: [").Append(tmp_DeviceId).Append("]}"));
                                        break;
                                    }

                                    tmp_Value["Filter"] = true;
                                }
                            } while (false);
                        }
                        else
                        {
                            log.Error(new StringBuilder("指定的产品族不存在: {ProductFamily: [").Append(tmp_ProductFamily).Append("], TDT: [").Append(tmp_DeviceType.ToString()).Append("]}"));
                        }
                    }
                } while (false);
            }
        }

        /// <summary>
        /// 线程锁对象
        /// </summary>
        private object lockObj = new object();
        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
