
/*
 * Finds the slot resource that holds a given data id, searching only the ProfiNetPhysicalSubSlot
 * category, and returns it or null. A null result is logged here as an error, so callers only need
 * to check for null.
 */
namespace PelmeDor.Common.Service.Impl
{
    //------------------------------------------------
    //位置助手 - PROFINET子模块的位置 
    //------------------------------------------------
    using Mimevan.Tools.Bus.Local;
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using Newtonsoft.Json.Linq;

    [AppService(Name = "TransportProfiNetSubModulePositionAHelper", Type = typeof(ITransportProfiNetSubModulePositionAHelper))]
    public class TransportProfiNetSubModulePositionAHelperImpl : ITransportProfiNetSubModulePositionAHelper
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        public JToken GetPosition(JToken param)
        {
            log.Debug("获取PROFINET子模块位置...");
            JToken positionJToken = null;

            log.Debug("调用位置资源管理模块获取PROFINET子模块位置");
            // Cloning leaves the caller's param unchanged while Category is added for this
            // request.
            JToken cloneParam = param.DeepClone();
            cloneParam["Category"] = "ProfiNetPhysicalSubSlot";

            this.ServerClient.CreateRequest("/Position/GetResourceByDataId", cloneParam)
                .Success((positionObject) => {
                    log.Debug("位置资源管理模块成功获取PROFINET子模块位置");
                    positionJToken = positionObject as JToken;
                })
                .Error((ex)=>{
                    log.Error(ex,"位置资源管理模块未能成功获取PROFINET子模块位置");
                }).Request();

            // The error is logged but null is still returned; no exception is raised.
            if (positionJToken == null) {
                log.Error("无法获取PROFINET子模块位置");
            }

            log.Debug("获取完成");
            return positionJToken;
        }
    }
}
