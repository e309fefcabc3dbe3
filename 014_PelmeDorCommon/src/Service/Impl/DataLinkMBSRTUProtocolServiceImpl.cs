/*
 * Forwards MBS RTU protocol changes to the database module. It differs from the plain MBS protocol
 * service only in its paths, which start with "/MBS/RTU/". AddProtocol sends the protocol JSON,
 * and DeleteProtocolByParentId sends a parent id. Neither returns data.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkMBSRTUProtocolService", Type = typeof(IDataLinkMBSRTUProtocolService))]
    public class DataLinkMBSRTUProtocolServiceImpl : IDataLinkMBSRTUProtocolService
    {
        /// <summary>
        /// 服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 添加协议
        /// </summary>
        /// <param name="param">MBSRTU协议</param>
        public void AddProtocol(JToken param)
        {
            log.Debug("添加MBSRTU协议...");

            //调用数据库模块添加协议
            log.Debug("调用数据库模块添加MBSRTU协议");
            // Both handlers are registered before Request() is called. The Error handler only
            // logs, so a failed insert is not reported to the caller, and "添加完成" follows in every
            // case.
            ServerClient.CreateRequest("/MBS/RTU/AddProtocol", param)
                .Success((_) =>
                {
                    log.Debug("数据库模块成功添加MBSRTU协议");
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功添加MBSRTU协议");
                })
                .Request();

            log.Debug("添加完成");
        }

        /// <summary>
        /// 删除协议
        /// </summary>
        /// <param name="param">父级编号</param>
        public void DeleteProtocolByParentId(string param)
        {
            log.Debug("删除MBSRTU协议...");

            //调用数据库模块删除协议
            log.Debug("调用数据库模块删除MBSRTU协议");
            // The parent id string is sent as the entire body, and the reply is discarded. A
            // failure shows up only in the error log.
            ServerClient.CreateRequest("/MBS/RTU/DeleteProtocolByParentId", param)
                .Success((_) =>
                {
                    log.Debug("数据库模块成功删除MBSRTU协议");
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功删除MBSRTU协议");
                })
                .Request();

            log.Debug("删除完成");
        }
    }
}
