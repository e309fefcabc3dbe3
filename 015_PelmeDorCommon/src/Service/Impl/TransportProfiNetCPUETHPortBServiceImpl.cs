/*
 * Updates a controller's network port when only the controller id is known. UpdatePortByParentId
 * looks the port up by its parent id through the database module. It then builds a request keyed
 * by the port's own Id with the new address settings and passes it to the A port service, which
 * performs the write.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "TransportProfiNetCPUETHPortBService", Type = typeof(ITransportProfiNetCPUETHPortBService))]
    public class TransportProfiNetCPUETHPortBServiceImpl : ITransportProfiNetCPUETHPortBService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("TransportProfiNetCPUETHPortAService")]
        public ITransportProfiNetCPUETHPortAService PortService;

        public void UpdatePortByParentId(JToken param)
        {
            log.Debug("修改PROFINET控制器设备网络端口...");

            {
                // PROFINET控制器设备Id
                string ParentId = param.Value<string>("ParentId");
                // 自动同步网卡IP地址
                Boolean SyncNetCardAddr = param.Value<Boolean>("SyncNetCardAddr");
                // IP地址
                string IPAddress = param.Value<string>("IPAddress");
                // 网络掩码
                string SubNetMask = param.Value<string>("SubNetMask");
                // 默认网关
                string Gateway = param.Value<string>("Gateway");

                // The lookup is needed because the write request identifies the port by PortId,
                // while callers supply only ParentId.
                log.Debug("调用数据库模块获取需要修改的PROFINET控制器设备网络端口");
                JToken portJToken = null;
                this.ServerClient.CreateRequest("/ProfiNet/CPU/ETH/GetPortByParentId", ParentId).
                    Success
                    ((portObject) =>
                    {
                        log.Debug("数据库模块成功获取需要修改的PROFINET控制器设备网络端口");
                        portJToken = portObject as JToken;
                    }).
                    Error
                    ((ex) =>
                    {
                        log.Error(ex, "数据库模块未能成功获取需要修改的PROFINET控制器设备网络端口");
                    }).Request();
                // If the controller has no port record or the lookup fails, nothing is updated;
                // the edit is not turned into an insert.
                if (null == portJToken)
                {
                    log.Error("无法获取需要修改的PROFINET控制器设备网络端口");
                    log.Debug("修改完成");
                    return;
                }
                string portId = portJToken.Value<string>("Id");

                // Only these five fields are forwarded. ParentId is replaced by PortId, and any
                // other keys in param are dropped.
                JToken updateParam = new JObject();
                updateParam["PortId"] = portId;
                updateParam["SyncNetCardAddr"] = SyncNetCardAddr;
                updateParam["IPAddress"] = IPAddress;
                updateParam["SubNetMask"] = SubNetMask;
                updateParam["Gateway"] = Gateway;
                this.PortService.UpdatePort(updateParam);
            }

            log.Debug("修改完成");
        }
    }
}
