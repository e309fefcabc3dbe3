/*
 * Deletes GSD categories together with their text references through the event server.
 * DeleteCategoryList asks "/GSD/GetCategoryList" for the categories matching param and passes each
 * element to DeleteCategory. DeleteCategory first removes the text references whose parent is the
 * category's Id, then posts that Id to "/GSD/DeleteCategory". Failures reported to the Error
 * callbacks are only logged, so the loop goes on with the next category.
 */
using NLog;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

using Newtonsoft.Json.Linq;

using PelmeDor.Common.GSD.Service;

namespace PelmeDor.Common.GSD.Service.Impl
{
    [AppService(Name = "DataLinkGSDCategoryBService", Type = typeof(IDataLinkGSDCategoryBService))]
    public class DataLinkGSDCategoryBServiceImpl : IDataLinkGSDCategoryBService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("DataLinkGSDTextReferenceBService")]
        public IDataLinkGSDTextReferenceBService TextReferenceService;

        public void DeleteCategoryList(string param)
        {
            log.Debug("删除GSD分类列表...");
            {
                log.Debug("调用数据库模块获取需要删除的GSD分类列表");
                // Left null if the query fails or its result is not a JArray; in that case, and
                // for an empty array, nothing is deleted.
                var categoryJArray = null as JArray;
                ServerClient.CreateRequest("/GSD/GetCategoryList", param).
                    Success(delegate (dynamic categoryListObject)
                    {
                        log.Debug("数据库模块成功获取需要删除的GSD分类列表");
                        categoryJArray = categoryListObject as JArray;
                    }).
                    Error(delegate (System.Exception ex)
                    {
                        log.Error(ex, "数据库模块未能成功获取需要删除的GSD分类列表");
                    }).
                    Request();
                if (categoryJArray != null && categoryJArray.Count > 0)
                    foreach (var categoryJToken in categoryJArray)
                        DeleteCategory(categoryJToken);
            }
            log.Debug("删除完成");
        }

        public void DeleteCategory(JToken param)
        {
            log.Debug("删除GSD分类...");
            // This Id is both the parent key of the category's text references and the key of the
            // category row itself.
            var id = param.Value<string>("Id");
            // The references go first, keyed by the same id. They are removed even if the category
            // deletion below then fails.
            TextReferenceService.DeleteReferenceByParentId(id);
            log.Debug("调用数据库模块删除GSD分类");
            ServerClient.CreateRequest("/GSD/DeleteCategory", id).
                Success(delegate (dynamic _)
                {
                    log.Debug("数据库模块成功删除GSD分类");
                }).
                Error(delegate (System.Exception ex)
                {
                    log.Error(ex, "数据库模块未能成功删除GSD分类");
                }).
                Request();
            log.Debug("删除完成");
        }
    }
}
