/*
 * Turns a GSD interface sub-module record into a configured one: a deep copy of the input gets
 * TGSDId from the record's Id, fixed default values for SendClock, UpdateTimeMode and
 * UpdateTimeValue, and a PositionName taken from SubSlotNumber when that is present. The input
 * token itself is left unchanged.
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
    /// PROFINET数据链路接口子模块A硬件服务实现
    /// </summary>
    [AppService(Name = "DataLinkProfiNetInterfaceSubModuleAHardwareService", Type = typeof(IDataLinkProfiNetInterfaceSubModuleAHardwareService))]
    public class DataLinkProfiNetInterfaceSubModuleAHardwareServiceImpl: IDataLinkProfiNetInterfaceSubModuleAHardwareService
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region 公有方法
        /// <summary>
        /// 业务：获取PROFINET接口子模块
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public JToken GetModule(JToken param)
        {
            log.Debug("获取PROFINET接口子模块...");
            string parentId = param.Value<string>("Id");
            string subSlotName = param.Value<string>("SubSlotNumber");
            JToken parentJToken = param.DeepClone();
            parentJToken["TGSDId"] = parentId;
            parentJToken["SendClock"] = "6";
            parentJToken["UpdateTimeMode"] = "Manual";
            parentJToken["UpdateTimeValue"] = "4.000";
            // A missing or empty SubSlotNumber leaves PositionName unset, or as it was copied from
            // the input.
            if (!string.IsNullOrEmpty(subSlotName))
            {
                parentJToken["PositionName"] = subSlotName;
            }

            log.Debug("获取完成");

            return parentJToken;
        }
        #endregion
    }
}
