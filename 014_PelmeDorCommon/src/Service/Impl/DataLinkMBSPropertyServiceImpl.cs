/*
 * Forwards MBS property changes to the database module through the event server client.
 * AddProperty sends the property JSON to "/MBS/AddProperty", and DeletePropertyByParentId sends a
 * parent id to "/MBS/DeletePropertyByParentId". Neither method returns data: each one attaches
 * logging callbacks and then sends the request.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkMBSPropertyService", Type = typeof(IDataLinkMBSPropertyService))]
    public class DataLinkMBSPropertyServiceImpl : IDataLinkMBSPropertyService
    {
        /// <summary>
        /// 服务器客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// A single static NLog logger, named after this class, is shared by every instance.
        /// </summary>
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 添加属性
        /// </summary>
        /// <param name="param">MBS属性</param>
        public void AddProperty(JToken param)
        {
            log.Debug("添加MBS属性...");

            //调用数据库模块添加属性
            log.Debug("调用数据库模块添加MBS属性");
            // The Success and Error handlers are attached before Request() sends the request. The
            // Error handler only logs, so a failure it reports does not reach the caller, and
            // "添加完成" is logged either way.
            ServerClient.CreateRequest("/MBS/AddProperty", param)
                .Success((_) =>
                {
                    log.Debug("数据库模块成功添加MBS属性");
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功添加MBS属性");
                })
                .Request();

            log.Debug("添加完成");
        }

        /// <summary>
        /// 删除属性
        /// </summary>
        /// <param name="param">父级编号</param>
        public void DeletePropertyByParentId(string param)
        {
            log.Debug("删除MBS属性...");

            //调用数据库模块删除属性
            log.Debug("调用数据库模块删除MBS属性");
            // The parent id string is the whole request body, and the reply value is discarded, as
            // in AddProperty.
            ServerClient.CreateRequest("/MBS/DeletePropertyByParentId", param)
                .Success((_) =>
                {
                    log.Debug("数据库模块成功删除MBS属性");
                })
                .Error((ex) =>
                {
                    log.Error(ex, "数据库模块未能成功删除MBS属性");
                })
                .Request();

            log.Debug("删除完成");
        }
    }
}
