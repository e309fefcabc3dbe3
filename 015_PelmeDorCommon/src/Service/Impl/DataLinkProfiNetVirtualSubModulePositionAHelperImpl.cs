
/*
 * Looks up a slot by key through the position resource service. It returns the found record, or
 * null when the call fails or the result is not a JToken.
 */
namespace PelmeDor.Common.Service.Impl
{
    //------------------------------------------------
    //数据链位置助手 - PROFINET虚拟子模块的位置
    //------------------------------------------------
    using Mimevan.Tools.Bus.Local;
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using Newtonsoft.Json.Linq;

    [AppService(Name = "DataLinkProfiNetVirtualSubModulePositionAHelper", Type = typeof(IDataLinkProfiNetVirtualSubModulePositionAHelper))]
    public class DataLinkProfiNetVirtualSubModulePositionAHelperImpl : IDataLinkProfiNetVirtualSubModulePositionAHelper
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        public JToken GetPositionByName(JToken param)
        {
            log.Debug("获取PROFINET虚拟子模块位置");

            log.Debug("调用资源管理模块获取PROFINET虚拟子模块位置");
            JToken positionJToken = null;

            // DeepClone keeps the caller's token unchanged while Category is added; the lookup is
            // limited to the ProfiNetPhysicalSubSlot category.
            JToken cloneParam = param.DeepClone();
            cloneParam["Category"] = "ProfiNetPhysicalSubSlot";

            this.ServerClient.CreateRequest("/Position/GetResourceByKey", cloneParam)
                .Success((positionObject) => {
                    log.Debug("资源管理模块成功获取PROFINET虚拟子模块位置");
                    positionJToken = positionObject as JToken;
                })
                .Error((ex)=>{
                    log.Error(ex,"资源管理模块未能成功获取PROFINET虚拟子模块位置");
                }).Request();

            // Read right after Request() returns, so the value is null unless the success callback
            // has already set it.
            return positionJToken;
        }
    }
}
