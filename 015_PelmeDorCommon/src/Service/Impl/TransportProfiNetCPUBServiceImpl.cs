/*
 * Entry point for editing the controller. It fills in the controller id when the request omits it,
 * then forwards the request to the A update service.
 */
using System;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "TransportProfiNetCPUBService", Type = typeof(ITransportProfiNetCPUBService))]
    public class TransportProfiNetCPUBServiceImpl : ITransportProfiNetCPUBService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("DataLinkProfiNetCPUAHelper")]
        public IDataLinkProfiNetCPUAHelper CPUHelper;

        [AppResource("TransportProfiNetCPUAService")]
        public ITransportProfiNetCPUAService CPUService;

        public void UpdateCPU(JToken param)
        {
            log.Debug("修改PROFINET控制器设备...");

            string cpuId = param.Value<string>("CPUId");// PROFINET控制器设备Id

            // 创造一个新的出来
            JToken updateParam = param.DeepClone();
            {
                // With no CPUId, the current controller from the helper is used. If there is none,
                // the update is skipped and no request is sent.
                if (string.IsNullOrEmpty(cpuId))
                {
                    JToken cpuJToken = this.CPUHelper.GetCPU();
                    if (null == cpuJToken)
                    {
                        log.Debug("修改完成");
                        return;
                    }
                    cpuId = cpuJToken.Value<string>("Id");
                    updateParam["CPUId"] = cpuId;
                }
            }

            this.CPUService.UpdateCPU(updateParam);

            log.Debug("修改完成");
        }
    }
}
