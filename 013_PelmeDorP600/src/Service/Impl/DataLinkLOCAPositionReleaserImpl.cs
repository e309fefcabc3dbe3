/*
 * Fetches the position resource bound to a data id through /Position/GetResourceByDataId, adding
 * Category "LOC" to a copy of the query. The reply is returned as a JToken, or null when the
 * request fails or the reply has another type; both cases are logged as errors and left to the
 * caller.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P600.Service.Impl
{
    [AppService(Name = "DataLinkLOCAPositionReleaser", Type = typeof(IDataLinkLOCAPositionReleaser))]
    public class DataLinkLOCAPositionReleaserImpl : IDataLinkLOCAPositionReleaser
    {
        /// <summary>
        /// 日志工具
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        public JToken GetPosition(JToken param)
        {
            log.Debug("获取通道控制器的位置...");
            JToken positionJToken = null;
            log.Debug("调用资源管理模块获取通道控制器的位置");
            // Working on a deep copy leaves the caller's param unchanged.
            JToken clonedParam = param.DeepClone();
            clonedParam["Category"] = "LOC";
            ServerClient.CreateRequest("/Position/GetResourceByDataId", clonedParam).Success((positionObject) =>
            {
                log.Debug("资源管理模块成功获取通道控制器的位置");
                // Assigned only in the Success callback; otherwise positionJToken keeps its
                // initial null.
                positionJToken = positionObject as JToken;
            }).Error((ex) =>
            {
                log.Error(ex, "资源管理模块未能成功获取通道控制器的位置");
            }).Request();
            if (positionJToken == null)
            {
                log.Error("无法获取通道控制器的位置");
            }
            log.Debug("获取完成");
            return positionJToken;
        }
    }
}
