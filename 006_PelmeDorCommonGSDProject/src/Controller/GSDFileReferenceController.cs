/*
 * Relays file reference operations to the ReferenceService field: adding a reference, deleting by
 * file id or by data id, and counting references for a data id. GetReferenceCount is the only
 * method in these controllers that returns an int, and its value comes straight from the service.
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
    /// GSD文件参考表控制器
    /// </summary>
    [AppController("/Project/GSD/File", Description = "GSD文件参考表控制器")]
    public class GSDFileReferenceController
    {
        /// <summary>
        /// GSD文件参考表服务
        /// </summary>
        [AppResource("Project.GSDFileReferenceService", Description ="GSD文件参考表服务")]
        public IGSDFileReferenceService ReferenceService;

        /// <summary>
        /// 新增GSD文件参考表
        /// </summary>
        /// <param name="param">GSD文件参考表传输参数</param>
        /// <returns>GSD文件参考表ID或空</returns>
        [AppUri("AddReference", Description = "新增GSD文件参考表")]
        public String AddReference([AppParameter] JToken param)
        {
            return ReferenceService.AddReference(param);
        }

        /// <summary>
        /// 删除GSD文件参考表列表
        /// </summary>
        /// <param name="param">通用参数，文件ID</param>
        [AppUri("DeleteReferenceList", Description = "删除GSD文件参考表列表")]
        public void DeleteReferenceList([AppParameter()] string param)
        {
            // There are two delete paths: this one by file id, and the next by a list of data ids.
            // Both take a plain string and leave its parsing to the service.
            ReferenceService.DeleteReferenceList(param);
        }

        /// <summary>
        /// 删除GSD文件参考表通过数据的id
        /// </summary>
        /// <param name="param">通用参数，数据ID列表</param>
        [AppUri("DeleteReferenceByDataId", Description = "删除GSD文件参考表通过数据的id")]
        public void DeleteReferenceByDataId([AppParameter()] string param)
        {
            ReferenceService.DeleteReferenceByDataId(param);
        }

        /// <summary>
        /// 获取GSD文件参考表数量通过数据的id
        /// </summary>
        /// <param name="param">通用参数，数据ID</param>
        /// <returns>文件参考表数量</returns>
        [AppUri("GetReferenceCount", Description = "获取GSD文件参考表数量")]
        public int GetReferenceCount([AppParameter()] string param)
        {
            // The count is returned exactly as the service computes it; this method neither caches
            // nor adjusts it.
            return ReferenceService.GetReferenceCount(param);
        }
    }
}
