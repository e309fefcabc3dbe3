/*
 * Fetches a GSD category reference by forwarding the JSON parameter unchanged to the event
 * server's GetReferenceByCategory route and returning the reply.
 */
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 传输GSD分类引用服务
    /// </summary>
    [AppService(Name = "Project.TransportGSDCategoryReferenceService", Type = typeof(ITransportGSDCategoryReferenceService))]
    public class TransportGSDCategoryReferenceServiceImpl : ITransportGSDCategoryReferenceService
    {
        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 事件服务链接器对象
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 根据分类获取GSD分类引用项
        /// </summary>
        public JToken GetReferenceByCategory(JToken param)
        {
            log.Debug("获取项目的GSD分类引用...");

            // Stays null if the request fails or the reply is not a JToken, so callers cannot tell
            // a failure from no match.
            JToken referenceJToken = null;

            log.Debug("调用数据库模块获取项目的GSD分类引用");
            ServerClient.CreateRequest("/Project/GSD/Category/GetReferenceByCategory", param)
                .Success(referenceObject =>
                {
                    log.Debug("数据库模块成功获取项目的GSD分类引用");
                    // The as cast leaves the result null, rather than throwing, when the reply is
                    // of another type.
                    referenceJToken = referenceObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取项目的GSD分类引用");
                })
                .Request();

            log.Debug("获取完成");
            return referenceJToken;
        }
    }
}
