/*
 * Looks up a GSD category in two steps. First the injected reference service turns the parameter
 * into a reference holding FileId and GSDId. Those are sent on the bus to GetCategoryByGSDId, and
 * the category token found there is passed through CategoryService.GetCategory to build the
 * result. Returns null when either lookup finds nothing.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 项目的传输GSD分类B服务实现
    /// </summary>
    [AppService(Name = "Project.TransportGSDCategoryBService", Type = typeof(ITransportGSDCategoryBService))]
    public class TransportGSDCategoryBServiceImpl : ITransportGSDCategoryBService
    {
        /// <summary>
        /// 日志器
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// 获取接口客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;
        /// <summary>
        /// 传输GSD分类引用服务
        /// </summary>
        [AppResource("Project.TransportGSDCategoryReferenceService")]
        public ITransportGSDCategoryReferenceService ReferenceService;
        /// <summary>
        /// 传输GSD分类A服务
        /// </summary>
        [AppResource("Project.TransportGSDCategoryAService")]
        public ITransportGSDCategoryAService CategoryService;

        /// <summary>
        /// 根据引用获取分类
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>操作的结果</returns>
        public JToken GetCategoryByReference(JToken param)
        {
            log.Debug("获取项目的GSD分类...");
            JToken result = null;

            JToken referenceJToken = ReferenceService.GetReferenceByCategory(param);

            // No reference means no category. This case is only logged at debug level, unlike the
            // failed bus lookup below.
            if (referenceJToken is null)
            {
                log.Debug("获取完成");
                return result;
            }

            // The reference's FileId is sent as ParentId, so the category is looked up by its
            // GSDId within that file.
            string parentId = referenceJToken.Value<string>("FileId");
            string gsdId = referenceJToken.Value<string>("GSDId");

            log.Debug("调用数据库模块获取项目的GSD分类");

            JToken categoryJToken = null;
            JToken getCategoryParam = new JObject();
            getCategoryParam["ParentId"] = parentId;
            getCategoryParam["GSDId"] = gsdId;

            ServerClient.CreateRequest("/Project/GSD/GetCategoryByGSDId", getCategoryParam)
                .Success(categoryObject =>
                {
                    log.Debug("数据库模块成功获取项目的GSD分类");

                    // A result that is not a JToken leaves categoryJToken null and ends in the
                    // same null return as a bus error.
                    categoryJToken = categoryObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取项目的GSD分类");
                }).Request();

            if (categoryJToken is null)
            {
                log.Error("无法获取项目的GSD分类");
                log.Debug("获取完成");
                return result;
            }

            // The raw database token is not returned directly; CategoryService.GetCategory decides
            // the final shape.
            result = CategoryService.GetCategory(categoryJToken);

            log.Debug("获取完成");

            return result;
        }
    }
}
