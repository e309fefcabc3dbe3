/*
 * Stores scan-type descriptions as JSON tokens keyed by their Value field and hands out deep
 * copies of them. AddTST registers a token, GetTSTList returns copies of all of them and
 * GetTSTByValue returns a copy of one, each under the same lock. Callers can change what they
 * receive without altering the stored tokens.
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
    /// 扫描类型管理器接口实现类
    /// </summary>
    [AppConfig(Name = "TSTManager", Type = typeof(ITSTManager))]
    public class TSTManagerImpl : ITSTManager
    {
        /// <summary>
        /// Keyed by each token's Value string.
        /// </summary>
        private Dictionary<String, JToken> TSTList = new Dictionary<String, JToken>();

        private object lockObj = new object();

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 添加扫描类型
        /// </summary>
        /// <param name="param">扫描类型</param>
        public void AddTST(JToken param)
        {
            if (param == null)
            {
                log.Error("无法获取需要添加的扫描类型");
                return;
            }
            String value = param.Value<String>("Value");
            if (string.IsNullOrEmpty(value))
            {
                log.Error("无法获取扫描类型的值: TST: " + param.ToString());
                return;
            }
            lock (this.lockObj)
            {
                // A value already present is rejected, so the first token added for it is the one
                // kept.
                if (this.TSTList.ContainsKey(value))
                {
                    log.Error(new StringBuilder("指定扫描类型的扫描类型已存在: ScanType: ").Append(value).ToString());
                    return;
                }
                else
                {
                    // The token itself is stored, not a copy, so later changes the caller makes to
                    // that same token show up in GetTSTList and GetTSTByValue.
                    this.TSTList.Add(value, param);
                    log.Debug("添加扫描类型: ITST: " + param.ToString());
                }
            }
        }

        /// <summary>
        /// 获取扫描类型列表
        /// </summary>
        /// <returns>扫描类型列表</returns>
        public JArray GetTSTList()
        {
            // Null, never an empty array, means no scan type is registered.
            JArray result = null;//重建扫描类型列表
            lock (this.lockObj)
            {
                if (this.TSTList.Count > 0)
                {
                    result = new JArray();
                    foreach (String value in this.TSTList.Keys)
                    {
                        JToken __result = this.TSTList[value];
                        result.Add(__result.DeepClone());
                    }
                }
            }
            if (result != null && result.Count > 0)
            {
                return result;
            }
            return null;
        }

        /// <summary>
        /// 获取扫描类型
        /// </summary>
        /// <param name="param">单项</param>
        /// <returns>扫描类型</returns>
        public JToken GetTSTByValue(String param)
        {
            JToken result = null;
            // A null or empty value and an unknown value both return null, each with its own log
            // message.
            if (string.IsNullOrEmpty(param))
            {
                log.Error("无法获取需要获取的扫描类型的值");
            }
            else
            {
                lock (this.lockObj)
                {
                    if (this.TSTList.ContainsKey(param))
                    {
                        JToken __result = this.TSTList[param];
                        result = __result.DeepClone();
                    }
                    else
                    {
                        log.Error(new StringBuilder("无法获取指定的扫描类型: ScanType: ").Append(param).ToString());
                    }
                }
            }
            return result;
        }

        public void Dispose()
        {
            // A repeated Dispose sees a null dictionary and does nothing; the stored tokens need
            // no disposal.
            if (this.TSTList != null)
            {
                this.TSTList.Clear();
                this.TSTList = null;
                this.lockObj = null;
            }
        }
    }
}
