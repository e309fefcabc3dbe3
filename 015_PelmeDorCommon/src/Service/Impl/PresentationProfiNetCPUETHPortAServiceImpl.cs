/*
 * Reads the network port of the current PROFINET controller. GetPort resolves the controller
 * through the shared CPU helper, then asks the database module for the port whose parent is that
 * controller's Id.
 */
using System;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "PresentationProfiNetCPUETHPortAService", Type = typeof(IPresentationProfiNetCPUETHPortAService))]
    public class PresentationProfiNetCPUETHPortAServiceImpl : IPresentationProfiNetCPUETHPortAService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("DataLinkProfiNetCPUAHelper")]
        public IDataLinkProfiNetCPUAHelper CPUHelper;

        public JToken GetPort()
        {
            log.Debug("获取PROFINET控制器设备的网络端口...");

            JToken portJToken = null; // PROFINET控制器设备的网络端口

            // PROFINET控制器设备
            JToken cpuJToken = this.CPUHelper.GetCPU();
            // With no controller there is no port to look up. This path returns null without an
            // error log of its own, because the helper has already logged the failure.
            if (null == cpuJToken)
            {
                log.Debug("获取完成");
                return null;
            }
            // PROFINET控制器设备Id
            string cpuId = cpuJToken.Value<string>("Id");
          
            log.Debug("调用数据库模块获取PROFINET控制器设备的网络端口");
            this.ServerClient.CreateRequest("/ProfiNet/CPU/ETH/GetPortByParentId", cpuId).
                Success
                ((portObject) =>
                {
                    log.Debug("数据库模块成功获取PROFINET控制器设备的网络端口");
                    portJToken = portObject as JToken;
                }).
                Error
                ((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取PROFINET控制器设备的网络端口");
                }).Request();
            // A null here comes from a failed request or a non-JToken reply after the controller
            // was found.
            if (null == portJToken)
            {
                log.Error("无法获取PROFINET控制器设备的网络端口");
            }

            log.Debug("获取完成");
            return portJToken;
        }
    }
}
