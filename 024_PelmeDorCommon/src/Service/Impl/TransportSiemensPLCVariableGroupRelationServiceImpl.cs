/*
 * Removes the links between PLC variables and a variable group. For a group id it loads all
 * relation records from the database module, then deletes each relation one at a time. Each
 * deletion first removes the variable's global variable in the global variable module, then
 * deletes the relation record in the database. All remote failures are only logged, so the methods
 * never throw because of a failed request.
 */
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name="TransportSiemensPLCVariableGroupRelationService", Type=typeof(ITransportSiemensPLCVariableGroupRelationService))]
    public class TransportSiemensPLCVariableGroupRelationServiceImpl: ITransportSiemensPLCVariableGroupRelationService
    {
        static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// A failed request or an empty result leaves nothing to delete, and the method returns
        /// without error.
        /// </summary>
        public void DeleteRelationList(string param)
        {
            //param = 要删除的PLC变量分组关系的分组id

            log.Debug("删除西门子PLC变量分组关系列表...");

            log.Debug("调用数据库模块获取需要删除的PLC变量分组关系列表");
            JArray relationJArray = null;
            ServerClient.CreateRequest("/PLC/VariableGroup/GetRelationListByGroupId", param)
                .Success(variableListObject =>
                {
                    log.Debug("数据库模块成功获取需要删除的PLC变量分组关系列表");
                    relationJArray = variableListObject as JArray;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取需要删除的PLC变量分组关系列表");
                })
                .Request();
            // Any non-null array is walked in order, and each item is passed as the full relation
            // token that DeleteRelation expects.
            if (relationJArray != null && relationJArray.Count > 0)
            {
                for (int i = 0; i < relationJArray.Count; i++)
                {
                    JToken relationJToken = relationJArray[i];
                    DeleteRelation(relationJToken);
                }
            }
            log.Debug("删除完成");
        }

        /// <summary>
        /// The relation token must carry Id, the relation's own id, and VariableId, the linked
        /// variable's id.
        /// </summary>
        public void DeleteRelation(JToken param)
        {
            //param = 要删除的PLC变量分组关系JToken

            log.Debug("删除西门子PLC变量分组关系...");
            string relationId = param.Value<string>("Id");
            string variableId = param.Value<string>("VariableId");

            log.Debug("调用全局变量管理模块删除PLC变量的全局变量");
            // The global variable is addressed by the PLC variable's id as its data id.
            ServerClient.CreateRequest("/CALVOMEX/DeleteVariableByDataId", variableId)
                .Success(_ =>
                {
                    log.Debug("全局变量管理模块成功删除PLC变量的全局变量");
                })
                .Error(ex =>
                {
                    log.Error(ex, "全局变量管理模块未能成功删除PLC变量的全局变量");
                })
                .Request();

            log.Debug("调用数据库模块删除PLC变量分组关系");
            // Runs even if the global variable delete failed, so the relation record is removed
            // either way.
            ServerClient.CreateRequest("/PLC/VariableGroup/DeleteRelation", relationId)
                .Success(_ =>
                {
                    log.Debug("数据库模块成功删除PLC变量分组关系");
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功删除PLC变量分组关系");
                })
                .Request();
            log.Debug("删除完成");
        }
    }
}
