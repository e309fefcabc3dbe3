/*
 * Assembles the PROFINET controller (CPU) as one JSON tree. GetCPU fetches the controller record
 * from /ProfiNet/GetCPU with no query parameter. It then uses the record's Id to pull the
 * interface list, ETH port, port list, real-time setting and slave-device list from five injected
 * builders, and attaches each under its own key. A part that comes back null or empty is left off,
 * so consumers must treat InterfaceList, ETH, PortList, RealTimeSetting and SlaveDeviceList as
 * optional. The interface builder in turn calls the same ETH, port and setting builders for each
 * interface.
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
    /// PROFINET控制器设备构建器实现接口
    /// </summary>
    [AppService(Name = "ProfiNetCPUBuilder", Type = typeof(IProfiNetCPUBuilder))]
    public class ProfiNetCPUBuilderImpl : IProfiNetCPUBuilder
    {
        /// <summary>
        /// 多路传送服务实例
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// PROFINET控制器设备接口构建器实例
        /// </summary>
        [AppResource("ProfiNetCPUInterfaceBuilder")]
        public IProfiNetCPUInterfaceBuilder InterfaceService;

        /// <summary>
        /// PROFINET控制器设备网络端口构建器实例
        /// </summary>
        [AppResource("ProfiNetCPUETHPortBuilder")]
        public IProfiNetCPUETHPortBuilder ETHService;

        /// <summary>
        /// PROFINET控制器设备端口构建器实例
        /// </summary>
        [AppResource("ProfiNetCPUPortBuilder")]
        public IProfiNetCPUPortBuilder PortService;

        /// <summary>
        /// PROFINET控制器设备时间同步构建器实例
        /// </summary>
        [AppResource("ProfiNetCPURealTimeSettingBuilder")]
        public IProfiNetCPURealTimeSettingBuilder SettingService;

        /// <summary>
        /// PROFINET从站构建器实例
        /// </summary>
        [AppResource("ProfiNetSlaveDeviceBuilder")]
        public IProfiNetSlaveDeviceBuilder SlaveService;

        /// <summary>
        /// 获取PROFINET控制器设备
        /// </summary>
        /// <returns>返回PROFINET控制器设备，若未获取到任何信息则返回null</returns>
        public JToken GetCPU()
        {
            log.Debug("获取PROFINET控制器设备...");

            JToken cpuJToken = null;

            log.Debug("调用数据库模块获取PROFINET控制器设备");
            // The query parameter is null, and the reply is cast to a single JToken, so the code
            // treats the answer as one controller record.
            ServerClient.CreateRequest("/ProfiNet/GetCPU", null)
                    .Success((cpuObject) =>
                    {
                        log.Debug("数据库模块成功获取PROFINET控制器设备");
                        cpuJToken = cpuObject as JToken;
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "数据库模块未能成功获取PROFINET控制器设备");
                    })
                    .Request();

            // Only a successful reply is filled in. Otherwise null is returned without calling any
            // sub-builder.
            if (cpuJToken != null)
            {
                // 获取CPU模块接口列表信息
                string cpuId = cpuJToken.Value<string>("Id");
                // cpuId is read from the record's Id field and keys every sub-query below. Each
                // lookup writes only its own key.
                JArray interfaceArray = InterfaceService.GetInterfaceList(cpuId);
                // Empty arrays are left off as well as null ones, so InterfaceList is present only
                // with at least one interface.
                if (interfaceArray != null && interfaceArray.Count > 0)
                {
                    cpuJToken["InterfaceList"] = interfaceArray;
                }
                // 获取CPU模块ETH端口信息
                JToken ethToken = ETHService.GetPortByParentId(cpuId);
                if (ethToken != null)
                {
                    // The indexer writes straight into the fetched cpuJToken. Unlike the group
                    // builders, there is no deep copy first.
                    cpuJToken["ETH"] = ethToken;
                }
                // 获取CPU模块端口列表信息
                JArray portArray = PortService.GetPortList(cpuId);
                if (portArray != null && portArray.Count > 0)
                {
                    cpuJToken["PortList"] = portArray;
                }
                // 获取CPU模块时间同步设置信息
                JToken settingToken = SettingService.GetSettingByParentId(cpuId);
                if (settingToken != null)
                {
                    cpuJToken["RealTimeSetting"] = settingToken;
                }
                // 获取从站设备列表信息
                JArray slaveArray = SlaveService.GetDeviceList(cpuId);
                // The slave list is attached only when it holds at least one device.
                if (slaveArray != null && slaveArray.Count > 0)
                {
                    cpuJToken["SlaveDeviceList"] = slaveArray;
                }
            }

            log.Debug("获取完成");

            // Null when the controller request failed or its reply was not a JToken.
            return cpuJToken;
        }

        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
