/*
 * Looks up a category by way of a reference record. GetCategoryByReference asks the reference
 * service for the reference matching param, then uses its FileId and GSDId to fetch the category
 * from "/GSD/GetCategoryByGSDId". The result goes to the category service, which adds the Name and
 * Info texts. The method returns null when no reference is found, when the fetch fails, or when
 * the result is not a JToken.
 */
using NLog;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

using Newtonsoft.Json.Linq;

using PelmeDor.Common.GSD.Service;

namespace PelmeDor.Common.GSD.Service.Impl
{
    [AppService(Name = "TransportGSDCategoryBService", Type = typeof(ITransportGSDCategoryBService))]
    public class TransportGSDCategoryBServiceImpl : ITransportGSDCategoryBService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("TransportGSDCategoryReferenceService")]
        public ITransportGSDCategoryReferenceService ReferenceService;

        [AppResource("TransportGSDCategoryAService")]
        public ITransportGSDCategoryAService CategoryService;

        public JToken GetCategoryByReference(JToken param)
        {
            log.Debug("获取GSD分类...");
            var categoryJToken = null as JToken;
            {
                var referenceJToken = ReferenceService.GetReferenceByCategory(param);
                if (referenceJToken != null)
                {
                    // The reference's FileId is sent as ParentId, so the category is looked up by
                    // its GSDId within that file.
                    var fileId = referenceJToken.Value<string>("FileId");
                    var gsdId = referenceJToken.Value<string>("GSDId");
                    log.Debug("调用数据库模块获取GSD分类");
                    var categoryJObject = null as JToken;
                    JToken postJToken = new JObject();
                    postJToken["ParentId"] = fileId;
                    postJToken["GSDId"] = gsdId;
                    ServerClient.CreateRequest("/GSD/GetCategoryByGSDId", postJToken).
                        Success(delegate (dynamic categoryObject)
                        {
                            log.Debug("数据库模块成功获取GSD分类");
                            categoryJObject = categoryObject as JToken;
                        }).
                        Error(delegate (System.Exception ex)
                        {
                            log.Error(ex, "数据库模块未能成功获取GSD分类");
                        }).
                        Request();
                    // A missing reference returns null without an extra log entry, while a failed
                    // category fetch is also logged here before null is returned.
                    if (categoryJObject == null)
                    {
                        log.Error("无法获取GSD分类");
                    }
                    else
                    {
                        categoryJToken = CategoryService.GetCategory(categoryJObject);
                    }
                }
            }
            log.Debug("获取完成");
            // Either null or the enriched copy built by CategoryService.GetCategory.
            return categoryJToken;
        }
    }
}
