/*
 * Two registered services return a controller device record: the business one forwards to
 * PresentationCPUAService, which asks the database module for the device and then overlays the
 * PROFINET controller's Ethernet port settings. The request parameter is passed through to the
 * database call. The method returns null when no device comes back, and the bare copy of the
 * stored record when the port query fails.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service.Impl
{
    [AppService(Name = "PresentationCPUABusinessService", Type = typeof(IPresentationCPUABusinessService))]
    public class PresentationCPUABusinessServiceImpl : IPresentationCPUABusinessService
    {
        [AppResource("PresentationCPUAService")]
        public IPresentationCPUAService CPUService;

        public JToken GetDevice(string param)
        {
            return CPUService.GetDevice(param);
        }
    }

    [AppService(Name = "PresentationCPUAService", Type = typeof(IPresentationCPUAService))]
    public class PresentationCPUAServiceImpl : IPresentationCPUAService
    {
        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        public JToken GetDevice(string param)
        {
            log.Debug("获取控制器设备...");

            JToken rtnJToken = null;

            log.Debug("调用数据库模块获取控制器设备");

            JToken deviceJToken = null;

            ServerClient
                .CreateRequest("/CPU/GetDevice", param)
                .Success(deviceObject =>
                {
                    log.Debug("数据库模块成功获取控制器设备");
                    deviceJToken = deviceObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取控制器设备");
                })
                .Request();

            // Returning here yields null, since rtnJToken has not been set yet.
            if (deviceJToken == null)
            {
                log.Error("无法获取控制器设备");

                goto EXIT_LABEL;
            }

            // The deep copy keeps the IPAddress, SubNetMask and Gateway writes below off the token
            // that the database request handed back.
            rtnJToken = deviceJToken.DeepClone();

            log.Debug("调用业务模块获取PROFINET控制器设备的网络端口");

            JToken ethJToken = null;

            ServerClient
                .CreateRequest("/Business/ProfiNet/CPU/ETH/GetPort", null)
                .Success(ethObject =>
                {
                    log.Debug("业务模块成功获取PROFINET控制器设备的网络端口");
                    ethJToken = ethObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "业务模块未能成功获取PROFINET控制器设备的网络端口");
                })
                .Request();

            // Without port data, the copy is returned as stored, with no network fields
            // overwritten.
            if (ethJToken == null)
                goto EXIT_LABEL;

            string ipAddress = ethJToken.Value<string>("IPAddress");
            string subNetMask = ethJToken.Value<string>("SubNetMask");
            string gateway = ethJToken.Value<string>("Gateway");
            rtnJToken["IPAddress"] = ipAddress;
            rtnJToken["SubNetMask"] = subNetMask;
            rtnJToken["Gateway"] = gateway;

        EXIT_LABEL:

            log.Debug("获取完成");

            return rtnJToken;
        }

        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
