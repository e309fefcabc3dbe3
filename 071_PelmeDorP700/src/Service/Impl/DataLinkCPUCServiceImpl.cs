/*
 * Adds a controller device by name. It asks the bus endpoint /Hardware/CPU/GetCPUByName for the
 * device description, passes that token to the injected DataLinkCPUAService, and returns the
 * device id that AddCPU gives back. A failed lookup is only logged at the request, and it shows up
 * afterwards through the null check.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using System;
using NLog;

namespace PelmeDor.P700.Service.Impl
{
    [AppService(Name = "DataLinkCPUCService", Type = typeof(IDataLinkCPUCService))]
    public class DataLinkCPUCServiceImpl : IDataLinkCPUCService
    {        
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("DataLinkCPUAService")]
        public IDataLinkCPUAService CPUService;
        
        public string AddCPUByName(string param)
        {
            log.Debug("添加控制器设备...");

            log.Debug("调用硬件配置模块获取控制器设备");
            JToken deviceJToken = null;
            ServerClient.CreateRequest("/Hardware/CPU/GetCPUByName", param)
                .Success(deviceObject =>
                {
                    log.Debug("硬件配置模块成功获取控制器设备");
                    deviceJToken = deviceObject as JToken;
                })
                .Error(ex => { log.Error(ex, "硬件配置模块未能成功获取控制器设备"); })
                .Request();
            // deviceJToken is still null here if the Error branch ran, if the reply was not a
            // JToken, or if the Success callback had not run by the time Request returned.
            if (deviceJToken == null) 
            {
                throw new NullReferenceException("无法获取需要添加的控制器设备");
            }

            string deviceId = CPUService.AddCPU(deviceJToken);
            
            log.Debug("添加完成");
            return deviceId;
        }
    }
}
