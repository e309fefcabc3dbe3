/*
 * Keeps JSON values in memory keyed by string id, storing and handing out deep copies so that
 * callers never share a token with the cache.
 */
using Mimevan.Tools.Config.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Data.SQLite;

namespace PelmeDor.Common.GSD.Service.Impl
{
    [AppConfig(Name = "GSDCacheService", Type = typeof(IGSDCacheService))]
    public class GSDCacheServiceImpl : IGSDCacheService, IDisposable
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Set to null by Dispose; every method checks for that, so calls after disposal do nothing
        /// and GetBuffer returns null.
        /// </summary>
        private Dictionary<string, JToken> __BufferList = new Dictionary<string, JToken>();

        /// <summary>
        /// Expects param with Id and Data. A null Data is ignored, and an existing Id is removed
        /// first, so adding again replaces the entry rather than throwing: {Id: x, Data: [1]} then
        /// {Id: x, Data: [2]} leaves only [2] under x. Id must not be null, because Dictionary
        /// rejects null keys.
        /// </summary>
        public void AddBuffer(JToken param)
        {
            string id = param.Value<string>("Id");
            JToken dataJToken = param["Data"];
            log.Debug("添加缓存[{0}]...", param);
            if (dataJToken is not null && __BufferList is not null)
            {
                if (__BufferList.ContainsKey(id))
                {
                    __BufferList.Remove(id);
                }
                JToken newDataJtoken = dataJToken.DeepClone();
                __BufferList.Add(id, newDataJtoken);
            }
            log.Debug("添加完成");
        }

        public void DeleteBuffer(string param)
        {
            log.Debug("删除缓存[{0}]...", param);
            if (__BufferList is not null && __BufferList.Count >= 1)
            {
                if (__BufferList.ContainsKey(param))
                {
                    __BufferList.Remove(param);
                }
            }

            log.Debug("删除完成");
        }

        /// <summary>
        /// Returns a deep copy of the stored token, or null when the id is missing or the cache is
        /// empty or disposed; editing the result never changes the cache.
        /// </summary>
        public JToken GetBuffer(string param)
        {
            log.Debug("获取缓存[{0}]...", param);
            JToken resultJToken = null;
            if (__BufferList is not null && __BufferList.Count >= 1)
            {
                if (__BufferList.ContainsKey(param))
                {
                    var dataJToken = __BufferList[param];
                    if (dataJToken is not null)
                    {
                        resultJToken = dataJToken.DeepClone();
                    }

                }
            }

            log.Debug("获取完成");
            return resultJToken;
        }

        public void Dispose()
        {
            if (__BufferList is not null)
            {
                if (__BufferList.Count > 0)
                {
                    __BufferList.Clear();
                }
                __BufferList = null;
            }
        }

    }
}
