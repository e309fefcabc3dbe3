/*
 * Expands a GSD module record with data from two other services: the system sub-module hub found
 * by the record's Id, and the list of data link sub-modules whose parent is that Id. The result is
 * a deep copy of the input, so the caller's token is unchanged, and each part is added only when
 * it is found.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// PROFINET数据链路模块A硬件服务实现
    /// </summary>
    [AppService(Name = "DataLinkProfiNetModuleAHardwareService", Type = typeof(IDataLinkProfiNetModuleAHardwareService))]
    public class DataLinkProfiNetModuleAHardwareServiceImpl: IDataLinkProfiNetModuleAHardwareService
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region 依赖注入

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
        public JToken GetModule(JToken param)
        {
            log.Debug("获取PROFINET模块...");
            JToken parentJToken = param.DeepClone();
            string parentId = param.Value<string>("Id");

            // A null hub leaves SystemSubModuleHub absent, or as it was copied from the input.
            JToken systemSubModuleHubJToken = SystemSubModuleHubService.GetHubByParentId(parentId);
            if (systemSubModuleHubJToken != null)
            {
                parentJToken["SystemSubModuleHub"] = systemSubModuleHubJToken;
            }

            // The loop body runs once, so a null or empty sub-module list can skip storing
            // SubModuleList with a break instead of storing an empty array.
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

            log.Debug("获取完成");

            return parentJToken;
        }
        #endregion
    }
}
