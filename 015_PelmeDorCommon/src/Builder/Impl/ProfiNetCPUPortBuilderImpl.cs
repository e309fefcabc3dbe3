/*
 * Fetches the port list for a device Id from the database module on /ProfiNet/CPU/GetPortList.
 * Both ProfiNetCPUBuilderImpl and ProfiNetCPUInterfaceBuilderImpl call it and attach the result
 * under PortList.
 */
#region using

using System;
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools;
using Mimevan.Tools.App;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

#endregion

namespace PelmeDor.Common.Builder.Impl
{
    /// <summary>
    /// PROFINET控制器设备端口构建器实现接口
    /// </summary>
    [AppService(Name = "ProfiNetCPUPortBuilder", Type = typeof(IProfiNetCPUPortBuilder))]
    public class ProfiNetCPUPortBuilderImpl : IProfiNetCPUPortBuilder
    {
        /// <summary>
        /// 多路传送服务实例
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 获取PROFINET控制器设备端口列表
        /// </summary>
        /// <param name="param">查询参数，设备ID</param>
        /// <returns>返回PROFINET控制器设备端口列表，若未获取到任何信息则返回null</returns>
        public JArray GetPortList(string param)
        {
            log.Debug("获取PROFINET控制器设备端口列表...");

            // Stays null unless the Success callback assigns it, so an error reply leads to a null
            // result.
            JArray portJArray = null;

            log.Debug("调用数据库模块获取PROFINET控制器设备端口列表");
            ServerClient.CreateRequest("/ProfiNet/CPU/GetPortList", param)
                    .Success((portListObject) =>
                    {
                        log.Debug("数据库模块成功获取PROFINET控制器设备端口列表");
                        // The as cast turns a reply that is not a JArray into null.
                        portJArray = portListObject as JArray;
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "数据库模块未能成功获取PROFINET控制器设备端口列表");
                    })
                    .Request();

            log.Debug("获取完成");

            // Unlike the argument builder, an empty array is turned into null here, so callers see
            // either null or at least one port.
            return portJArray != null && portJArray.Count > 0 ? portJArray : null;
        }

        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
