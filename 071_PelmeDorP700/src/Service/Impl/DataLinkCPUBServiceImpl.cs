/*
 * Removes a controller and the data tied to it, given the controller id as a string. DeleteCPU
 * clears dependent data through eight services in a fixed order. It then deletes the controller
 * record through the bus and finally clears the global variable table. A bus error is thrown as a
 * wrapped exception, and the steps after it do not run.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using PelmeDor.P700.Service;

namespace PelmeDor.P700.Service.Impl
{
    /// <summary>
    /// 数据链下控制器服务B
    /// </summary>
    [AppService(
            Name = "DataLinkCPUBService",
            Type = typeof(IDataLinkCPUBService)
        )]
    public class DataLinkCPUBServiceImpl : IDataLinkCPUBService
    {
        private static NLog.Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Carries the two bus requests at the end of DeleteCPU: removing the controller record and
        /// clearing the global variable table.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("SessionSystemVariableAService")]
        public PelmeDor.Common.Service.ISessionSystemVariableAService SystemVariableService;

        [AppResource("DataLinkDPTemplateConfigService")]
        public PelmeDor.Common.Service.IDataLinkDPTemplateConfigService DPTemplateConfigService;

        [AppResource("DataLinkSlaveDeviceService")]
        public IDataLinkSlaveDeviceService SlaveService;

        [AppResource("DataLinkMBSAService")]
        public PelmeDor.Common.Service.IDataLinkMBSAService MBSService;

        [AppResource("DataLinkProfiNetCPUBService")]
        public PelmeDor.Common.Service.IDataLinkProfiNetCPUBService ProfiNetCPUService;

        [AppResource("DataLinkChannelGroupService")]
        public IDataLinkChannelGroupService ChannelGroupService;

        [AppResource("DataLinkDPChannelGroupService")]
        public PelmeDor.Common.Service.IDataLinkDPChannelGroupService DPChannelGroupService;

        [AppResource("DataLinkDPConfigService")]
        public PelmeDor.Common.Service.IDataLinkDPConfigService DPConfigService;

        /// <summary>
        /// 删除控制器设备
        /// </summary>
        /// <param name="param"></param>
        public void DeleteCPU(string param)
        {
            log.Debug("删除控制器设备...");
            // Dependents, from system variables through DP config, are cleared before the
            // controller record itself. ProfiNetCPUService.DeleteCPU is the only one of these
            // steps that is not given the id.
            SystemVariableService.DeleteVariableList(param);
            DPTemplateConfigService.DeleteConfig(param);
            SlaveService.DeleteDevice(param);
            MBSService.DeleteMBSByParentId(param);
            ProfiNetCPUService.DeleteCPU();
            ChannelGroupService.ClearModuleList(param);
            DPChannelGroupService.DeleteGroupList(param);
            DPConfigService.DeleteConfig(param);
            log.Debug("调用数据库模块删除控制器设备");
            // A throw here rolls back the cleanups above with the business service's transaction.
            ServerClient.CreateRequest("/CPU/DeleteCPU", param)
                .Success(paramObject =>
                {
                    log.Debug("数据库模块成功删除控制器设备");
                })
                .Error(ex =>
                {
                    throw new Exception("数据库模块未能成功删除控制器设备", ex);
                })
                .Request();
            log.Debug("清空全局变量表");
            // The global variable table is cleared with a null payload, so this request is not
            // limited to the deleted controller. It runs only after the controller record has been
            // deleted.
            ServerClient.CreateRequest("/CALVOMEX/DeleteGroupList", null)
                .Success(paramObject =>
                {
                    log.Debug("成功清空全局变量表");
                })
                .Error(ex =>
                {
                    throw new Exception("无法清空全局变量表", ex);
                })
                .Request();
            log.Debug("删除完成");
        }

    }
}
