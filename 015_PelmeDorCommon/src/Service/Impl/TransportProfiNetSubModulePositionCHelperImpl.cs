
/*
 * Assigns a slot resource to a data id through the position resource service's allocate call. The
 * caller's PositionId becomes the service's ResourceId, DataId is passed as is, and the outcome is
 * only logged.
 */
namespace PelmeDor.Common.Service.Impl
{
    //------------------------------------------------
    //位置助手 - PROFINET子模块的位置 分配资源
    //------------------------------------------------
    using Mimevan.Tools.Bus.Local;
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using Newtonsoft.Json.Linq;

    [AppService(Name = "TransportProfiNetSubModulePositionCHelper", Type = typeof(ITransportProfiNetSubModulePositionCHelper))]
    public class TransportProfiNetSubModulePositionCHelperImpl : ITransportProfiNetSubModulePositionCHelper
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        public void AllocPosition(JToken param)
        {
            log.Debug("分配PROFINET子模块位置...");

            string positionId = param.Value<string>("PositionId");
            string dataId = param.Value<string>("DataId");

            log.Debug("调用位置资源管理模块分配PROFINET子模块位置");

            // A new object is built instead of forwarding param, so only these two fields are sent
            // and PositionId is renamed to ResourceId.
            JToken allocParam = new JObject();
            allocParam["ResourceId"] = positionId;
            allocParam["DataId"] = dataId;

            this.ServerClient.CreateRequest("/Position/AllocResource", allocParam)
                .Success((_) => {
                    log.Debug("位置资源管理模块成功分配PROFINET子模块位置");
                })
                .Error((ex)=>{
                    log.Error(ex,"位置资源管理模块未能成功分配PROFINET子模块位置");
                }).Request();

            log.Debug("分配完成");
        }

    }
}
