/*
 * Finds one GSD sub-module by its GSD identifier. GetModuleByGSDId sends the caller's token to the
 * event server; the shown caller builds this token from ParentId and GSDId. When a token comes
 * back, it is passed to the B transport sub-module service, which builds the returned module.
 * Otherwise the result is null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 运输GSD子模块服务实现类C
    /// </summary>
    [AppService(Name = "Project.TransportGSDSubModuleCService",
        Type = typeof(ITransportGSDSubModuleCService))]
    public class TransportGSDSubModuleCServiceImpl : ITransportGSDSubModuleCService
    {
        /// <summary>
        /// 全局日志
        /// </summary>
        static private Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// (公共部分)事件服务端客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 运输GSD子模块服务B
        /// </summary>
        [AppResource("Project.TransportGSDSubModuleBService")]
        public ITransportGSDSubModuleBService ModuleService;

        /// <summary>
        /// 根据GSD模块唯一标识获取项目的GSD子模块
        /// </summary>
        /// <param name="param">获取模块参数</param>
        /// <returns>模块对应JToken(get转换)，错误时为NULL</returns>
        /// <exception cref="ArgumentException">参数错误异常</exception>
        /// <exception cref="InvalidDataException">数据无效异常</exception>
        /// <exception cref="TimeoutException">访问超时异常</exception>
        /// <exception cref="InvalidOperationException">调用失败异常</exception>
        public JToken GetModuleByGSDId(JToken param)
        {
            log.Debug("获取项目的GSD子模块...");

            // 结果变量
            JToken result = null;
            {
                log.Debug("调用数据库模块获取项目的GSD子模块");
                // 定义项目的GSD子模块变量
                JToken moduleJToken = null;
                // moduleJToken is written in the Success callback and read right after Request().
                // A failed request, or a result that is not a JToken, leaves it null.
                ServerClient.CreateRequest("/Project/GSD/Sub/GetModuleByGSDId", param)
                    .Success(moduleObject =>
                    {
                        log.Debug("数据库模块成功获取项目的GSD子模块");
                        // 获取到的项目的GSD子模块信息
                        moduleJToken = moduleObject as JToken;
                    }).Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功获取项目的GSD子模块");
                    }).Request();
                // Unlike the assign lookups, a missing module is not logged as an error here. Null
                // simply flows back to the caller.
                if (moduleJToken != null)
                {
                    result = ModuleService.GetModule(moduleJToken);
                }
            }

            log.Debug("获取完成");
            return result;
        }
    }


}
