/*
 * Relays category reference operations (add, delete a list by category id, and read by category)
 * to the ReferenceService field. Nothing is checked or transformed here. The field must be set
 * before any call, or each method throws NullReferenceException.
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
    /// GSD种类参考表控制器
    /// </summary>
    [AppController("/Project/GSD/Category", Description = "GSD种类参考表控制器")]
    public class GSDCategoryReferenceController
    {
        /// <summary>
        /// GSD种类参考表服务
        /// </summary>
        [AppResource("Project.GSDCategoryReferenceService", Description ="GSD种类参考表服务")]
        public IGSDCategoryReferenceService ReferenceService;
        
        /// <summary>
        /// 新增GSD种类参考表
        /// </summary>
        /// <param name="param">GSD种类参考表传输参数</param>
        /// <returns>GSD种类参考表ID或空</returns>
        [AppUri("AddReference", Description = "新增GSD种类参考表")]
        public String AddReference([AppParameter] JToken param)
        {
            return ReferenceService.AddReference(param);
        }

        /// <summary>
        /// 删除GSD种类参考表列表
        /// </summary>
        /// <param name="param">通用参数，种类ID</param>
        [AppUri("DeleteReferenceList", Description = "删除GSD种类参考表列表")]
        public void DeleteReferenceList([AppParameter()] string param)
        {
            // The delete takes a plain string id, while the read below takes a JToken object with
            // an Id member; the two endpoints expect different argument shapes for the same
            // category id.
            ReferenceService.DeleteReferenceList(param);
        }

        /// <summary>
        /// 获取GSD种类参考表通过种类的id
        /// </summary>
        /// <param name="param">通用参数，格式{"Id":"String"}</param>
        /// <returns>GSD种类参考表</returns>
        [AppUri("GetReferenceByCategory", Description = "获取GSD种类参考表通过种类的id")]
        public JToken GetReferenceByCategory([AppParameter] JToken param)
        {
            // The service's JToken is returned unchanged, so an empty or null result reaches the
            // caller as the service produced it.
            return ReferenceService.GetReferenceByCategory(param);
        }
    }
}
