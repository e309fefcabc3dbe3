/*
 * Updates a port of the current ProfiNet controller when the caller supplies no parent. UpdatePort
 * asks the controller helper for the controller, copies its Id into ParentId on a clone of the
 * parameter, and hands the clone to UpdatePortByParentId on the
 * "TransportProfiNetCPUETHPortBService" resource.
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
    /// ProfiNet控制器设备端口传输服务实现
    /// </summary>
    [AppService(Name = "TransportProfiNetCPUETHPortCService", Type = typeof(ITransportProfiNetCPUETHPortCService))]
    public class TransportProfiNetCPUETHPortCServiceImpl : ITransportProfiNetCPUETHPortCService
    {
        /// <summary>
        /// 日志记录器
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 控制器数据辅助服务
        /// </summary>
        [AppResource("DataLinkProfiNetCPUAHelper")]
        public IDataLinkProfiNetCPUAHelper CPUHelper;

        /// <summary>
        /// ProfiNet控制器设备端口传输B服务
        /// </summary>
        [AppResource("TransportProfiNetCPUETHPortBService")]
        public ITransportProfiNetCPUETHPortBService PortService;

        /// <summary>
        /// 修改端口
        /// </summary>
        /// <param name="param">参数</param>
        public void UpdatePort(JToken param)
        {
            JToken cpuJToken = CPUHelper.GetCPU();
            // When no controller is found the method returns quietly, without a log line and
            // without updating anything.
            if (cpuJToken is null)
            {
                return;
            }

            string cpuId = cpuJToken.Value<string>("Id");

            // The clone keeps the caller's token unchanged; any ParentId it already held is
            // overwritten with the controller's Id.
            var param2 = param.DeepClone();
            param2["ParentId"] = cpuId;

            PortService.UpdatePortByParentId(param2);
        }
    }
}
