/*
 * Marks a submodule record as a used, non-virtual, non-fixed submodule. It returns a deep clone of
 * the input with TGSDId copied from Id and with IsVirtual and IsFixed set to false. The input
 * token is left unchanged, and a missing Id gives a null TGSDId.
 */
using Newtonsoft.Json.Linq;
using NLog;
using System;
using Mimevan.Tools.Bus.Local;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// PROFINET已用子模块A硬件服务-Impl
    /// </summary>
    [AppService(Name = "DataLinkProfiNetUsedSubModuleAHardwareService", Type = typeof(IDataLinkProfiNetUsedSubModuleAHardwareService))]
    public class DataLinkProfiNetUsedSubModuleAHardwareServiceImpl : IDataLinkProfiNetUsedSubModuleAHardwareService
    {
        /// <summary>
        /// 日志对象
        /// </summary>
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 获取PROFINET已用子模块
        /// </summary>
        /// <param name="param">查询参数</param>
        /// <returns>PROFINET已用子模块，没有则返回null</returns>
        public JToken GetModule(JToken param)
        {
            log.Debug("获取PROFINET已用子模块...");

            string moduleId = param.Value<string>("Id");

            // Cloning first keeps the caller's token unchanged. The B service passes the fetched
            // GSD record straight in, so writing to param would alter that record.
            JToken module = param.DeepClone();
            module["TGSDId"] = moduleId;
            module["IsVirtual"] = false;
            module["IsFixed"] = false;
            
            log.Debug("获取完成");
            return module;
        }
    }
}
