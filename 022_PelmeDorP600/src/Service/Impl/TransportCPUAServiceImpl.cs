/*
 * Spreads a controller device edit to several modules through the event server, in a fixed order.
 * The order is: the database device record, the PROFINET business module, the network ports of
 * that device in the database, and then the resource management module. Each request only logs its
 * own failure, so later requests are still sent after an earlier one fails, and the method reports
 * nothing back. The input fields are split across these requests rather than all sent in one
 * place.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P600.Service.Impl
{
	///<summary>
	///控制器设备传输A服务-实现器
	///</summary>
	[AppService(Type = typeof(ITransportCPUAService), Name = "TransportCPUAService")]
    public class TransportCPUAServiceImpl : ITransportCPUAService
	{
        [AppResource]
        public IEventServerClient ServerClient;

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 修改控制器设备
        /// </summary>
        /// <param name="param">控制器设备参数,JSON格式:{"DeviceId","Name","IPAddress","SubNetMask","Gateway","OPCUAEnable","Description"}</param>
        public void UpdateDevice(JToken param)
        {
            log.Debug("修改控制器设备...");

            string deviceId = param.Value<string>("DeviceId");
            string deviceName = param.Value<string>("Name");
            string ipAddress = param.Value<string>("IPAddress");
            string subNetMask = param.Value<string>("SubNetMask");
            string gateway = param.Value<string>("Gateway");
            bool opcUAEnable = param.Value<bool>("OPCUAEnable");
            string description = param.Value<string>("Description");

            log.Debug("调用数据库模块修改控制器设备");
            // The database request carries DeviceId, Name, IPAddress, OPCUAEnable and Description.
            // SubNetMask and Gateway, read above, are left out here and reach only the PROFINET
            // request.
            JToken parseUpdateCPUParam = new JObject();
            parseUpdateCPUParam["DeviceId"] = deviceId;
            parseUpdateCPUParam["Name"] = deviceName;
            parseUpdateCPUParam["IPAddress"] = ipAddress;
            parseUpdateCPUParam["OPCUAEnable"] = opcUAEnable;
            parseUpdateCPUParam["Description"] = description;
            ServerClient.CreateRequest("/CPU/UpdateDevice", parseUpdateCPUParam).Success((it) =>
            {
                log.Debug("调用数据库模块成功修改控制器设备");
            })
            .Error((ex) =>
            {
                log.Error(ex, "调用数据库模块未能成功修改控制器设备");
            })
            .Request();

            log.Debug("调用业务模块修改PROFINET控制器设备");
            // The device name is sent as PNName, and no DeviceId is included in this request.
            JToken cpuJToken = new JObject();
            cpuJToken["PNName"] = deviceName;
            cpuJToken["IPAddress"] = ipAddress;
            cpuJToken["SubNetMask"] = subNetMask;
            cpuJToken["Gateway"] = gateway;
            ServerClient.CreateRequest("/Business/ProfiNet/UpdateCPU", cpuJToken).Success((it) =>
            {
                log.Debug("业务模块成功修改PROFINET控制器设备");
            })
            .Error((ex) =>
            {
                log.Error(ex, "业务模块未能成功修改PROFINET控制器设备");
            })
            .Request();

            log.Debug("调用数据库模块修改网络端口");
            // Copies the new IP address onto the network ports whose ParentId is this device; this
            // request is sent even when IPAddress is empty.
            JToken updateIPAddressParam = new JObject();
            updateIPAddressParam["ParentId"] = deviceId;
            updateIPAddressParam["IPAddress"] = ipAddress;
            ServerClient.CreateRequest("/ETH/UpdateIPAddressByParentId", updateIPAddressParam).Success((it) =>
            {
                log.Debug("数据库模块成功修改网络端口");
            })
            .Error((ex) =>
            {
                log.Error(ex, "数据库模块未能成功修改网络端口");
            })
            .Request();

            // An empty or missing IP address skips only the resource management update; the three
            // earlier requests have already been sent.
            if (string.IsNullOrEmpty(ipAddress))
            {
            }
            else
            {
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
            }

            log.Debug("修改完成");
        }
    }
}
