/*
 * Routes category requests under /GSD to the GSDCategoryService resource. Adding from a JToken
 * returns a string, and deletion takes one string either for a single category or for a list.
 * Lookups return one JToken by GSD id or a JArray for a string parameter. Each method is a single
 * pass-through call, so all validation, storage and id generation happen in the service.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.GSD.Controller
{
    /// <summary>
    /// 通过Category获取Category的配置数据
    /// </summary>
    [AppController("/GSD")]
    public class GSDCategoryController
    {
        /// <summary>
        /// Category服务
        /// </summary>
        [AppResource("GSDCategoryService")]
        public Service.IGSDCategoryService CategoryService;

        /// <summary>
        /// 添加Category
        /// </summary>
        [AppUri("AddCategory")]
        public String AddCategory([AppParameter] JToken param)
        {
            return CategoryService.AddCategory(param);
        }

        /// <summary>
        /// 删除Category
        /// </summary>
        [AppUri("DeleteCategory")]
        public void DeleteCategory([AppParameter] String param)
        {
            CategoryService.DeleteCategory(param);
        }

        /// <summary>
        /// 删除一堆Category
        /// </summary>
        [AppUri("DeleteCategoryList")]
        public void DeleteCategoryList([AppParameter] String param)
        {
            // The whole list arrives as one string, so the service alone decides how that string
            // is split into categories.
            CategoryService.DeleteCategoryList(param);
        }

        /// <summary>
        /// 通过GSDId获取Category
        /// </summary>
        [AppUri("GetCategoryByGSDId")]
        public JToken GetCategoryByGSDId([AppParameter] JToken param)
        {
            return CategoryService.GetCategoryByGSDId(param);
        }

        /// <summary>
        /// 获取Category列表
        /// </summary>
        [AppUri("GetCategoryList")]
        public JArray GetCategoryList([AppParameter] String param)
        {
            return CategoryService.GetCategoryList(param);
        }
    }
}
