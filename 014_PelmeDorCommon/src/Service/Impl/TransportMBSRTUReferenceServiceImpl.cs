/*
 * Sends an edited MBS RTU reference to the database module at
 * "/MBS/RTU/UpdateReferenceByParentId". The param token is the request body, and no value is
 * returned.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "TransportMBSRTUReferenceService", Type = typeof(ITransportMBSRTUReferenceService))]
    public class TransportMBSRTUReferenceServiceImpl : ITransportMBSRTUReferenceService
    {
        /// <summary>
        /// 服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 修改引用
        /// </summary>
        /// <param name="param">MBSRTU引用</param>
        public void UpdateReferenceByParentId(JToken param)
        {
            log.Debug("修改MBSRTU引用...");

            //调用数据库模块修改引用
            log.Debug("调用数据库模块修改MBSRTU引用");
            // The Error handler writes only to the log, so a failed update does not reach the
            // caller, and the completion line is still written.
            ServerClient.CreateRequest("/MBS/RTU/UpdateReferenceByParentId", param)
                .Success((_) =>
                {
                    log.Debug("数据库模块成功修改MBSRTU引用");
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功修改MBSRTU引用");
                })
                .Request();

            log.Debug("修改完成");
        }
    }
}
