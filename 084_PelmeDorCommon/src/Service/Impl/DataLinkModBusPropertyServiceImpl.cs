/*
 * Forwards ModBus property changes to the database module through the injected event server
 * client. One method sends a JSON payload to add properties, and the other sends a parent id
 * string to delete them. Each builds a request, attaches success and error callbacks that only
 * write to the log, and sends it with Request(). Neither method returns anything about the outcome
 * to its caller.
 */
using System.Windows.Forms;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// DataLinkModBusPropertyService服务
    /// </summary>
    [AppService(Name = "DataLinkModBusPropertyService", Type = typeof(IDataLinkModBusPropertyService))]
    public class DataLinkModBusPropertyServiceImpl : IDataLinkModBusPropertyService
    {
        // 日志
        static NLog.Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// /服务端客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        public void AddProperty(JToken param)
        {
            log.Debug("添加ModBus属性...");

            log.Debug("调用数据库模块添加ModBus属性");
            // The JSON payload is forwarded exactly as given, with no checks of its shape or
            // content here.
            ServerClient.CreateRequest("/ModBus/AddProperty", param)
                .Success(_ =>
                {
                    log.Debug("数据库模块成功添加ModBus属性");
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功添加ModBus属性");
                }).Request();

            log.Debug("添加完成");
        }

        public void DeletePropertyByParentId(string param)
        {
            log.Debug("删除ModBus属性...");

            log.Debug("调用数据库模块删除ModBus属性");
            // The parent id string is sent as is, and a null or empty id is not rejected here.
            ServerClient.CreateRequest("/ModBus/DeletePropertyByParentId", param)
                .Success(_ =>
                {
                    log.Debug("数据库模块成功删除ModBus属性");
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功删除ModBus属性");
                }).Request();

            log.Debug("删除完成");
        }
    }
}
