/*
 * Moves a PROFINET submodule to another position. It looks up the position the module currently
 * holds under its slave. If there is one and its id differs from the requested id, the old
 * position is freed, the new one is claimed for the module, and the entries that use the module
 * are refreshed. Nothing happens when the module holds no position or already holds the requested
 * one.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// 传输层PROFINET子模块位置D助手接口的实现
    /// </summary>
    [AppService(Name = "TransportProfiNetSubModulePositionDHelper",
        Type = typeof(ITransportProfiNetSubModulePositionDHelper))]
    public class TransportProfiNetSubModulePositionDHelperImpl : ITransportProfiNetSubModulePositionDHelper
    {
        /// <summary>
        /// 日志记录器
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 传输层PROFINET子模块位置A助手
        /// </summary>
        [AppResource("TransportProfiNetSubModulePositionAHelper")]
        public ITransportProfiNetSubModulePositionAHelper PositionAHelper;

        /// <summary>
        /// 传输层PROFINET子模块位置B助手
        /// </summary>
        [AppResource("TransportProfiNetSubModulePositionBHelper")]
        public ITransportProfiNetSubModulePositionBHelper PositionBHelper;

        /// <summary>
        /// 传输层PROFINET子模块位置C助手
        /// </summary>
        [AppResource("TransportProfiNetSubModulePositionCHelper")]
        public ITransportProfiNetSubModulePositionCHelper PositionCHelper;

        /// <summary>
        /// 数据链接层PROFINET子模块刷新B服务
        /// </summary>
        [AppResource("DataLinkProfiNetSubModuleRefreshBService")]
        public IDataLinkProfiNetSubModuleRefreshBService ModuleService;

        /// <summary>
        /// 修改PROFINET子模块位置
        /// </summary>
        /// <param name="param">修改PROFINET子模块位置的参数</param>
        public void UpdatePosition(JToken param)
        {
            log.Debug("修改PROFINET子模块位置...");
            {
                string slaveId = param.Value<string>("ParentId");
                string positionId = param.Value<string>("PositionId");
                string moduleId = param.Value<string>("DataId");

                JToken moduleParam = new JObject();
                moduleParam["ParentId"] = slaveId;
                moduleParam["DataId"] = moduleId;
                // ParentId and DataId identify the current assignment; a null result means the
                // module holds no position, and the whole update is skipped.
                var positionJToken = PositionAHelper.GetPosition(moduleParam);
                if (positionJToken != null)
                {
                    var oldPositionId = positionJToken.Value<string>("Id");
                    // Ids are compared as strings, so passing the current PositionId makes the
                    // call a no-op with no free or re-allocation.
                    if (oldPositionId == positionId)
                    {
                        log.Debug("PROFINET子模块位置没有被修改");
                    }
                    else
                    {
                        // 释放原来的子模块位置
                        PositionBHelper.FreePosition(oldPositionId);

                        // 分配新的子模块位置
                        JToken allocParam = new JObject();
                        // Allocation here is by position id, whereas the virtual add path
                        // allocates by slave and position name.
                        allocParam["PositionId"] = positionId;
                        allocParam["DataId"] = moduleId;
                        PositionCHelper.AllocPosition(allocParam);

                        // 刷新使用此模块的条目
                        ModuleService.UpdateModule(moduleId);
                    }
                }
            }
            log.Debug("修改完成");
        }
    }
}
