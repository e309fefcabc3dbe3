/*
 * Fetches the PROFINET controller device record from the database module through the event server
 * client and returns it as a JToken. Other services call GetCPU to find the current controller's
 * Id; a null result means the request failed or the reply was not a JToken.
 */
using System;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetCPUAHelper", Type = typeof(IDataLinkProfiNetCPUAHelper))]
    public class DataLinkProfiNetCPUAHelperImpl : IDataLinkProfiNetCPUAHelper
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        public JToken GetCPU()
        {
            log.Debug("获取PROFINET控制器设备...");

            JToken cpuJToken = null; // PROFINET控制器设备

            log.Debug("调用数据库模块获取PROFINET控制器设备");
            // The request takes no argument. The Success callback stores the reply in cpuJToken,
            // and the null check below reads that local right after Request(). A failed call and a
            // non-JToken reply therefore both leave it null.
            this.ServerClient.CreateRequest("/ProfiNet/GetCPU").
                Success
                ((cpuObject) =>
                {
                    log.Debug("数据库模块成功获取PROFINET控制器设备");
                    cpuJToken = cpuObject as JToken;
                }).
                Error
                ((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取PROFINET控制器设备");
                }).Request();
            if (null == cpuJToken)
            {
                log.Error("无法获取PROFINET控制器设备");
            }

            log.Debug("获取完成");
            return cpuJToken;
        }
    }
}
