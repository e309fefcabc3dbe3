
/*
 * Releases a slot resource by sending its id string to the position resource service's free call.
 * Success and failure are only logged, and the caller gets no result.
 */
namespace PelmeDor.Common.Service.Impl
{
    //------------------------------------------------
    //位置助手 - PROFINET子模块的位置 释放资源
    //------------------------------------------------
    using Mimevan.Tools.Bus.Local;
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using Newtonsoft.Json.Linq;

    [AppService(Name = "TransportProfiNetSubModulePositionBHelper", Type = typeof(ITransportProfiNetSubModulePositionBHelper))]
    public class TransportProfiNetSubModulePositionBHelperImpl : ITransportProfiNetSubModulePositionBHelper
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// param is the resource id itself, sent as the whole request body.
        /// </summary>
        public void FreePosition(string param)
        {
            log.Debug("释放PROFINET子模块位置...");

            log.Debug("调用位置资源管理模块释放PROFINET子模块位置");
            this.ServerClient.CreateRequest("/Position/FreeResource", param)
                .Success((_) => {
                    log.Debug("位置资源管理模块成功释放PROFINET子模块位置");
                })
                .Error((ex)=>{
                    log.Error(ex,"位置资源管理模块未能成功释放PROFINET子模块位置");
                }).Request();

            log.Debug("释放完成");
        }

    }
}
