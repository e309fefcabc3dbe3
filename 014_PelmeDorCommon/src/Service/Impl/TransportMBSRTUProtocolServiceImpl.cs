/*
 * Sends an edited MBS RTU protocol to the database module at "/MBS/RTU/UpdateProtocolByParentId".
 * The param token is passed as the body, and the reply is not used.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "TransportMBSRTUProtocolService", Type = typeof(ITransportMBSRTUProtocolService))]
    public class TransportMBSRTUProtocolServiceImpl : ITransportMBSRTUProtocolService
    {
        /// <summary>
        /// 服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 修改协议
        /// </summary>
        /// <param name="param">MBSRTU协议</param>
        public void UpdateProtocolByParentId(JToken param)
        {
            log.Debug("修改MBSRTU协议...");

            //调用数据库模块修改协议
            log.Debug("调用数据库模块修改MBSRTU协议");
            // Handlers are attached before Request(). A failure is only logged, so the method
            // returns normally and the completion message follows in every case.
            ServerClient.CreateRequest("/MBS/RTU/UpdateProtocolByParentId", param)
                .Success((_) =>
                {
                    log.Debug("数据库模块成功修改MBSRTU协议");
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功修改MBSRTU协议");
                })
                .Request();
            log.Debug("修改完成");
        }
    }
}
