/*
 * Forwards MBS protocol changes to the database module through the event server client.
 * AddProtocol posts the protocol JSON to "/MBS/AddProtocol", and DeleteProtocolByParentId posts a
 * parent id to "/MBS/DeleteProtocolByParentId". Both methods return nothing and only log the
 * outcome.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkMBSProtocolService", Type = typeof(IDataLinkMBSProtocolService))]
    public class DataLinkMBSProtocolServiceImpl : IDataLinkMBSProtocolService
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
        /// <param name="param">MBS协议</param>
        public void AddProtocol(JToken param)
        {
            log.Debug("添加MBS协议...");

            //调用数据库模块添加协议
            log.Debug("调用数据库模块添加MBS协议");
            // The callbacks are chained before Request(). A failure is only written to the log, so
            // the method returns normally and the caller has no way to see that the protocol was
            // not stored.
            ServerClient.CreateRequest("/MBS/AddProtocol", param)
                .Success((_) =>
                {
                    log.Debug("数据库模块成功添加MBS协议");
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功添加MBS协议");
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
            log.Debug("删除MBS协议...");

            //调用数据库模块删除协议
            log.Debug("调用数据库模块删除MBS协议");
            // The bare parent id string is the request body. Any reply is ignored, and the
            // completion message below is logged whether or not the deletion succeeded.
            ServerClient.CreateRequest("/MBS/DeleteProtocolByParentId", param)
                .Success((_) =>
                {
                    log.Debug("数据库模块成功删除MBS协议");
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功删除MBS协议");
                })
                .Request();

            log.Debug("删除完成");
        }
    }
}
