/*
 * Fetches a project's GSD interface sub-modules from the event server and runs each one through
 * the interface sub-module A service, which adds the default timing fields and the position name.
 * The string parameter is sent unchanged as the request body. The result is a new array of the
 * converted records, or null when the request fails, returns no array, or no record survives
 * conversion.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Linq;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// PROFINET数据链路接口子模块B硬件服务实现
    /// </summary>
    [AppService(Name = "DataLinkProfiNetInterfaceSubModuleBHardwareService", Type = typeof(IDataLinkProfiNetInterfaceSubModuleBHardwareService))]
    public class DataLinkProfiNetInterfaceSubModuleBHardwareServiceImpl: IDataLinkProfiNetInterfaceSubModuleBHardwareService
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region 依赖注入

        /// <summary>
        /// 客户端事件服务器
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// PROFINET数据链路接口子模块A硬件服务
        /// </summary>
        [AppResource("DataLinkProfiNetInterfaceSubModuleAHardwareService")]
        public IDataLinkProfiNetInterfaceSubModuleAHardwareService ModuleService;
        #endregion

        #region 公有方法
        /// <summary>
        /// 业务：获取PROFINET接口子模块列表
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public JArray GetModuleList(string param)
        {
            log.Debug("获取PROFINET接口子模块列表...");
            JArray parentJArray = null;

            // The loop body runs once; a break skips to the end with parentJArray still null.
            do
            {
                log.Debug("调用数据库模块获取项目的GSD接口子模块列表");
                JArray moduleJArray = null;
                ServerClient.CreateRequest("/Project/GSD/Interface/Sub/GetModuleList", param)
                .Success(moduleListObject => {
                    log.Debug("数据库模块成功获取项目的GSD接口子模块列表");
                    moduleJArray = moduleListObject as JArray;
                })
                .Error(ex => {
                    log.Error(ex, "数据库模块未能成功获取项目的GSD接口子模块列表");
                }).Request();
                // Null covers both a failed request, whose Error callback only logs, and a reply
                // that is not a JArray.
                if (moduleJArray == null)
                {
                    break;
                }
                if (moduleJArray.Count < 1)
                {
                    break;
                }
                parentJArray = new JArray();
                foreach (JToken moduleJToken in moduleJArray)
                {
                    // Records for which the A service returns null are dropped, and the loop goes
                    // on with the rest.
                    JToken parentJToken = ModuleService.GetModule(moduleJToken);
                    if (parentJToken == null)
                    {
                        continue;
                    }
                    parentJArray.Add(parentJToken);
                }
            } while (false);

            log.Debug("获取完成");

            // An array that stayed empty is reported as null.
            if (parentJArray != null&&parentJArray.Count>0)
            {
                return parentJArray;
            }
            return null;
        }
        #endregion
    }
}
