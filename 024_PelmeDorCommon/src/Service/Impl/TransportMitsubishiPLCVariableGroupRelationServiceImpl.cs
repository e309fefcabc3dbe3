/*
 * Removes the links between a PLC variable group and its variables. DeleteRelationList asks the
 * database module for every relation of the given group id and runs DeleteRelation on each one. A
 * failed request, a non-array result or an empty list leaves nothing to delete. DeleteRelation
 * first removes the variable's entry in the global variable module by VariableId, then removes the
 * relation row by its own Id. Each request's failure is only logged, so the second step runs even
 * when the first fails, and a bus error never makes the method throw.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Type = typeof(ITransportMitsubishiPLCVariableGroupRelationService), Name = "TransportMitsubishiPLCVariableGroupRelationService")]
    public class TransportMitsubishiPLCVariableGroupRelationServiceImpl : ITransportMitsubishiPLCVariableGroupRelationService
    {
        // 日志
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 删除三菱PLC变量分组关系列表
        /// </summary>
        public void DeleteRelationList(string param)
        {
            log.Debug("删除三菱PLC变量分组关系列表...");

            // 调用数据库模块服务获取通讯变量分组关系列表
            log.Debug("调用数据库模块获取需要删除的PLC变量分组关系列表");
            JArray relationJArray = null;
            this.ServerClient.CreateRequest("/PLC/VariableGroup/GetRelationListByGroupId", param)
                .Success((variableListObject) =>
                {
                    log.Debug("数据库模块成功获取需要删除的PLC变量分组关系列表");
                    // A result that is not a JArray becomes null through as and is treated like an
                    // empty list below.
                    relationJArray = variableListObject as JArray;
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "数据库模块未能成功获取需要删除的PLC变量分组关系列表");
                })
                .Request();

            // 删除列表
            if (relationJArray != null && relationJArray.Count > 0)
            {
                foreach (JToken relationJToken in relationJArray)
                {
                    this.DeleteRelation(relationJToken);
                }
            }

            log.Debug("删除完成");
        }

        /// <summary>
        /// 删除三菱PLC变量分组关系
        /// </summary>
        public void DeleteRelation(JToken param)
        {
            log.Debug("删除三菱PLC变量分组关系...");

            // 参数
            string relationId = param.Value<string>("Id");
            // VariableId keys the global-variable delete and the relation Id keys the database
            // delete; both are sent as plain strings.
            string variableId = param.Value<string>("VariableId");

            //调用全局变量管理服务来删除变量在全局变量管理模块的变量
            log.Debug("调用全局变量管理模块删除PLC变量的全局变量");
            this.ServerClient.CreateRequest("/CALVOMEX/DeleteVariableByDataId", variableId)
                .Success((_) =>
                {
                    log.Debug("全局变量管理模块成功删除PLC变量的全局变量");
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "全局变量管理模块未能成功删除PLC变量的全局变量");
                })
                .Request();

            //调用数据库服务来删除变量分组关系
            log.Debug("调用数据库模块删除PLC变量分组关系");
            this.ServerClient.CreateRequest("/PLC/VariableGroup/DeleteRelation", relationId)
                .Success((_) =>
                {
                    log.Debug("数据库模块成功删除PLC变量分组关系");
                })
                .Error((Exception ex) =>
                {
                    log.Error(ex, "数据库模块未能成功删除PLC变量分组关系");
                })
                .Request();

            log.Debug("删除完成");
        }
    }
}
