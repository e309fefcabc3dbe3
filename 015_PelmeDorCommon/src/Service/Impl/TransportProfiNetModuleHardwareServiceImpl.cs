/*
 * Loads one GSD module by the string parameter and expands it. A deep copy gets TGSDId from the
 * module's Id and IsFixed false. The system sub-module hub and the sub-module list found by that
 * Id are then attached when present. Unlike the data link module A service, it fetches the module
 * through the event server itself and sets the marking fields directly. Null is returned when the
 * module cannot be fetched.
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
    /// PROFINET转送模块硬件服务实现
    /// </summary>
    [AppService(Name = "TransportProfiNetModuleHardwareService", Type = typeof(ITransportProfiNetModuleHardwareService))]
    public class TransportProfiNetModuleHardwareServiceImpl: ITransportProfiNetModuleHardwareService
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
        /// PROFINET系统子模块中心硬件服务
        /// </summary>
        [AppResource(ProfiNetSystemSubModuleHubHardwareService.NAME)]
        public IProfiNetSystemSubModuleHubHardwareService SystemSubModuleHubService;

        /// <summary>
        /// PROFINET数据链路子模块硬件服务
        /// </summary>
        [AppResource(DataLinkProfiNetSubModuleHardwareService.NAME)]
        public IDataLinkProfiNetSubModuleHardwareService SubModuleService;
        #endregion

        #region 公有方法
        /// <summary>
        /// 业务：获取PROFINET模块
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public JToken GetModule(string param)
        {
            log.Debug("获取PROFINET模块...");
            JToken parentJToken = null;

            log.Debug("调用数据库模块获取项目的GSD模块");
            JToken moduleJToken = null;
            ServerClient.CreateRequest("/Project/GSD/GetModule", param)
            .Success(moduleObject => {
                log.Debug("数据库模块成功获取项目的GSD模块");
                moduleJToken = moduleObject as JToken;
            })
            .Error(ex => {
                log.Error(ex, "数据库模块未能成功获取项目的GSD模块");
            }).Request();
            // Both a request error and a reply that is not a JToken end here, with null returned.
            if (moduleJToken == null)
            {
                log.Error("无法获取项目的GSD模块");
            }
            else
            {
                string parentId = moduleJToken.Value<string>("Id");
                // All added fields go on the copy, so the fetched token stays as it was received.
                parentJToken = moduleJToken.DeepClone();
                parentJToken["TGSDId"] = parentId;
                parentJToken["IsFixed"] =false;

                JToken systemSubModuleHubJToken = SystemSubModuleHubService.GetHubByParentId(parentId);
                if (systemSubModuleHubJToken != null)
                {
                    parentJToken["SystemSubModuleHub"] = systemSubModuleHubJToken;
                }

                // The loop body runs once, so a null or empty sub-module list can skip storing
                // SubModuleList with a break.
                do
                {
                    JArray subModuleJArray = SubModuleService.GetModuleList(parentId);
                    if (subModuleJArray == null)
                    {
                        break;
                    }
                    if (subModuleJArray.Count < 1)
                    {
                        break;
                    }

                    parentJToken["SubModuleList"] = subModuleJArray;
                } while (false);
            }

            log.Debug("获取完成");

            return parentJToken;
        }
        #endregion
    }
}
