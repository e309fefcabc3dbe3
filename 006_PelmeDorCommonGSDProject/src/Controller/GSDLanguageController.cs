/*
 * Relays category text table operations to the LanguageService field: adding an entry, listing by
 * category id, reading by category through a JToken object, and deleting. Every method is one call
 * with no checks. The field must be set before use, or each call throws NullReferenceException.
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
	/// GSD种类文本表控制器
	/// </summary>
	[AppController("/Project/GSD", Description ="GSD种类文本表控制器")]
    public class GSDLanguageController
    {
        /// <summary>
        /// GSD种类文本表服务
        /// </summary>
        [AppResource("Project.GSDLanguageService", Description ="GSD种类文本表服务")]
        public IGSDLanguageService LanguageService;

        /// <summary>
        /// 新增GSD种类文本表
        /// </summary>
        /// <param name="param">GSD种类文本表传输参数</param>
        /// <returns>GSD种类文本表ID或空</returns>
        [AppUri("AddLanguage", Description = "新增GSD种类文本表")]
        public String AddLanguage([AppParameter] JToken param)
        {
            return LanguageService.AddLanguage(param);
        }

        /// <summary>
        /// 获取GSD种类文本表
        /// </summary>
        /// <param name="param">通用参数，种类ID</param>
        /// <returns>GSD种类文本表列表</returns>
        [AppUri("GetLanguageList", Description = "获取GSD种类文本表")]
        public JArray GetLanguageList([AppParameter]string param)
        {
            // GetLanguageList and GetLanguageByCategory both select by category, but the first
            // takes a bare id string and returns a JArray, while the second takes a JToken object
            // and returns a JToken.
            return LanguageService.GetLanguageList(param);
        }

        /// <summary>
        /// 获取GSD种类文本表列表通过种类的Id
        /// </summary>
        /// <param name="param">通用参数{"Id":"String"}</param>
        /// <returns>GSD种类文本表列表</returns>
        [AppUri("GetLanguageByCategory", Description = "获取GSD种类文本表列表通过种类的Id")]
        public JToken GetLanguageByCategory([AppParameter] JToken param)
        {
            return LanguageService.GetLanguageByCategory(param);
        }

        /// <summary>
        /// 删除GSD种类文本表
        /// </summary>
        /// <param name="param">通用参数，格式[种类ID]</param>
        [AppUri("DeleteLanguage", Description = "删除GSD种类文本表")]
        public void DeleteLanguage([AppParameter()] string param)
        {
            // The argument is one string holding a list of category ids per the doc comment; it is
            // not split here.
            LanguageService.DeleteLanguage(param);
        }
    }
}
