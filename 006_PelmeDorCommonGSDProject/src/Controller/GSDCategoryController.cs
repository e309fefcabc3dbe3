/*
 * Relays GSD category operations to the CategoryService field: adding a category, reading
 * categories for a GSD id, reading a list by id, and deleting either one category or a list. Every
 * method is a one-line pass-through, so validation, id generation and whatever a deletion also
 * removes all live in the service. The CategoryService field is not assigned anywhere in this
 * class; it must be set before any call, or each method throws NullReferenceException.
 */
using Mimevan.Tools.CSS;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.Common.GSD.Project.Service;

namespace PelmeDor.Common.GSD.Project.Controller
{
    /// <summary>
    /// GSD种类控制器
    /// </summary>
    [AppController("/Project/GSD", Description = "GSD种类控制器")]
    public class GSDCategoryController
    {
        /// <summary>
        /// GSD种类服务
        /// </summary>
        [AppResource("Project.GSDCategoryService", Description ="GSD种类服务")]
        public IGSDCategoryService CategoryService;

        /// <summary>
        /// 新增GSD种类
        /// </summary>
        /// <param name="param">GSD种类传输参数</param>
        /// <returns>种类ID或空</returns>
        [AppUri("AddCategory", Description = "新增GSD种类")]
        public String AddCategory([AppParameter] JToken param)
        {
            // The returned string is the service's result as is; the doc comment allows it to be
            // empty, so callers should check it before using it as a category id.
            return CategoryService.AddCategory(param);
        }

        /// <summary>
        /// 获取GSD种类列表通过GSD的id
        /// </summary>
        /// <param name="param">通用参数，格式{"Id":"String","ProjectId":"String"}</param>
        /// <returns>GSD种类列表</returns>
        [AppUri("GetCategoryByGSDId", Description = "获取GSD种类列表通过GSD的id")]
        public JToken GetCategoryByGSDId([AppParameter] JToken param)
        {
            return CategoryService.GetCategoryByGSDId(param);
        }

        /// <summary>
        /// 删除GSD种类列表
        /// </summary>
        /// <param name="param">通用参数，格式[相对应的模块ID]</param>
        [AppUri("DeleteCategoryList", Description = "删除GSD种类列表")]
        public void DeleteCategoryList([AppParameter()] string param)
        {
            // The list arrives as a single string rather than a JArray; any splitting or JSON
            // parsing of it happens inside the service.
            CategoryService.DeleteCategoryList(param);
        }

        /// <summary>
        /// 删除GSD种类 (called by Project.DataLinkGSDCategoryBService for each category of a deleted file)
        /// </summary>
        /// <param name="param">种类ID</param>
        [AppUri("DeleteCategory", Description = "删除GSD种类")]
        public void DeleteCategory([AppParameter()] string param)
        {
            CategoryService.DeleteCategory(param);
        }

        /// <summary>
        /// 获取种类列表
        /// </summary>
        /// <param name="param">通用参数，id</param>
        /// <returns>GSD种类列表</returns>
        [AppUri("GetCategoryList", Description = "获取种类列表")]
        public JArray GetCategoryList([AppParameter]string param)
        {
            return CategoryService.GetCategoryList(param);
        }
    }
}
