/*
 * Returns a controller device for display. It is a copy of the record from /CPU/GetCPU, with the
 * IP address, subnet mask and gateway taken from /Business/ProfiNet/CPU/ETH/GetPort. Request
 * failures are logged, not thrown, so the caller gets either null or a device without these
 * network fields.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P700.Service.Impl
{
    [AppService(Name = "PresentationCPUAService", Type = typeof(IPresentationCPUAService))]
    public class PresentationCPUAServiceImpl : IPresentationCPUAService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        public JToken GetCPU(string param)
        {
            log.Debug("获取控制器设备...");

            JToken deviceJToken = null;
            // do { } while (false) runs once and lets break skip the remaining steps. If no device
            // comes back, null is returned. If no port comes back, the cloned device is returned
            // without network values.
            do 
            {
                log.Debug("调用数据库模块获取控制器设备");
                JToken dbDeviceJToken = null;
                ServerClient.CreateRequest("/CPU/GetCPU", param)
                    .Success(deviceObject =>
                    {
                        log.Debug("数据库模块成功获取控制器设备");
                        dbDeviceJToken = deviceObject as JToken;
                    })
                    .Error(ex => { log.Error(ex, "数据库模块未能成功获取控制器设备"); })
                    .Request();
                if (dbDeviceJToken == null) 
                {
                    log.Error("无法获取控制器设备");
                    break;
                }
                // The clone means the network fields are written onto a copy, not onto the token
                // the Success callback received.
                deviceJToken = dbDeviceJToken.DeepClone();

                log.Debug("调用业务模块获取PROFINET控制器设备的网络端口");
                JToken ethJToken = null;
                // The request is sent with a null parameter, so the port lookup does not depend on
                // which device param named.
                ServerClient.CreateRequest("/Business/ProfiNet/CPU/ETH/GetPort", null)
                    .Success(ethObject =>
                    {
                        log.Debug("业务模块成功获取PROFINET控制器设备的网络端口");
                        ethJToken = ethObject as JToken;
                    })
                    .Error(ex => { log.Error(ex, "业务模块未能成功获取PROFINET控制器设备的网络端口"); })
                    .Request();
                if (ethJToken == null) 
                {
                    break;
                }
                string ip = ethJToken.Value<string>("IPAddress");
                string mask = ethJToken.Value<string>("SubNetMask");
                string gateway = ethJToken.Value<string>("Gateway");
                // These three keys are added or overwritten. A value missing from the port reply
                // reads as null from Value<string> and is stored as null.
                deviceJToken["IPAddress"] = ip;
                deviceJToken["SubNetMask"] = mask;
                deviceJToken["Gateway"] = gateway;
            }
            while ( false );
            
            log.Debug("获取完成");
            return deviceJToken;
        }
    }
}
