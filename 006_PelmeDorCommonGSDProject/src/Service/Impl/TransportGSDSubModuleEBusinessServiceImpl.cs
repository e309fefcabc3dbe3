/*
 * Returns a GSD sub module list for a sub module reference Id, using the cache module as a
 * read-through cache. It asks the event server's cacher for a buffer keyed by "SubModuleList" plus
 * the reference Id. On a miss, it builds the list through the sub module E service and stores it
 * back under that key, so the same reference is later served from the buffer.
 */
using System;
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 传输GSD子模块服务实现
    /// </summary>
    [AppService(Name = "Project.TransportGSDSubModuleEBusinessService", Type = typeof(ITransportGSDSubModuleEBusinessService))]
    public class TransportGSDSubModuleEBusinessServiceImpl : ITransportGSDSubModuleEBusinessService
    {
        /// <summary>
        /// 事件服务端客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 传输自动配置的子模块E服务
        /// </summary>
        [AppResource("Project.TransportGSDSubModuleEService")]
        public ITransportGSDSubModuleEService ModuleService;

        /// <summary>
        /// 获取GSD子模块列表
        /// </summary>
        /// <param name="param">GSD子模块引用Id</param>
        /// <returns>GSD子模块列表的JSON</returns>
        public JToken GetModuleListByReference(string param)
        {
            log.Debug("获取GSD子模块列表...");

            JToken moduleJToken = null;
            // For example, reference "42" gives "SubModuleList42", which cannot clash with the
            // module service's "ModuleList42". A null param gives just "SubModuleList".
            string bufferId = new System.Text.StringBuilder("SubModuleList").Append(param).ToString();

            log.Debug("调用缓存模块获取项目的GSD缓存");
            JToken tempJToken = null;
            // tempJToken is filled only by the Success callback and read after Request() returns.
            // A failed or empty cache read is handled as a miss rather than an error.
            ServerClient.CreateRequest("/Project/GSD/Cacher/GetBuffer", bufferId)
                        .Success(bufferObject =>
                                    {
                                        log.Debug("缓存模块成功获取项目的GSD缓存");
                                        tempJToken = bufferObject as JToken;
                                    })
                        .Error(ex =>
                                    {
                                        log.Error(ex, "缓存模块未能成功获取项目的GSD缓存");
                                    })
                        .Request();
            // A hit returns the cached token directly and skips the sub module E service entirely.
            if (tempJToken != null)
            {
                moduleJToken = tempJToken;
            }
            else
            {
                // 获取子模块
                moduleJToken = ModuleService.GetModuleListByReference(param);
                // A null list is not cached, so requests for such a reference always reach the sub
                // module E service again.
                if (moduleJToken == null)
                {
                    log.Debug("获取完成");
                    return null;
                }
                
                // 缓存
                JToken parameterJToken = new JObject();
                parameterJToken["Id"] = bufferId;
                parameterJToken["Data"] = moduleJToken;
                log.Debug("调用缓存模块添加项目的GSD缓存");
                ServerClient.CreateRequest("/Project/GSD/Cacher/AddBuffer", parameterJToken)
                            .Success(_ =>
                                        {
                                            log.Debug("缓存模块成功添加项目的GSD缓存");
                                        })
                            .Error(ex =>
                                        {
                                            log.Error(ex, "缓存模块未能成功添加项目的GSD缓存");
                                        })
                            .Request();
            }

            log.Debug("获取完成");

            return moduleJToken;
        }

        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
