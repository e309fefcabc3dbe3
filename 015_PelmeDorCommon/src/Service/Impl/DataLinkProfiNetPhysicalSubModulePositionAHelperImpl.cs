/*
 * Looks up one position resource by key through the event server: the caller's token is copied,
 * tagged with the ProfiNetPhysicalSubSlot category, and sent as a single
 * /Position/GetResourceByKey request. The reply is returned as a JToken.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetPhysicalSubModulePositionAHelper", Type = typeof(IDataLinkProfiNetPhysicalSubModulePositionAHelper))]
    public class DataLinkProfiNetPhysicalSubModulePositionAHelperImpl : IDataLinkProfiNetPhysicalSubModulePositionAHelper
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 获取PROFINET物理子模块位置
        /// </summary>
        /// <param name="param">资源键名</param>
        /// <returns>PROFINET物理子模块位置</returns>
        public JToken GetPositionByName(JToken param)
        {
            log.Debug("获取PROFINET物理子模块位置...");

            log.Debug("调用资源管理模块获取PROFINET物理子模块位置");
            JToken positionJToken = null;
            // DeepClone keeps the caller's token unchanged when Category is added. The category
            // value matches the one that ProfiNetSubModuleHubPositionAHelperImpl stores on new
            // positions.
            JToken getResourceParam = param.DeepClone();
            getResourceParam["Category"] = "ProfiNetPhysicalSubSlot";
            ServerClient
                    .CreateRequest("/Position/GetResourceByKey", getResourceParam)
                    .Success(positionObject =>
                    {
                        log.Debug("资源管理模块成功获取PROFINET物理子模块位置");
                        positionJToken = positionObject as JToken;
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "资源管理模块未能成功获取PROFINET物理子模块位置");
                    })
                    .Request();

            log.Debug("获取完成");

            // Only the Success callback assigns this local, so it is null when the request reports
            // an error or the reply is not a JToken.
            return positionJToken;
        }
    }
}
