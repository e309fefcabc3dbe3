/*
 * Updates one network port, and for a port that is active and has an IP address, passes that
 * address on to other records. Those records are the PROFINET business module, the resource
 * management module and the owning controller device. The full input object goes to the database
 * first. The port is then read back by PortId to find its ParentId, which names the controller to
 * update. Every request only logs its failure, so the method carries on past failed steps and
 * returns nothing.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using NLog;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service.Impl
{
    ///<summary>
    ///网络端口传输A服务-实现器
    ///</summary>
    [AppService(Type = typeof(ITransportETHPortAService), Name = "TransportETHPortAService")]
    public class TransportETHPortAServiceImpl : ITransportETHPortAService
    {
        [AppResource]
        public IEventServerClient ServerClient;

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 修改网络端口
        /// </summary>
        /// <param name="param">网络端口参数,JSON格式:{"PortId","Name","PortType","PortTypeName","Path","IPAddress","Active","Enable","OrderNumber","Description"}</param>
        public void UpdatePort(JToken param)
        {
            log.Debug("修改网络端口...");

            // Only these three fields are read here; the whole param object is forwarded unchanged
            // to the database. A missing Active reads as false.
            string portId = param.Value<string>("PortId");
            string ipAddress = param.Value<string>("IPAddress");
            bool active = param.Value<bool>("Active");
            
            log.Debug("调用数据库模块修改网络端口");
            ServerClient.CreateRequest("/ETH/UpdatePort", param).Success((it) =>
            {
                log.Debug("数据库模块成功修改网络端口");
            })
            .Error((ex) =>
            {
                log.Error(ex, "数据库模块未能成功修改网络端口");
            })
            .Request();

            // Three cases: an empty or missing IPAddress stops after the database update, and an
            // inactive port with an address also stops there. Only an active port with an address
            // runs the steps below.
            if (string.IsNullOrEmpty(ipAddress))
            {
            }
            else if (active)
            {
                log.Debug("调用业务模块修改PROFINET控制器设备网络端口的IP地址");
                ServerClient.CreateRequest("/Business/ProfiNet/CPU/ETH/UpdateIPAddress", ipAddress).Success((it) =>
                {
                    log.Debug("业务模块成功修改PROFINET控制器设备网络端口的IP地址");
                })
                .Error((ex) =>
                {
                    log.Error(ex, "业务模块未能成功修改PROFINET控制器设备网络端口的IP地址");
                })
                .Request();

                log.Debug("调用资源管理模块修改IP地址");
                ServerClient.CreateRequest("/TRSM/UpdateIPAddress", ipAddress).Success((it) =>
                {
                    log.Debug("资源管理模块成功修改IP地址");
                })
                .Error((ex) =>
                {
                    log.Error(ex, "资源管理模块未能成功修改IP地址");
                })
                .Request();

                log.Debug("调用数据库模块获取修改的网络端口");
                // Set only by the Success callback; it stays null after an error or when the
                // result is not a JToken.
                JToken portJToken = null;
                ServerClient.CreateRequest("/ETH/GetPort", portId).Success((portObject) =>
                {
                    log.Debug("数据库模块成功获取修改的网络端口");
                    portJToken = portObject as JToken;
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取修改的网络端口");
                })
                .Request();
                // Without the stored port the controller id is unknown, so the device IP update is
                // skipped and only an error is logged. The PROFINET and resource management
                // updates above have already been sent.
                if (portJToken == null)
                {
                    log.Error("无法获取修改的网络端口");
                }
                else
                {
                    // The stored port's ParentId is the controller device whose IPAddress is
                    // overwritten next.
                    string cpuDeviceId = portJToken.Value<string>("ParentId");
                    log.Debug("调用数据库模块修改控制器设备的IP地址");
                    JToken updateCPUDeviceParam = new JObject();
                    updateCPUDeviceParam["DeviceId"] = cpuDeviceId;
                    updateCPUDeviceParam["IPAddress"] = ipAddress;
                    ServerClient.CreateRequest("/CPU/UpdateIPAddress", updateCPUDeviceParam).Success((it) =>
                    {
                        log.Debug("数据库模块成功修改控制器设备的IP地址");
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "数据库模块未能成功修改控制器设备的IP地址");
                    })
                    .Request();
                }
            }

            log.Debug("修改完成");
        }
    }
}
