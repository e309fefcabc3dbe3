/*
 * Removes the current PROFINET controller device and what is attached to it. DeleteCPU first asks
 * the database module for the controller. It then deletes the children through the injected
 * services, each keyed by the controller's Id, and finally deletes the controller record itself.
 */
using System;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetCPUBService", Type = typeof(IDataLinkProfiNetCPUBService))]
    public class DataLinkProfiNetCPUBServiceImpl : IDataLinkProfiNetCPUBService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("DataLinkProfiNetCPUCMemoryReleaser")]
        public IDataLinkProfiNetCPUCMemoryReleaser MemoryReleaser;

        [AppResource("DataLinkProfiNetSlaveDevicePositionAReleaser")]
        public IDataLinkProfiNetSlaveDevicePositionAReleaser PositionReleaser;

        [AppResource("DataLinkProfiNetCPUInterfaceBService")]
        public IDataLinkProfiNetCPUInterfaceBService InterfaceService;

        [AppResource("DataLinkProfiNetCPUETHPortBService")]
        public IDataLinkProfiNetCPUETHPortBService ETHService;

        [AppResource("DataLinkProfiNetCPUPortBService")]
        public IDataLinkProfiNetCPUPortBService PortService;

        [AppResource("DataLinkProfiNetCPURealTimeSettingBService")]
        public IDataLinkProfiNetCPURealTimeSettingBService SettingService;

        [AppResource("DataLinkProfiNetSlaveDeviceGService")]
        public IDataLinkProfiNetSlaveDeviceGService SlaveService;

        /// <summary>
        /// Only logs when no controller can be fetched. Child deletions run in the exact reverse of
        /// the order in which the add service creates them: slave devices, real-time setting,
        /// ports, network port, interfaces, pin positions, memory.
        /// </summary>
        public void DeleteCPU()
        {
            log.Debug("删除PROFINET控制器设备...");

            {
                log.Debug("调用数据库模块获取需要删除的PROFINET控制器设备");
                JToken cpuJToken = null;
                this.ServerClient.CreateRequest("/ProfiNet/GetCPU").
                    Success
                    ((cpuObject) =>
                    {
                        log.Debug("数据库模块成功获取需要删除的PROFINET控制器设备");
                        cpuJToken = cpuObject as JToken;
                    }).
                    Error
                    ((ex) =>
                    {
                        log.Error(ex, "数据库模块未能成功获取需要删除的PROFINET控制器设备");
                    }).Request();
                // A failed request and a non-JToken reply both leave cpuJToken null and end the
                // delete here, before anything is removed.
                if (null == cpuJToken)
                {
                    log.Debug("删除完成");
                    return;
                }
                // This Id is the key for every deletion below. If the record has no Id, null is
                // passed to each of them.
                string cpuId = cpuJToken.Value<string>("Id");

                // 删除子站列表
                this.SlaveService.DeleteDeviceList(cpuId);

                // 删除实时设置
                this.SettingService.DeleteSettingByParentId(cpuId);

                // 删除端口列表
                this.PortService.DeletePortList(cpuId);

                // 删除网络端口
                this.ETHService.DeletePortByParentId(cpuId);

                // 删除接口列表
                this.InterfaceService.DeleteInterfaceList(cpuId);

                // 删除功能引脚列表
                this.PositionReleaser.DeletePositionList(cpuId);

                // 删除存储器
                this.MemoryReleaser.DeleteGroupByDataId(cpuId);

                log.Debug("调用数据库模块删除PROFINET控制器设备");
                // The controller record is deleted last. No child call's result is checked first,
                // so this request is sent even if a child deletion did not succeed.
                this.ServerClient.CreateRequest("/ProfiNet/DeleteCPU", cpuId).
                    Success
                    ((_) =>
                    {
                        log.Debug("数据库模块成功删除PROFINET控制器设备");
                    }).
                    Error
                    ((ex) =>
                    {
                        log.Error(ex, "数据库模块未能成功删除PROFINET控制器设备");
                    }).Request();
            }

            log.Debug("删除完成");
        }
    }
}
