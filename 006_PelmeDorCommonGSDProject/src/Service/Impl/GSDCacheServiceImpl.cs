/*
 * Keeps GSD data in memory as a dictionary from a string Id to a JSON token, with add, remove and
 * get operations and a Dispose that drops the dictionary. Data is deep-copied both when stored and
 * when returned, so neither the caller who stored it nor any reader can change the cached copy.
 * After Dispose the dictionary is null and every operation returns without effect: adds are
 * dropped, deletes do nothing and gets return null.
 */
using System;
using System.Collections.Generic;
using Mimevan.Tools.Config.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// GSD缓存程序服务接口程序服务实现
    /// </summary>
    [AppConfig(Name = "Project.GSDCacheService", Type = typeof(IGSDCacheService))]
    public class GSDCacheServiceImpl : IGSDCacheService, IDisposable
    {
        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 缓存列表
        /// </summary>
        private Dictionary<string, JToken> __BufferList = new Dictionary<string, JToken>();

        #region IDisposable实现

        /// <summary>
        /// 添加缓存对象
        /// </summary>
        /// <param name="param">
        /// json格式
        /// {
        ///   Id:"缓存标识",
        ///   Data:"缓存数据"
        /// }
        /// </param>示例：
        /// {
        ///   Id:"12345",
        ///   Data:{}
        /// }
        public void AddBuffer(JToken param)
        {
            // A missing Id gives null. When Data is present, the dictionary lookup below then
            // throws ArgumentNullException for that null key.
            string cacheId = param.Value<string>("Id");
            JToken data = param["Data"];

            log.Debug("添加缓存[{0}]...", param);
            // A null or missing Data stores nothing and leaves any existing entry for this Id in
            // place.
            if (data == null)
            {
                log.Debug("添加完成");
                return;
            }

            if (__BufferList != null)
            {
                //移除已有的缓存
                if (__BufferList.ContainsKey(cacheId))
                {
                    // Removing first turns an add with an existing Id into a replacement;
                    // Dictionary.Add would otherwise throw on the duplicate key.
                    __BufferList.Remove(cacheId);
                }

                //获取缓存数据的备份
                JToken cacheData = data.DeepClone();

                //添加缓存
                __BufferList.Add(cacheId, cacheData);
            }
            
            log.Debug("添加完成");
        }

        /// <summary>
        /// 删除缓存
        /// </summary>
        /// <param name="param">缓存的标识</param>
        public void DeleteBuffer(string param)
        {
            log.Debug("删除缓存[{0}]...", param);

            if (__BufferList == null)
            {
                log.Debug("删除完成");
                return;
            }

            //如果缓存列表为空，不需要再删除
            if (__BufferList.Count < 1)
            {
            }
            else
            {
                //移除已有的缓存
                if (__BufferList.ContainsKey(param))
                {
                    __BufferList.Remove(param);
                }
            }

            log.Debug("删除完成");
        }

        /// <summary>
        /// 获取缓存对象
        /// </summary>
        /// <param name="param">缓存的标识</param>
        /// <returns>缓存对象</returns>
        public JToken GetBuffer(string param)
        {
            log.Debug("获取缓存[{0}]...", param);
            JToken result = null;

            if (__BufferList == null)
            {
                log.Debug("获取完成");
                return result;
            }

            //如果缓存列表为空，不需要再获取
            if (__BufferList.Count < 1)
            {
            }
            else
            {
                //获取已有的缓存
                if (__BufferList.ContainsKey(param))
                {
                    // The result is null when the Id is unknown or the cache is empty. A hit is
                    // cloned, so the caller can edit the result without changing the stored copy.
                    JToken cacheData = __BufferList[param];
                    if (cacheData != null)
                    {
                        //获取缓存数据的备份，返回
                        result = cacheData.DeepClone();
                    }
                }
            }

            log.Debug("获取完成");
            return result;
        }

        /// <summary>
        /// 对象释放处理
        /// </summary>
        public void Dispose()
        {
            if (__BufferList != null)
            {
                if (__BufferList.Count > 0)
                {
                    __BufferList.Clear();
                }

                // Setting the field to null is what turns later calls into no-ops instead of
                // letting them reuse the cleared dictionary.
                __BufferList = null;
            }
        }
        #endregion
    }
}
