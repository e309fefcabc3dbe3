/*
 * Finds the position resource that holds a given data record. The caller's query is copied, tagged
 * with the ProfiNetPhysicalSubSlot category and sent to /Position/GetResourceByDataId, and the
 * reply comes back as a JToken or null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetSubModulePositionAReleaser", Type = typeof(IDataLinkProfiNetSubModulePositionAReleaser))]
    public class DataLinkProfiNetSubModulePositionAReleaserImpl : IDataLinkProfiNetSubModulePositionAReleaser
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 获取PROFINET子模块位置
        /// </summary>
        /// <param name="param">查询条件</param>
        /// <returns>PROFINET子模块位置</returns>
        public JToken GetPoistion(JToken param)
        {
            log.Debug("获取PROFINET子模块位置ID...");

            JToken positionJToken = null;

            log.Debug("调用位置资源管理模块获取PROFINET子模块位置");
            // The copy keeps the caller's token free of the added Category. The query fields
            // themselves are passed through unchanged.
            JToken getResourceData = param.DeepClone();
            getResourceData["Category"] = "ProfiNetPhysicalSubSlot";
            ServerClient
                    .CreateRequest("/Position/GetResourceByDataId", getResourceData)
                    .Success(positionObject =>
                    {
                        log.Debug("位置资源管理模块成功获取PROFINET子模块位置");
                        positionJToken = positionObject as JToken;
                    })
                    .Error((ex) =>
                    {
                        log.Error(ex, "位置资源管理模块未能成功获取PROFINET子模块位置");
                    })
                    .Request();

            // A missing position is logged as an error on top of the request's own error log. The
            // method still returns null rather than throwing, so callers must check the result.
            if (positionJToken == null)
            {
                log.Error("无法获取PROFINET子模块位置");
            }

            log.Debug("获取完成");

            return positionJToken;
        }
    }
}
