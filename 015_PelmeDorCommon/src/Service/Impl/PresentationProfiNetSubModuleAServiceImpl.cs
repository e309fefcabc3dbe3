/*
 * Enriches a PROFINET submodule token with attributes from its project GSD submodule. It fetches
 * that submodule from the business module by the token's TGSDId. It then returns a copy of the
 * input with the hardware release, software release, serial number, GSD name and GSD info added,
 * or null if the fetch fails. The list and single-module presentation services both delegate to
 * it.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// 展现层PROFINET子模块A服务接口的实现
    /// </summary>
    [AppService(Name = "PresentationProfiNetSubModuleAService",
        Type = typeof(IPresentationProfiNetSubModuleAService))]
    public class PresentationProfiNetSubModuleAServiceImpl : IPresentationProfiNetSubModuleAService
    {
        /// <summary>
        /// 日志记录器
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 获取PROFINET子模块
        /// </summary>
        /// <param name="param">获取PROFINET子模块的参数</param>
        /// <returns>PROFINET子模块的JSON令牌</returns>
        public JToken GetModule(JToken param)
        {
            log.Debug("获取PROFINET子模块...");
            JToken moduleJToken_todo = null;
            {
                string tGsdId = param.Value<string>("TGSDId");

                log.Debug("调用业务模块获取项目的GSD子模块");

                JToken moduleJToken = null;
                // The null check below relies on Success having set moduleJToken by the time
                // Request() returns.
                ServerClient
                    .CreateRequest("/Business/Project/GSD/Sub/GetModule", tGsdId)
                    .Success(moduleObject =>
                    {
                        log.Debug("业务模块成功获取项目的GSD子模块");
                        moduleJToken = moduleObject as JToken;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "业务模块未能成功获取项目的GSD子模块");
                    })
                    .Request();
                if (moduleJToken == null)
                {
                    log.Error("无法获取项目的GSD子模块");
                }
                else
                {
                    // 当前子模块取值
                    var hardwareRelease = moduleJToken.Value<string>("HardwareRelease");
                    var softwareRelease = moduleJToken.Value<string>("SoftwareRelease");
                    var serialNumber = moduleJToken.Value<string>("SerialNumber");
                    var name = moduleJToken.Value<string>("Name");
                    var info = moduleJToken.Value<string>("Info");

                    // 添加GSD子模块属性
                    moduleJToken_todo = param.DeepClone();
                    moduleJToken_todo["HardwareRelease"] = hardwareRelease;
                    moduleJToken_todo["SoftwareRelease"] = softwareRelease;
                    moduleJToken_todo["SerialNumber"] = serialNumber;
                    // Name and Info are stored as GSDName and GSDInfo so they do not overwrite the
                    // submodule's own Name and Info fields.
                    moduleJToken_todo["GSDName"] = name;
                    moduleJToken_todo["GSDInfo"] = info;
                }
            }
            log.Debug("获取完成");
            return moduleJToken_todo;
        }
    }
}
