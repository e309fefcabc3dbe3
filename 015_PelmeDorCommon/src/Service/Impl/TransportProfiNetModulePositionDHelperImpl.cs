/*
 * Moves a PROFINET module to a new position. UpdatePosition looks up the position the module
 * currently holds, by ParentId and DataId, through the A helper. If that position differs from the
 * requested PositionId, it frees the old one through the B helper, allocates the new one through
 * the C helper and asks the module refresh B service to update the module. If the module holds no
 * position yet, nothing is changed.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// PROFINET模块位置D助手实现类
    /// </summary>
    [AppService(Name = "TransportProfiNetModulePositionDHelper", Type = typeof(ITransportProfiNetModulePositionDHelper))]
    public class TransportProfiNetModulePositionDHelperImpl : ITransportProfiNetModulePositionDHelper
    {
        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// PROFINET模块位置a助手
        /// </summary>
        [AppResource(name: "TransportProfiNetModulePositionAHelper")]
        public ITransportProfiNetModulePositionAHelper PositionAHelper;

        /// <summary>
        /// PROFINET模块位置B助手
        /// </summary>
        [AppResource(name: "TransportProfiNetModulePositionBHelper")]
        public ITransportProfiNetModulePositionBHelper PositionBHelper;

        /// <summary>
        /// PROFINET模块位置C助手
        /// </summary>
        [AppResource(name: "TransportProfiNetModulePositionCHelper")]
        public ITransportProfiNetModulePositionCHelper PositionCHelper;

        /// <summary>
        /// PROFINET模块刷新B服务
        /// </summary>
        [AppResource(name: "DataLinkProfiNetModuleRefreshBService")]
        public IDataLinkProfiNetModuleRefreshBService ModuleService;

        // 接口实现

        public void UpdatePosition(JToken param)
        {
            log.Debug($"修改PROFINET模块位置...");

            string parentId = param.Value<string>("ParentId"); // 插槽标识
            string positionId = param.Value<string>("PositionId");       // PROFINET模块位置标识
            string dataId = param.Value<string>("DataId");         // PROFINET模块标识

            // 构建获取位置参数
            JToken param2 = new JObject();
            // The A helper adds the physical slot category to this lookup.
            param2["ParentId"] = parentId;
            param2["DataId"] = dataId;
            // 调用位置资源管理模块获取当前模块的位置
            JToken positionJToken = PositionAHelper.GetPositionByDataId(param2);

            // 如果PROFINET模块已经有位置
            if(positionJToken != null)
            {
                // 获取旧的PROFINET模块位置
                string oldPositionId = positionJToken.Value<string>("Id");

                // 如果不需要修改PROFINET模块位置
                if(oldPositionId == positionId)
                {
                    // This is a plain string comparison, and an unchanged id skips the free,
                    // allocate and refresh steps entirely.
                    log.Debug($"PROFINET模块位置没有被修改");
                }
                // 如果需要修改PROFINET模块位置
                else
                {
                    // 释放旧的PROFINET模块位置
                    PositionBHelper.FreePosition(oldPositionId);

                    // 构建分配位置参数
                    JToken param3 = new JObject();
                    // The order here is free, then allocate, then refresh. For example, old id
                    // "p1" and requested "p2" for data "d1" give FreePosition("p1"), then
                    // AllocPosition with PositionId "p2" and DataId "d1", then UpdateModule("d1").
                    param3["PositionId"] = positionId;
                    param3["DataId"] = dataId;
                    // 分配新的PROFINET模块位置
                    PositionCHelper.AllocPosition(param3);

                    // 请求PROFINET模块刷新B服务来修改PROFINET模块
                    ModuleService.UpdateModule(dataId);
                }
            }

            // This line is also reached when no current position was found. In that case no
            // position is allocated and the module is not refreshed.
            log.Debug($"修改完成");
        }
    }
}
