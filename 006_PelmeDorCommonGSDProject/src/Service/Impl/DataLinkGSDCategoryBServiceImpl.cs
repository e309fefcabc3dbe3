/*
 * Removes a project's GSD categories under a parent. The list method fetches the categories
 * through ServerClient and passes each one to the single-item method. That method first removes
 * the category's text references through the text-reference B service and then deletes the
 * category record. Lookup and delete failures are only logged, so the methods return normally even
 * when nothing was deleted.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// GSD分类B程序服务实现
    /// </summary>
    [AppService(Name = "Project.DataLinkGSDCategoryBService", Type = typeof(IDataLinkGSDCategoryBService))]
    public class DataLinkGSDCategoryBServiceImpl: IDataLinkGSDCategoryBService
    {
        /// <summary>
        /// CSS交换件客户端接口
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// GSD文本引用B程序服务
        /// </summary>
        [AppResource("Project.DataLinkGSDTextReferenceBService")]
        public IDataLinkGSDTextReferenceBService TextReferenceService;

        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region IDataLinkGSDCategoryBService 成员

        /// <summary>
        /// 删除项目的GSD分类列表
        /// </summary>
        /// <param name="param">分类父编号</param>
        public void DeleteCategoryList(string param)
        {
            log.Debug("删除项目的GSD分类列表...");

            //调用数据库模块获取需要删除的项目的GSD分类列表
            log.Debug("调用数据库模块获取需要删除的项目的GSD分类列表");
            JArray categoryJArray = null;
            this.ServerClient.CreateRequest("/Project/GSD/GetCategoryList", param).Success((categoryListObject) =>
            {
                log.Debug("数据库模块成功获取需要删除的项目的GSD分类列表");
                // Anything other than a JArray, or a failed request, leaves this null and ends the
                // method.
                categoryJArray = categoryListObject as JArray;
            }).Error((ex) =>
            {
                log.Error(ex, "数据库模块未能成功获取需要删除的项目的GSD分类列表");
            }).Request();

            //如果GSD分类列表为空，不需要再删除
            if (categoryJArray == null)
            {
                log.Debug("删除完成");
                return;
            }

            //如果分类列表不为空，遍历列表删除
            if (categoryJArray.Count >= 1)
            {
                foreach (JToken category in categoryJArray)
                {
                    // Each item is handed over whole, and DeleteCategory reads only its Id field.
                    // A failure on one category does not stop the rest.
                    DeleteCategory(category);
                }
            }

            log.Debug("删除完成");
        }

        /// <summary>
        /// 删除项目的GSD分类
        /// </summary>
        /// <param name="param">GSD分类</param>
        public void DeleteCategory(JToken param)
        {
            log.Debug("删除项目的GSD分类...");

            // A missing Id gives null, which is still passed to both the reference deletion and
            // the category deletion.
            string categoryId = param.Value<string>("Id");

            //调用文本的引用服务删除需要删除的名称和信息的文本引用
            this.TextReferenceService.DeleteReferenceByParentId(categoryId);

            //调用数据库模块删除项目的GSD分类
            log.Debug("调用数据库模块删除项目的GSD分类");
            // The category delete is sent only after the reference deletion has returned, so
            // references go before the record they point to.
            this.ServerClient.CreateRequest("/Project/GSD/DeleteCategory", categoryId).Success((_) =>
            {
                log.Debug("数据库模块成功删除项目的GSD分类");
            }).Error((ex) =>
            {
                log.Error(ex, "数据库模块未能成功删除项目的GSD分类");
            }).Request();

            log.Debug("删除完成");
        }
        #endregion
    }
}
