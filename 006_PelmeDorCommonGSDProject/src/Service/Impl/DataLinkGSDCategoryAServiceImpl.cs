/*
 * Stores a project's GSD categories. The list method numbers each entry by its position and passes
 * it to the single-item method. That method writes the category through ServerClient and then
 * registers up to two text references for it through the text-reference A service. A category's
 * TextId becomes a reference labelled "Name" and its InfoTextId one labelled "Info", both parented
 * by the new category Id and carrying the FileId from the caller's parameter. Database failures
 * are logged, not thrown, and a category that fails to save gets no references.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// GSD分类A程序服务实现
    /// </summary>
    [AppService(Name = "Project.DataLinkGSDCategoryAService", Type = typeof(IDataLinkGSDCategoryAService))]
    public class DataLinkGSDCategoryAServiceImpl: IDataLinkGSDCategoryAService
    {
        /// <summary>
        /// CSS交换件客户端接口
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// GSD文本引用A程序服务
        /// </summary>
        [AppResource("Project.DataLinkGSDTextReferenceAService")]
        public IDataLinkGSDTextReferenceAService TextReferenceService;

        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region IDataLinkGSDCategoryAService 成员

        /// <summary>
        /// 添加项目的GSD分类列表
        /// </summary>
        /// <param name="addCategoryListParam">分类父编号、文件编号</param>
        /// <param name="categoryJArray">GSD分类类型列表</param>
        public void AddCategoryList(JToken addCategoryListParam, JArray categoryJArray)
        {
            log.Debug("添加项目的GSD分类列表...");
            // A null or an empty array is a no-op; both cases return before any numbering happens.
            if (categoryJArray == null)
            {
                log.Debug("添加完成");
                return;
            }

            //如果分类列表为空，不需要再添加
            if (categoryJArray.Count < 1)
            {
                log.Debug("添加完成");
                return;
            }

            // Order numbers are zero-based and follow array order: three categories get
            // OrderNumber 0, 1 and 2.
            int currentOrderNumber = 0;

            //遍历列表添加
            foreach (JToken categoryJToken in categoryJArray)
            {
                // This writes into the caller's own array items, so the numbers stay on the input
                // after the call.
                categoryJToken["OrderNumber"] = currentOrderNumber;
                // AddCategory's returned Id is discarded here, and a failed item does not stop the
                // loop.
                currentOrderNumber++;
                //调用分类添加方法添加
                AddCategory(addCategoryListParam, categoryJToken);
            }

            log.Debug("添加完成");
        }

        /// <summary>
        /// 添加项目的GSD分类
        /// </summary>
        /// <param name="addCategoryParam">分类父编号、文件编号</param>
        /// <param name="categoryJToken">GSD分类</param>
        /// <returns>分类标识</returns>
        public string AddCategory(JToken addCategoryParam, JToken categoryJToken)
        {
            log.Debug("添加项目的GSD分类...");

            string categoryId = null;

            string parentId = addCategoryParam.Value<string>("ParentId");
            string fileId = addCategoryParam.Value<string>("FileId");
            string gsdId = categoryJToken.Value<string>("GSDId");
            string textId = categoryJToken.Value<string>("TextId");
            string infoTextId = categoryJToken.Value<string>("InfoTextId");
            // AddCategoryList normally sets OrderNumber just before this call; a direct caller has
            // to supply it.
            int orderNumber = categoryJToken.Value<int>("OrderNumber");

            //调用数据库模块添加项目的GSD分类
            log.Debug("调用数据库模块添加项目的GSD分类");
           // Only these five fields go into the category record; FileId is kept back for the text
           // references below.
           JToken addCategoryParams = new JObject();
           addCategoryParams["ParentId"] = parentId;
           addCategoryParams["GSDId"] = gsdId;
           addCategoryParams["TextId"] = textId;
           addCategoryParams["InfoTextId"] = infoTextId;
           addCategoryParams["OrderNumber"] = orderNumber;
           this.ServerClient.CreateRequest("/Project/GSD/AddCategory", addCategoryParams).Success((categoryIdObject) =>
            {
                log.Debug("数据库模块成功添加项目的GSD分类");
                categoryId = categoryIdObject as string;
            }).Error((ex) =>
            {
                log.Error(ex, "数据库模块未能成功添加项目的GSD分类");
            }).Request();

            // Returning the null or empty Id here skips both reference writes, since they need the
            // category as their parent.
            if (string.IsNullOrEmpty(categoryId))
            {
                log.Error("无法添加项目的GSD分类");
                log.Debug("添加完成");
                return categoryId;
            }

            // A missing or empty TextId skips the Name reference; the Info reference below is
            // decided on its own.
            if (!string.IsNullOrEmpty(textId))
            {
                //调用引用服务添加名称
                JToken referenceParam = new JObject();
                referenceParam["ParentId"] = categoryId;
                referenceParam["FileId"] = fileId;
                referenceParam["Category"] = "Name";
                referenceParam["TextId"] = textId;
                this.TextReferenceService.AddReference(referenceParam);
            }

            if (!string.IsNullOrEmpty(infoTextId))
            {
                //调用引用服务添加信息
                JToken referenceParam = new JObject();
                referenceParam["ParentId"] = categoryId;
                referenceParam["FileId"] = fileId;
                referenceParam["Category"] = "Info";
                referenceParam["TextId"] = infoTextId;
                this.TextReferenceService.AddReference(referenceParam);
            }

            log.Debug("添加完成");
            return categoryId;
        }
        #endregion
    }
}
