/*
 * Applies an edit to a PROFINET controller in two steps. UpdateCPU sends the controller id and
 * device name to the database module. It then hands the address fields to the network port update
 * service, with the controller id renamed to ParentId; that service finds the port by the parent
 * id.
 */
using System;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "TransportProfiNetCPUAService", Type = typeof(ITransportProfiNetCPUAService))]
    public class TransportProfiNetCPUAServiceImpl : ITransportProfiNetCPUAService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("TransportProfiNetCPUETHPortBService")]
        public ITransportProfiNetCPUETHPortBService ETHService;

        /// <summary>
        /// param must carry CPUId, which the B update service fills in when it is empty. Missing
        /// string fields pass on as null, and a missing SyncNetCardAddr passes on as false.
        /// </summary>
        public void UpdateCPU(JToken param)
        {
            log.Debug("修改PROFINET控制器设备...");

            string cpuId = param.Value<string>("CPUId");// PROFINET控制器设备Id
            string PNName = param.Value<string>("PNName"); // 设备名称
            string IPAddress = param.Value<string>("IPAddress"); // IP地址
            string SubNetMask = param.Value<string>("SubNetMask"); // 网络掩码
            string Gateway = param.Value<string>("Gateway"); // 默认网关
            Boolean SyncNetCardAddr = param.Value<Boolean>("SyncNetCardAddr"); // 同步网卡IP地址

            log.Debug("调用数据库模块修改PROFINET控制器设备");
            JToken updateParam = new JObject();
            updateParam["CPUId"] = cpuId;
            updateParam["PNName"] = PNName;
            this.ServerClient.CreateRequest("/ProfiNet/UpdateCPU", updateParam).
                Success
                ((_) =>
                {
                    log.Debug("数据库模块成功修改PROFINET控制器设备");
                }).
                Error
                ((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功修改PROFINET控制器设备");
                }).Request();

            // The port update runs even when the controller update failed, since the first
            // request's outcome is only logged.
            JToken updateParam2 = new JObject();
            updateParam2["ParentId"] = cpuId;
            updateParam2["SyncNetCardAddr"] = SyncNetCardAddr;
            updateParam2["IPAddress"] = IPAddress;
            updateParam2["SubNetMask"] = SubNetMask;
            updateParam2["Gateway"] = Gateway;
            this.ETHService.UpdatePortByParentId(updateParam2);

            log.Debug("修改完成");
        }
    }
}
