/*
 * Manages the links between PLC variables and groups under "/PLC/VariableGroup", forwarding every
 * call to the injected PLCVariableGroupRelationService. Relations can be reached three ways: by
 * their own Id, by the variable Id, or by the group Id. The by-group methods work on lists, while
 * the by-variable methods are named and typed for a single relation.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    /// <summary>
    /// PLC变量分组关系控制器
    /// </summary>
    [AppController("/PLC/VariableGroup")]
    public class PLCVariableGroupRelationController
    {
        /// <summary>
        /// PLC变量分组关系信息服务
        /// </summary>
        [AppResource("PLCVariableGroupRelationService")]
        public IPLCVariableGroupRelationService RelationService;
        /// <summary>
        /// 添加PLC变量分组关系
        /// </summary>
        /// <param name="param">PLC变量分组关系</param>
        /// <returns>PLC变量分组关系Id</returns>
        [AppUri("AddRelation")]
        public string AddRelation([AppParameter]JToken param)
        {
            // Returns the Id that the service gives the new relation.
            return RelationService.AddRelation(param);
        }
        /// <summary>
        /// 更新PLC变量分组关系
        /// </summary>
        /// <param name="param">PLC变量分组关系</param>
        [AppUri("UpdateRelation")]
        public void UpdateRelation([AppParameter]JToken param)
        {
            // Nothing is returned, so a caller learns of a failure only through an exception from
            // the service.
            RelationService.UpdateRelation(param);
        }
        /// <summary>
        /// 删除PLC变量分组关系
        /// </summary>
        /// <param name="param">PLC变量分组关系Id</param>
        [AppUri("DeleteRelation")]
        public void DeleteRelation([AppParameter]string param)
        {
            // Takes the relation's own Id, not a variable or group Id.
            RelationService.DeleteRelation(param);
        }
        /// <summary>
        /// 通过变量Id删除PLC变量分组关系
        /// </summary>
        /// <param name="param">PLC变量Id</param>
        [AppUri("DeleteRelationByVariableId")]
        public void DeleteRelationByVariableId([AppParameter]string param)
        {
            // Keyed by variable Id, so the relation's own Id is not needed.
            RelationService.DeleteRelationByVariableId(param);
        }
        /// <summary>
        /// 通过分组Id删除PLC变量分组关系列表
        /// </summary>
        /// <param name="param">PLC变量分组Id</param>
        [AppUri("DeleteRelationListByGroupId")]
        public void DeleteRelationListByGroupId([AppParameter]string param)
        {
            // Keyed by group Id and aimed at the whole relation list of that group.
            RelationService.DeleteRelationListByGroupId(param);
        }
        /// <summary>
        /// 获取PLC变量分组关系
        /// </summary>
        /// <param name="param">PLC变量分组关系Id</param>
        /// <returns>PLC变量分组关系</returns>
        [AppUri("GetRelation")]
        public JToken GetRelation([AppParameter]string param)
        {
            // Keyed by the relation's own Id; the result is passed back unchanged, including null.
            return RelationService.GetRelation(param);
        }
        /// <summary>
        /// 通过变量Id获取PLC变量分组关系
        /// </summary>
        /// <param name="param">PLC变量Id</param>
        /// <returns>PLC变量分组关系</returns>
        [AppUri("GetRelationByVariableId")]
        public JToken GetRelationByVariableId([AppParameter]string param)
        {
            // Returns a single JToken, so this route is typed for one relation per variable.
            return RelationService.GetRelationByVariableId(param);
        }
        /// <summary>
        /// 通过分组Id获取PLC变量分组关系列表
        /// </summary>
        /// <param name="param">PLC分组Id</param>
        /// <returns>PLC变量分组关系列表</returns>
        [AppUri("GetRelationListByGroupId")]
        public JArray GetRelationListByGroupId([AppParameter]string param)
        {
            // Returns the group's relations as a JArray, passed through unchanged, including null.
            return RelationService.GetRelationListByGroupId(param);
        }
    }
}
