/*
 * Binds a data record to a position resource. PositionId and DataId are read from the caller's
 * token, renamed into a fresh request body and sent once to /Position/AllocResource; success or
 * failure is only logged and nothing is returned.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetPhysicalSubModulePositionCHelper", Type = typeof(IDataLinkProfiNetPhysicalSubModulePositionCHelper))]
    public class DataLinkProfiNetPhysicalSubModulePositionCHelperImpl : IDataLinkProfiNetPhysicalSubModulePositionCHelper
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 分配PROFINET物理子模块位置
        /// </summary>
        /// <param name="param">分配参数</param>
        public void AllocPosition(JToken param)
        {
            log.Debug("分配PROFINET物理子模块位置...");

            // Value<string> yields null for a missing key, and that null is sent on as ResourceId
            // or DataId without any check.
            string positionId = param.Value<string>("PositionId");
            string dataId = param.Value<string>("DataId");

            log.Debug("调用位置资源管理模块分配PROFINET物理子模块位置");
            // A new object is built rather than a clone, so only these two fields reach the
            // allocation request, and PositionId travels under the name ResourceId.
            JToken allocParam = new JObject();
            allocParam["ResourceId"] = positionId;
            allocParam["DataId"] = dataId;
            ServerClient
                    .CreateRequest("/Position/AllocResource", allocParam)
                    .Success(_ =>
                    {
                        log.Debug("位置资源管理模块成功分配PROFINET物理子模块位置");
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "位置资源管理模块未能成功分配PROFINET物理子模块位置");
                    })
                    .Request();

            log.Debug("分配完成");
        }
    }
}
