/*
 * Forwards MBS RTU reference changes to the database module under "/MBS/RTU/". AddReference sends
 * the reference JSON, and DeleteReferenceByParentId sends a parent id. Both return nothing, and
 * their only visible effect here is logging.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkMBSRTUReferenceService", Type = typeof(IDataLinkMBSRTUReferenceService))]
    public class DataLinkMBSRTUReferenceServiceImpl : IDataLinkMBSRTUReferenceService
    {
        /// <summary>
        /// 服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 添加引用
        /// </summary>
        /// <param name="param">MBSRTU引用</param>
        public void AddReference(JToken param)
        {
            log.Debug("添加MBSRTU引用...");

            //调用数据库模块添加引用
            log.Debug("调用数据库模块添加MBSRTU引用");
            // The handlers are set before Request() sends the call. Because the Error handler only
            // logs, the caller gets no sign of a failed insert, and "添加完成" is written regardless.
            ServerClient.CreateRequest("/MBS/RTU/AddReference", param)
                .Success((_) =>
                {
                    log.Debug("数据库模块成功添加MBSRTU引用");
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功添加MBSRTU引用");
                })
                .Request();

            log.Debug("添加完成");
        }

        /// <summary>
        /// 删除引用
        /// </summary>
        /// <param name="param">父级编号</param>
        public void DeleteReferenceByParentId(string param)
        {
            log.Debug("删除MBSRTU引用...");

            //调用数据库模块删除引用
            log.Debug("调用数据库模块删除MBSRTU引用");
            // The parent id string is the whole request body, and the reply value is not used. A
            // failed delete is recorded only by the error log line.
            ServerClient.CreateRequest("/MBS/RTU/DeleteReferenceByParentId", param)
                .Success((_) =>
                {
                    log.Debug("数据库模块成功删除MBSRTU引用");
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功删除MBSRTU引用");
                })
                .Request();

            log.Debug("删除完成");
        }
    }
}
