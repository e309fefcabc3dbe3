/*
 * Sends one /Position/FreeResource request with the given string as its body and only logs the
 * outcome. Failures are logged and neither rethrown nor returned, so a caller cannot tell whether
 * the position was freed.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P600.Service.Impl
{
    [AppService(Name = "DataLinkLOCBPositionReleaser", Type = typeof(IDataLinkLOCBPositionReleaser))]
    public class DataLinkLOCBPositionReleaserImpl : IDataLinkLOCBPositionReleaser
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
        public void FreePosition(string param)
        {
            log.Debug("释放内存分组的位置...");
            log.Debug("调用资源管理模块释放内存分组的位置");
            // The string is sent as is, with no Category added, unlike the lookup in
            // DataLinkLOCAPositionReleaserImpl.
            ServerClient.CreateRequest("/Position/FreeResource", param).Success((_) =>
            {
                log.Debug("资源管理模块成功释放内存分组的位置");
            }).Error((ex) =>
            {
                log.Error(ex, "资源管理模块未能成功释放内存分组的位置");
            }).Request();
            log.Debug("释放完成");
        }
    }
}
