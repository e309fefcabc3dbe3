/*
 * Stores GSD categories through the event server and links each new category to its name and info
 * texts. AddCategoryList walks a JSON array and hands each element, with the shared ParentId and
 * FileId parameters, to AddCategory. AddCategory posts the category to "/GSD/AddCategory" and
 * reads the new id from the Success callback. Only when an id came back does it register text
 * references through the text reference service, because those references need that id as their
 * parent.
 */
using NLog;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

using Newtonsoft.Json.Linq;

using PelmeDor.Common.GSD.Service;

namespace PelmeDor.Common.GSD.Service.Impl
{
    [AppService(Name = "DataLinkGSDCategoryAService", Type = typeof(IDataLinkGSDCategoryAService))]
    public class DataLinkGSDCategoryAServiceImpl : IDataLinkGSDCategoryAService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Carries the database request for each category added by this class.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("DataLinkGSDTextReferenceAService")]
        public IDataLinkGSDTextReferenceAService TextReferenceService;

        public void AddCategoryList(JToken addCategoryListParam, JArray categoryJArray)
        {
            log.Debug("添加GSD分类列表...");
            // A null or empty array adds nothing. ParentId and FileId from addCategoryListParam
            // are reused for every element, so all categories added in one call share the same
            // parent and file.
            if (categoryJArray != null && categoryJArray.Count > 0)
                foreach (var categoryJToken in categoryJArray)
                    AddCategory(addCategoryListParam, categoryJToken);
            log.Debug("添加完成");
        }

        public string AddCategory(JToken addCategoryParam, JToken categoryJToken)
        {
            log.Debug("添加GSD分类...");
            // Stays null unless the Success callback runs and delivers a string. A failed request
            // or a non-string result leaves it null, and the method then returns null.
            var categoryId = null as string;
            var parentId = addCategoryParam.Value<string>("ParentId");
            var fileId = addCategoryParam.Value<string>("FileId");
            var gsdId = categoryJToken.Value<string>("GSDId");
            var textId = categoryJToken.Value<string>("TextId");
            var infoTextId = categoryJToken.Value<string>("InfoTextId");
            log.Debug("调用数据库模块添加GSD分类");
            // Only ParentId, GSDId, TextId and InfoTextId are posted; FileId is held back for the
            // text references below.
            JToken postJToken = new JObject();
            postJToken["ParentId"] = parentId;
            postJToken["GSDId"] = gsdId;
            postJToken["TextId"] = textId;
            postJToken["InfoTextId"] = infoTextId;
            ServerClient.CreateRequest("/GSD/AddCategory", postJToken).
                Success(delegate (dynamic categoryIdObject)
                {
                    log.Debug("数据库模块成功添加GSD分类");
                    categoryId = categoryIdObject as string;
                }).
                Error(delegate (System.Exception ex)
                {
                    log.Error(ex, "数据库模块未能成功添加GSD分类");
                }).
                Request();
            if (string.IsNullOrEmpty(categoryId))
            {
                log.Error("无法添加GSD分类");
            }
            else
            {
                // Each non-empty text id becomes its own reference under the new category. For
                // example, TextId "T1" with an empty InfoTextId yields one reference with Category
                // "Name" and none with Category "Info".
                if(!string.IsNullOrEmpty(textId))
                {
                    JToken addReferenceParam = new JObject();
                    addReferenceParam["ParentId"] = categoryId;
                    addReferenceParam["FileId"] = fileId;
                    addReferenceParam["Category"] = "Name";
                    addReferenceParam["TextId"] = textId;
                    TextReferenceService.AddReference(addReferenceParam);
                }
                if(!string.IsNullOrEmpty(infoTextId))
                {
                    JToken addReferenceParam = new JObject();
                    addReferenceParam["ParentId"] = categoryId;
                    addReferenceParam["FileId"] = fileId;
                    addReferenceParam["Category"] = "Info";
                    addReferenceParam["TextId"] = infoTextId;
                    TextReferenceService.AddReference(addReferenceParam);
                }
            }
            log.Debug("添加完成");
            // Returns the new category id, or null when the category could not be added.
            return categoryId;
        }
    }
}
