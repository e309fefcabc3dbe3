/*
 * Builds the CPU interface list. GetInterfaceList fetches the raw interface records for a device
 * Id from /ProfiNet/CPU/GetInterfaceList. GetInterface turns each record into a deep copy filled
 * in with its ETH port, port list and real-time setting from the three injected builders. Unlike
 * the group builders, an interface is kept even when none of those parts exist, so the result has
 * one entry per fetched record. A failed request, a reply that is not an array, and an empty list
 * all yield null.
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
    /// PROFINET控制器设备接口构建器实现接口
    /// </summary>
    [AppService(Name = "ProfiNetCPUInterfaceBuilder", Type = typeof(IProfiNetCPUInterfaceBuilder))]
    public class ProfiNetCPUInterfaceBuilderImpl : IProfiNetCPUInterfaceBuilder
    {
        /// <summary>
        /// 多路传送服务实例
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// PROFINET控制器设备网络端口构建器的实例
        /// </summary>
        [AppResource("ProfiNetCPUETHPortBuilder")]
        public IProfiNetCPUETHPortBuilder ETHService;

        /// <summary>
        /// PROFINET控制器设备端口构建器的实例
        /// </summary>
        [AppResource("ProfiNetCPUPortBuilder")]
        public IProfiNetCPUPortBuilder PortService;

        /// <summary>
        /// PROFINET控制器设备时间同步构建器的实例
        /// </summary>
        [AppResource("ProfiNetCPURealTimeSettingBuilder")]
        public IProfiNetCPURealTimeSettingBuilder SettingService;

        /// <summary>
        /// 获取PROFINET控制器设备接口列表
        /// </summary>
        /// <param name="param">查询参数，设备ID</param>
        /// <returns>返回PROFINET控制器设备接口列表，若未获取到任何信息则返回null</returns>
        public JArray GetInterfaceList(string param)
        {
            log.Debug("获取PROFINET控制器设备接口列表...");

            // Stays null on every early return; it is assigned only once the fetched list is known
            // to be non-empty.
            JArray interfaceResultJArray = null;

            log.Debug("调用数据库模块获取PROFINET控制器设备接口列表");
            JArray interfaceJArray = null;
            ServerClient.CreateRequest("/ProfiNet/CPU/GetInterfaceList", param)
                    .Success((interfaceListObject) =>
                    {
                        log.Debug("数据库模块成功获取PROFINET控制器设备接口列表");
                        interfaceJArray = interfaceListObject as JArray;
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "数据库模块未能成功获取PROFINET控制器设备接口列表");
                    })
                    .Request();
            // Returns null for a failed request or for a reply that is not a JArray.
            if (interfaceJArray == null)
            {
                log.Debug("获取完成");
                return null;
            }
            int interfaceCount = interfaceJArray.Count;
            // An empty interface list returns null rather than an empty array.
            if (interfaceCount < 1)
            {
                log.Debug("获取完成");
                return null;
            }

            // 创建返回值对象
            interfaceResultJArray = new JArray();

            // 遍历每个CPU设备模块接口
            foreach (var interfaceObject in interfaceJArray)
            {
                // GetInterface returns the copy rather than null for any record, so every fetched
                // interface ends up in the result.
                var interfaceResult = GetInterface(interfaceObject);
                if (interfaceResult != null)
                {
                    interfaceResultJArray.Add(interfaceResult);
                }
            }

            log.Debug("获取完成");
            // The fetched list had at least one entry and every entry was added, so in practice
            // this returns the built array.
            return interfaceResultJArray != null && interfaceResultJArray.Count > 0 ? interfaceResultJArray : null;
        }

        /// <summary>
        /// 通过父ID获取PROFINET控制器设备接口
        /// </summary>
        /// <param name="param">查询参数，父ID</param>
        /// <returns>返回PROFINET控制器设备接口，若未获取到任何信息则返回null</returns>
        public JToken GetInterface(JToken param)
        {
            log.Debug("获取PROFINET控制器设备接口...");

            // The copy is made first so the additions below leave the fetched record untouched.
            // param must not be null.
            JToken interfaceJToken = param.DeepClone();
            // All three sub-queries are keyed by the record's ParentId field, not its Id.
            // ProfiNetCPUBuilderImpl queries the same builders with the CPU's Id.
            string interfaceId = interfaceJToken.Value<string>("ParentId");

            JToken ethJToken = ETHService.GetPortByParentId(interfaceId);
            if (ethJToken != null)
            {
                interfaceJToken["ETH"] = ethJToken;
            }
            JArray portJArray = PortService.GetPortList(interfaceId);
            // Only a port list with at least one port is attached as PortList.
            if (portJArray != null && portJArray.Count > 0)
            {
                interfaceJToken["PortList"] = portJArray;
            }
            JToken settingJToken = SettingService.GetSettingByParentId(interfaceId);
            // RealTimeSetting is added only when the setting builder found a record.
            if (settingJToken != null)
            {
                interfaceJToken["RealTimeSetting"] = settingJToken;
            }

            log.Debug("获取完成");
            // Always the copy, with ETH, PortList and RealTimeSetting present only when they were
            // found.
            return interfaceJToken;
        }

        /// <summary>
        /// 日志
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
    }
}
