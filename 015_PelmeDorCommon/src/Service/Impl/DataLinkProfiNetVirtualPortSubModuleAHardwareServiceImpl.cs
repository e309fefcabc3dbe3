/*
 * Turns a port submodule record into a virtual, fixed port entry. A deep clone of the input gets
 * TGSDId from Id, MAUType cleared, TransmissionRate "Automatic", Monitor false, autonegotiation
 * on, and IsVirtual and IsFixed true. The input token stays unchanged.
 */
using Newtonsoft.Json.Linq;
using NLog;
using System;
using Mimevan.Tools.Bus.Local;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// PROFINET虚拟端口子模块A硬件服务-Impl
    /// </summary>
    [AppService(Name = "DataLinkProfiNetVirtualPortSubModuleAHardwareService", Type = typeof(IDataLinkProfiNetVirtualPortSubModuleAHardwareService))]
    public class DataLinkProfiNetVirtualPortSubModuleAHardwareServiceImpl : IDataLinkProfiNetVirtualPortSubModuleAHardwareService
    {
        /// <summary>
        /// 日志对象
        /// </summary>
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 获取PROFINET虚拟端口子模块
        /// </summary>
        /// <param name="param">查询参数</param>
        /// <returns>PROFINET虚拟端口子模块，没有则返回null</returns>
        public JToken GetModule(JToken param)
        {
            log.Debug("获取PROFINET虚拟端口子模块...");

            string moduleId = param.Value<string>("Id");
            string subSlotNumber = param.Value<string>("SubSlotNumber");

            JToken module = param.DeepClone();
            module["TGSDId"] = moduleId;
            module["MAUType"] = null;
            module["TransmissionRate"] = "Automatic";
            module["Monitor"] = false;
            module["EnableAutonegotiation"] = true;
            module["IsVirtual"] = true;
            module["IsFixed"] = true;
            // PositionName comes from SubSlotNumber only when that value is non-empty; otherwise
            // whatever PositionName the record already had is kept. For SubSlotNumber "7", the
            // entry's PositionName becomes "7".
            if (!string.IsNullOrEmpty(subSlotNumber))
            {
                module["PositionName"] = subSlotNumber;
            }
            
            log.Debug("获取完成");
            return module;
        }
    }
}
