/*
 * Links variables to variable groups, with the same layout as the storage-area relation service.
 * Entities from JSON are inserted with the key they already carry, and the variable id serves as
 * the primary key for deletes and single reads. Lists are filtered by group_id.
 */
using System;
using System.Collections.Generic;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.DataBase;
using PelmeDor.Common.Entity;
using PelmeDor.Common.Dao;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// ModBus变量组关系服务
    /// </summary>
    [AppService(Names = new string[] { "ModBusVariableGroupRelationService" }, Types = new Type[] { typeof(IModBusVariableGroupRelationService) })]
    public class ModBusVariableGroupRelationServiceImpl : IModBusVariableGroupRelationService
    {
        /// <summary>
        /// ModBus变量组关系数据库上下文
        /// </summary>
        [AppResource("ModBusVariableGroupRelationDbContext")]
        public ModBusVariableGroupRelationDbContext RelationDbContext;
        
        /// <summary>
        /// 添加关系
        /// </summary>
        /// <param name="param">参数</param>
        public void AddRelation(JToken param)
        {
            // The relation is saved with the key found in the JSON, because no GUID is generated
            // on this path.
            ModBusVariableGroupRelationEntity relation = param.ToObject<ModBusVariableGroupRelationEntity>();
            this.RelationDbContext.Add(relation);
        }

        /// <summary>
        /// 根据变量Id删除关系
        /// </summary>
        /// <param name="param">参数</param>
        public void DeleteRelationByVariableId(string param)
        {
            // Treating the variable id as the primary key means each variable can hold at most one
            // row in this table.
            this.RelationDbContext.DeleteByPrimaryKey(param);
        }

        /// <summary>
        /// 根据变量Id获取关系
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>返回关系</returns>
        public JToken GetRelationByVariableId(string param)
        {
            JToken relation = null;
            ModBusVariableGroupRelationEntity relationInfo = this.RelationDbContext.SelectByPrimaryKey(param);
            relation = JObject.FromObject(relationInfo);
            return relation;
        }

        /// <summary>
        /// 获取关系列表
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>返回关系列表</returns>
        public JArray GetRelationList(string param)
        {
            JArray relationArray = null;
            // A null group becomes '' and single quotes are doubled, so group g'1 gives group_id =
            // 'g''1'.
            List<ModBusVariableGroupRelationEntity> relationList = this.RelationDbContext.SelectByWhere("group_id = '" + (param ?? string.Empty).Replace("'", "''") + "'");
            if (relationList != null && relationList.Count > 0)
            {
                relationArray = JArray.FromObject(relationList);
            }
            return relationArray;
        }
    }
}
