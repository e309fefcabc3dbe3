/*
 * Stores device type descriptions as JSON keyed by their Value field and hands out deep copies of
 * them. AddTDT stores a clone and rejects a second description with the same value, while
 * GetTDTList and GetTDTByValue return clones, so callers can change what they receive without
 * affecting the stored ones. All three methods lock lockObj, and Dispose clears and drops the map.
 */
using System;
using System.Collections.Generic;
using Mimevan.Tools.Config.Local;
using NLog;
using Newtonsoft.Json.Linq;

namespace ValriNia.Framework.Impl
{
    /// <summary>
    /// 设备类型编排器实现类。
    /// </summary>
    [AppConfig(Name = "TDTManager", Type = typeof(ITDTManager))]
    public class TDTManagerImpl : ITDTManager, IDisposable
    {
        //==============================================================

        #region 定义字段

        // 日志器
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Keyed by each description's Value field, with one stored copy per value.
        /// </summary>
        private Dictionary<String, JToken> __DeviceTypeDictionary = new Dictionary<string, JToken>();

        private object lockObj = new object();
        #endregion
        // 定义字段
        //==============================================================

        #region ITDTManager 成员

        /// <summary>
        /// 添加设备类型
        /// </summary>
        /// <param name="param">设备类型描述</param>
        public void AddTDT(JToken param)
        {
            if (param == null)
            {
                log.Error("无法获取需要添加的设备类型");
                return;
            }

            // A description without a non-empty Value cannot be keyed, so it is logged and
            // ignored.
            String deviceType = param.Value<String>("Value");
            if (String.IsNullOrEmpty(deviceType))
            {
                log.Error("无法获取设备类型的值: TDT: " + param.ToString());
                return;
            }

            lock (lockObj)
            {
                // The first description added for a value stays, and a later one is logged and
                // dropped.
                if (__DeviceTypeDictionary.ContainsKey(deviceType))
                {
                    log.Error("指定的设备类型已存在: {TDT: [" + param.ToString() + "], DeviceType: [" + deviceType + "]}");
                    return;
                }

                // A clone is stored so that later changes to the caller's token do not reach the
                // dictionary.
                __DeviceTypeDictionary.Add(deviceType, param.DeepClone());
            }
        }

        /// <summary>
        /// 获取设备类型列表
        /// </summary>
        /// <returns>设备类型列表</returns>
        public JArray GetTDTList()
        {
            // Returns null rather than an empty array when no types are stored, and logs an error
            // in that case.
            JArray result = null;

            lock (lockObj)
            {
                if (__DeviceTypeDictionary != null)
                {
                    if (__DeviceTypeDictionary.Count > 0)
                    {
                        // The array is created only when the dictionary is non-empty and gets one
                        // clone per key, so it is never empty when it exists.
                        result = new JArray();
                        foreach (var i in __DeviceTypeDictionary.Keys)
                        {
                            var param = __DeviceTypeDictionary[i];
                            result.Add(param.DeepClone());
                        }
                    }
                    else
                    {
                        log.Error("设备类型字典为空");
                    }
                }
                else
                {
                    log.Error("设备类型字典不存在");
                }
            }

            if (result != null && result.Count > 0)
            {
                return result;
            }

            return null;
        }

        /// <summary>
        /// 根据设备类型值，获取设备类型。
        /// </summary>
        /// <param name="param">设备类型值</param>
        /// <returns>设备类型</returns>
        public JToken GetTDTByValue(String param)
        {
            JToken result = null;
            // A null value is logged and returns null; an empty string is simply looked up and, if
            // absent, also logged and returns null.
            if (param == null)
            {
                log.Error("无法获取查询设备类型的参数");
                return result;
            }

            lock (lockObj)
            {
                if (__DeviceTypeDictionary.ContainsKey(param))
                {
                    var tdt = __DeviceTypeDictionary[param];
                    result = tdt.DeepClone();
                }
                else
                {
                    log.Error("指定的设备类型不存在: DeviceType: " + param);
                }
            }
            return result;
        }
        #endregion
        // ITDTManager 成员
        //==============================================================

        #region IDisposable 成员

        public void Dispose()
        {
            // Dispose sets the map to null at the end, so a second call does nothing, and the
            // other methods must not be called afterwards.
            if (__DeviceTypeDictionary != null)
            {
                if (__DeviceTypeDictionary.Count > 0)
                {
                    __DeviceTypeDictionary.Clear();
                }
                __DeviceTypeDictionary = null;
                lockObj = null;
            }
        }

        #endregion
        // IDisposable 成员
        //==============================================================
    }
}
