/*
 * Fetches one ETH network-port record for a parent Id from the database module on
 * /View/ProfiNet/CPU/ETH/GetPortByParentId. It is shared by ProfiNetCPUBuilderImpl, which passes
 * the CPU Id, and ProfiNetCPUInterfaceBuilderImpl, which passes an interface record's ParentId.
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
    /// PROFINET控制器设备网络端口构建器实现接口
    /// </summary>
    [AppService(Name = "ProfiNetCPUETHPortBuilder", Type = typeof(IProfiNetCPUETHPortBuilder))]
    public class ProfiNetCPUETHPortBuilderImpl : IProfiNetCPUETHPortBuilder
    {
        /// <summary>
        /// 多路传送服务实例
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 获取PROFINET控制器设备网络端口
        /// </summary>
        /// <param name="param">查询参数，设备ID</param>
        /// <returns>返回PROFINET控制器设备网络端口，若未获取到任何信息则返回null</returns>
        public JToken GetPortByParentId(string param)
        {
            log.Debug("获取PROFINET控制器设备网络端口...");

            // Stays null on an error reply, so a null result covers both a failed request and a
            // reply that is not a JToken.
            JToken portJToken = null;

            log.Debug("调用数据库模块获取PROFINET控制器设备网络端口");
            ServerClient.CreateRequest("/View/ProfiNet/CPU/ETH/GetPortByParentId", param)
                    .Success((portObject) =>
                    {
                        log.Debug("数据库模块成功获取PROFINET控制器设备网络端口");
                        // Any JToken is accepted, including an array, so callers get the reply in
                        // whatever shape it has.
                        portJToken = portObject as JToken;
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "数据库模块未能成功获取PROFINET控制器设备网络端口");
                    })
                    .Request();

            log.Debug("获取完成");

            // Callers attach this under the key ETH only when it is not null.
            return portJToken;
        }

        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
