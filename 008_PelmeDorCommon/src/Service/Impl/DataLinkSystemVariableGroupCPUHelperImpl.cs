/*
 * Fetches the controller device record from the /CPU/GetCPU route, sending no request body, and
 * returns it as a JToken.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkSystemVariableGroupCPUHelper", Type = typeof(IDataLinkSystemVariableGroupCPUHelper))]
    public class DataLinkSystemVariableGroupCPUHelperImpl : IDataLinkSystemVariableGroupCPUHelper
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// Returns null when the call fails or the reply is not a JToken. GetGroup treats that null
        /// as "no controller" and stops there.
        /// </summary>
        public JToken GetCPU()
        {
            log.Debug("获取控制器设备...");
            JToken cpuJToken = null;
            log.Debug("调用数据库模块获取控制器设备");
            ServerClient.CreateRequest("/CPU/GetCPU", null).Success((cpuObject) =>
            {
                log.Debug("数据库模块成功获取控制器设备");
                cpuJToken = cpuObject as JToken;
            }).Error((ex) =>
            {
                log.Error(ex, "数据库模块未能成功获取控制器设备");
            }).Request();
            log.Debug("获取完成");
            return cpuJToken;
        }
    }
}
