/*
 * Returns the GSD device list, reading it from the cache module first and building it only on a
 * miss. A cached token under "GSDDeviceList" is returned directly. Otherwise DeviceService
 * produces the list, and a non-null result is stored back under the same key through
 * "/GSD/Cacher/AddBuffer". The file business service deletes this buffer after new files are
 * added, so the next call here rebuilds it.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.Common.GSD.Service;

namespace PelmeDor.Common.GSD.Service.Impl
{
    /// <summary>
    /// GSD设备接入点项数据传输C业务服务实现类
    /// </summary>
    [AppService(
            Name = "TransportGSDDeviceAccessPointItemCBusinessService",
            Type = typeof(ITransportGSDDeviceAccessPointItemCBusinessService)
        )]
    public class TransportGSDDeviceAccessPointItemCBusinessServiceImpl : ITransportGSDDeviceAccessPointItemCBusinessService
    {
        private readonly static NLog.Logger log = LogManager.GetCurrentClassLogger();

        #region 变量

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("TransportGSDDeviceAccessPointItemCService")]
        public ITransportGSDDeviceAccessPointItemCService DeviceService;

        #endregion

        #region ITransportGSDDeviceAccessPointItemCBusinessService 成员

        /// <summary>
        /// 获取GSD设备列表
        /// </summary>
        /// <returns>GSD设备列表（Json数组格式）</returns>
        public JArray GetDeviceList()
        {
            log.Debug("获取GSD设备接入点项列表...");

            JArray deviceJArray = null;

            {   // 获取缓存
                log.Debug("调用缓存模块获取GSD缓存");
                // Stays null when the cache request fails, when the Success callback has not run
                // by the time Request returns, or when the reply is not a JToken. Each of these
                // cases is treated as a miss.
                JToken bufferJToken = null;
                ServerClient.CreateRequest("/GSD/Cacher/GetBuffer", "GSDDeviceList")
                        .Success(bufferObject =>
                        {
                            log.Debug("缓存模块成功获取GSD缓存");
                            bufferJToken = bufferObject as JToken;
                        })
                        .Error(ex =>
                        {
                            log.Error(ex, "缓存模块未能成功获取GSD缓存");
                        })
                        .Request();

                // A cached token that is not a JArray becomes null through the as cast and is
                // returned as null, with no fallback to DeviceService.
                if (bufferJToken != null)
                {
                    /** 如果缓存中有GSD设备列表，那么返回缓存中的GSD设备列表 **/
                    deviceJArray = bufferJToken as JArray;
                }
                else
                {
                    /** 如果缓存中没有GSD设备列表，那么检索GSD设备列表 **/
                    deviceJArray = DeviceService.GetDeviceList();
                    // A null list is not cached, so the method returns null and the next call
                    // queries DeviceService again.
                    if (deviceJArray != null)
                    {
                        /** 如果获取到GSD设备列表 **/

                        /** 将GSD设备列表添加到缓存中 **/
                        log.Debug("调用缓存模块添加GSD缓存");
                        // The cache entry holds the key under "Id" and the array under "Data". The
                        // same JArray is also returned to the caller.
                        JToken cacheJToken = new JObject();
                        cacheJToken["Id"] = "GSDDeviceList";
                        cacheJToken["Data"] = deviceJArray;
                        ServerClient.CreateRequest("/GSD/Cacher/AddBuffer", cacheJToken)
                                .Success(_ =>
                                {
                                    log.Debug("缓存模块成功添加GSD缓存");
                                })
                                .Error(ex =>
                                {
                                    log.Error(ex, "缓存模块未能成功添加GSD缓存");
                                })
                                .Request();
                    }
                }
            }

            log.Debug("获取完成");
            return deviceJArray;
        }

        #endregion
    }
}
