/*
 * Relays module information operations to the InfoService field: adding a record, reading by
 * parent id, and deleting by parent id. Per the doc comments the parent may be a module or a
 * submodule, and the controller passes ids through without checking which.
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
    /// GSD模块信息表控制器
    /// </summary>
    [AppController("/Project/GSD/Module", Description = "GSD模块信息表控制器")]
    public class GSDModuleInfoController
    {
        /// <summary>
        /// GSD模块信息表服务
        /// </summary>
        [AppResource("Project.GSDModuleInfoService", Description ="GSD模块信息表服务")]
        public IGSDModuleInfoService InfoService;

        /// <summary>
        /// 新增GSD模块信息表
        /// </summary>
        /// <param name="param">GSD模块信息表传输参数</param>
        /// <returns>GSD模块信息表ID或空</returns>
        [AppUri("AddInfo", Description = "新增GSD模块信息表")]
        public String AddInfo([AppParameter] JToken param)
        {
            return InfoService.AddInfo(param);
        }

        /// <summary>
        /// 获取GSD模块信息表通过父节点的id
        /// </summary>
        /// <param name="param">通用参数，模块/子模块ID</param>
        /// <returns>GSD模块信息表</returns>
        [AppUri("GetInfoByParentId", Description = "获取GSD模块信息表通过父节点的id")]
        public JToken GetInfoByParentId([AppParameter()] string param)
        {
            return InfoService.GetInfoByParentId(param);
        }

        /// <summary>
        /// 删除GSD模块信息表列表
        /// </summary>
        /// <param name="param">通用参数，模块ID</param>
        [AppUri("DeleteInfoByParentId", Description = "删除GSD模块信息表列表")]
        public void DeleteInfoByParentId([AppParameter()] string param)
        {
            // Deletion is keyed on the parent module id, not on the record id returned by AddInfo;
            // which records that covers is decided by the service.
            InfoService.DeleteInfoByParentId(param);
        }

    }
}
