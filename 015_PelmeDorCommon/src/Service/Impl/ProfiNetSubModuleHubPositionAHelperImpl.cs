/*
 * Registers one new position resource. The caller's fields are copied, given the
 * ProfiNetPhysicalSubSlot category and a fixed description, and sent to /Position/AddResource; the
 * result is only logged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "ProfiNetSubModuleHubPositionAHelper", Type = typeof(IProfiNetSubModuleHubPositionAHelper))]
    public class ProfiNetSubModuleHubPositionAHelperImpl : IProfiNetSubModuleHubPositionAHelper
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 添加PROFINET子模块位置
        /// </summary>
        /// <param name="param">位置对象</param>
        public void AddPosition(JToken param)
        {
            log.Debug("添加PROFINET子模块位置...");

            log.Debug("调用位置资源管理模块添加PROFINET子模块位置");
            // Cloning leaves the caller's token untouched, and any Category or Description it
            // already holds is overwritten in the copy.
            JToken addParam = param.DeepClone();
            // The lookups in DataLinkProfiNetPhysicalSubModulePositionAHelperImpl and
            // DataLinkProfiNetSubModulePositionAReleaserImpl query with this same category value.
            addParam["Category"] = "ProfiNetPhysicalSubSlot";
            addParam["Description"] = "PROFINET Sub Module Position";
            ServerClient
                    .CreateRequest("/Position/AddResource", addParam)
                    .Success(_ =>
                    {
                        log.Debug("位置资源管理模块成功添加PROFINET子模块位置");
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "位置资源管理模块未能成功添加PROFINET子模块位置");
                    })
                    .Request();

            log.Debug("添加完成");
        }
    }
}
