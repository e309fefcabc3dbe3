/*
 * Stores a controller's network port as a database record. AddPort copies the parent id from the
 * request and the address settings from the port description into a new object. It sends that
 * object to the database module and returns the created port id.
 */
using System;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetCPUETHPortAService", Type = typeof(IDataLinkProfiNetCPUETHPortAService))]
    public class DataLinkProfiNetCPUETHPortAServiceImpl : IDataLinkProfiNetCPUETHPortAService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        public string AddPort(JToken addPortParam, JToken portJToken)
        {
            log.Debug("添加PROFINET控制器设备网络端口...");

            string portId = null; // PROFINET控制器设备的网络端口Id

            // PROFINET控制器设备Id
            string ParentId = addPortParam.Value<string>("ParentId");
            // 自动同步网卡IP地址
            bool SyncNetCardAddr = portJToken.Value<bool>("SyncNetCardAddr");
            // IP地址
            string IPAddress = portJToken.Value<string>("IPAddress");
            // 网络掩码
            string SubNetMask = portJToken.Value<string>("SubNetMask");
            // 默认网关
            string Gateway = portJToken.Value<string>("Gateway");

            log.Debug("调用数据库模块添加PROFINET控制器设备网络端口");
            JToken addParam = new JObject();
            addParam["ParentId"] = ParentId;
            addParam["SyncNetCardAddr"] = SyncNetCardAddr;
            addParam["IPAddress"] = IPAddress;
            addParam["SubNetMask"] = SubNetMask;
            addParam["Gateway"] = Gateway;
            this.ServerClient.CreateRequest("/ProfiNet/CPU/ETH/AddPort", addParam).
                Success
                ((portIdObject) =>
                {
                    log.Debug("数据库模块成功添加PROFINET控制器设备网络端口");
                    portId = portIdObject as string;
                }).
                Error
                ((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功添加PROFINET控制器设备网络端口");
                }).Request();
            // The returned value is null or empty when the insert fails or the reply is not a
            // string. The controller add service ignores this return value, so the failure shows
            // only in the log.
            if (string.IsNullOrEmpty(portId))
            {
                log.Error("无法添加PROFINET控制器设备网络端口");
            }

            log.Debug("添加完成");
            return portId;
        }
    }
}
