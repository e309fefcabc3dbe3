/*
 * Relays input/output configuration data operations to the DataService field: adding a record,
 * reading by parent id, and deleting by parent ids. Per the doc comments the parent is an
 * interface or a process submodule; the controller does not check which kind of id it receives.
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
    /// GSD输入输出配置数据表控制器
    /// </summary>
    [AppController("/Project/GSD/IO/Config", Description = "GSD输入输出配置数据表控制器")]
    public class GSDIOConfigDataController
    {
        /// <summary>
        /// GSD输入输出配置数据表服务
        /// </summary>
        [AppResource("Project.GSDIOConfigDataService", Description ="GSD输入输出配置数据表服务")]
        public IGSDIOConfigDataService DataService;

        /// <summary>
        /// 新增GSD输入输出配置数据表
        /// </summary>
        /// <param name="param">GSD输入输出配置数据表传输参数</param>
        /// <returns>GSD输入输出配置数据表ID或空</returns>
        [AppUri("AddData", Description = "新增GSD输入输出配置数据表")]
        public String AddData([AppParameter] JToken param)
        {
            return DataService.AddData(param);
        }

        /// <summary>
        /// 获取GSD输入输出配置数据表通过父节点的id
        /// </summary>
        /// <param name="param">通用参数，接口/工艺子模块id</param>
        /// <returns>GSD输入输出配置数据表</returns>
        [AppUri("GetDataByParentId", Description = "获取GSD输入输出配置数据表通过父节点的id")]
        public JToken GetDataByParentId([AppParameter()] string param)
        {
            // Reads take one parent id string, while the delete below takes a string holding a
            // JSON object with a ParentIdList array, so the two endpoints expect different
            // argument formats.
            return DataService.GetDataByParentId(param);
        }

        /// <summary>
        /// 删除GSD输入输出配置数据表列表
        /// </summary>
        /// <param name="param">通用参数，格式{ParentIdList:["op1","op2"]}</param>
        [AppUri("DeleteDataByParentId", Description = "删除GSD输入输出配置数据表列表")]
        public void DeleteDataByParentId([AppParameter()] string param)
        {
            DataService.DeleteDataByParentId(param);
        }
    }
}
