/*
 * Returns a GSD module list for a module reference Id, using the cache module as a read-through
 * cache. It first asks the event server's cacher for a buffer keyed by "ModuleList" plus the
 * reference Id. On a miss, it builds the list through the module E service and stores it back
 * under the same key, so later calls with the same reference are answered from the buffer.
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
    /// 传输GSD模块服务实现
    /// </summary>
    [AppService(Name = "Project.TransportGSDModuleEBusinessService", Type = typeof(ITransportGSDModuleEBusinessService))]
    public class TransportGSDModuleEBusinessServiceImpl : ITransportGSDModuleEBusinessService
    {
        /// <summary>
        /// 事件服务端客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 传输自动配置的模块E服务
        /// </summary>
        [AppResource("Project.TransportGSDModuleEService")]
        public ITransportGSDModuleEService ModuleService;

        /// <summary>
        /// 获取GSD模块列表
        /// </summary>
        /// <param name="param">GSD模块引用Id</param>
        /// <returns>GSD模块列表的JSON</returns>
        public JToken GetModuleListByReference(string param)
        {
            log.Debug("获取GSD模块列表...");

            JToken moduleJToken = null;
            // The key is the prefix followed by param. For example, reference "42" gives
            // "ModuleList42", and a null param gives "ModuleList". The prefix keeps these keys
            // apart from the "SubModuleList" keys of the sub module service.
            string bufferId = new System.Text.StringBuilder("ModuleList").Append(param).ToString();

            log.Debug("调用缓存模块获取项目的GSD缓存");
            JToken tempJToken = null;
            // tempJToken is set only in the Success callback and checked after Request() returns.
            // A failed cache read counts as a miss, so the list is rebuilt instead of the method
            // failing.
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
            // On a hit the cached token is returned as-is and the module E service is not called.
            if (tempJToken != null)
            {
                moduleJToken = tempJToken;
            }
            else
            {
                // 获取模块
                moduleJToken = ModuleService.GetModuleListByReference(param);
                // A null result is neither cached nor wrapped, so every later call for this
                // reference goes back to the module E service.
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
