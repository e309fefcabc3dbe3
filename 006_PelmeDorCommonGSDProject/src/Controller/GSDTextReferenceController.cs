/*
 * Relays text reference operations to the ReferenceService field: adding a reference, deleting by
 * parent text id, and reading by category. Its field type is IGSDTextReferenceService, distinct
 * from the category and file reference services whose fields are also named ReferenceService.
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
    /// GSD文本参考表控制器
    /// </summary>
    [AppController("/Project/GSD/Text", Description = "GSD文本参考表控制器")]
    public class GSDTextReferenceController
    {
        /// <summary>
        /// GSD文本参考表服务
        /// </summary>
        [AppResource("Project.GSDTextReferenceService", Description ="GSD文本参考表服务")]
        public IGSDTextReferenceService ReferenceService;

        /// <summary>
        /// 新增GSD文本参考表
        /// </summary>
        /// <param name="param">GSD文本参考表传输参数</param>
        /// <returns>GSD文本参考表ID或空</returns>
        [AppUri("AddReference", Description = "新增GSD文本参考表")]
        public String AddReference([AppParameter] JToken param)
        {
            return ReferenceService.AddReference(param);
        }

        /// <summary>
        /// 删除GSD文本参考表列表
        /// </summary>
        /// <param name="param">通用参数，格式[文本ID]</param>
        [AppUri("DeleteReferenceByParentId", Description = "删除GSD文本参考表列表")]
        public void DeleteReferenceByParentId([AppParameter()] string param)
        {
            // The endpoint name says parent id while the doc comment gives a list of text ids;
            // either way, the string is passed through unparsed.
            ReferenceService.DeleteReferenceByParentId(param);
        }

        /// <summary>
        /// 获取GSD文本参考表通过种类的id
        /// </summary>
        /// <param name="param">通用参数，种类ID、语种ID</param>
        /// <returns>GSD文本参考表</returns>
        [AppUri("GetReferenceByCategory", Description = "获取GSD文本参考表通过种类的id")]
        public JToken GetReferenceByCategory([AppParameter] JToken param)
        {
            // Per the doc comment, the JToken carries both a category id and a language id.
            return ReferenceService.GetReferenceByCategory(param);
        }
    }
}
