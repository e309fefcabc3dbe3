/*
 * Maintains the links between PLC variables and variable groups as rows with their own GUID key, a
 * variable_id and a group_id. Single rows are added, updated, read and deleted through the entity
 * context by key or whole entity. Other reads and deletes filter on variable_id or group_id using
 * a WHERE text whose values are quote-doubled by EscapeSql. Reads return null when nothing is
 * found.
 */
using System;
using System.Collections.Generic;
using Mimevan.Tools.App.Local;
using PelmeDor.Common.Dao;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Type = typeof(IPLCVariableGroupRelationService), Name = "PLCVariableGroupRelationService")]
    public class PLCVariableGroupRelationServiceImpl : IPLCVariableGroupRelationService
    {

        #region 定义
        [AppResource("PLCVariableGroupRelationDbContext")]
        public PLCVariableGroupRelationDbContext RelationDbContext;

        #endregion

        #region 变量分组关系
        /// <summary>
        /// A fresh GUID overrides any Id in the JSON and is returned as the key of the relation.
        /// </summary>
        public String AddRelation(JToken param)
        {
            String result = null;
            PLCVariableGroupRelationEntity entity = param.ToObject<PLCVariableGroupRelationEntity>();
            result = Guid.NewGuid().ToString();
            entity.Id = result;
            this.RelationDbContext.Add(entity);
            return result;
        }

        public void UpdateRelation(JToken param)
        {
            PLCVariableGroupRelationEntity entity = param.ToObject<PLCVariableGroupRelationEntity>();
            // Only the JSON supplies the entity's values, so properties left out of the request
            // reach Update as their defaults.
            this.RelationDbContext.Update(entity);
        }

        public void DeleteRelation(String param)
        {
            this.RelationDbContext.DeleteByPrimaryKey(param);
        }

        /// <summary>
        /// Drops every link of one variable, whatever group it belongs to.
        /// </summary>
        public void DeleteRelationByVariableId(String param)
        {
            this.RelationDbContext.DeleteByWhere("variable_id = '" + EscapeSql(param) + "'");
        }
        /// <summary>
        /// Drops every link to one group; the variable rows themselves are not touched by this
        /// call.
        /// </summary>
        public void DeleteRelationListByGroupId(String param)
        {
            this.RelationDbContext.DeleteByWhere("group_id = '" + EscapeSql(param) + "'");
        }

        public JToken GetRelation(String param)
        {
            JToken result = null;

            PLCVariableGroupRelationEntity vo = RelationDbContext.SelectByPrimaryKey(param);
            if (vo != null)
            {
                result = JObject.FromObject(vo);
            }

            return result;
        }

        public JToken GetRelationByVariableId(String param)
        {
            JToken result = null;
            // Finds a variable's relation by variable_id instead of by the relation's own key.
            PLCVariableGroupRelationEntity vo = RelationDbContext.SelectOneByWhere("variable_id = '" + EscapeSql(param) + "'");
            if (vo != null)
            {
                result = JObject.FromObject(vo);
            }
            return result;
        }
        public JArray GetRelationListByGroupId(String param)
        {
            JArray result = null;

            // No ORDER BY is given, so the rows come back in whatever order the store returns
            // them. An empty match gives null.
            List<PLCVariableGroupRelationEntity> dataList = this.RelationDbContext.SelectByWhere("group_id = '" + EscapeSql(param) + "'");
            if (dataList != null && dataList.Count > 0)
            {
                result = JArray.FromObject(dataList);
            }

            return result;
        }
      
        #endregion

        /// <summary>
        /// Doubles single quotes, so g'1 is written as g''1 in the filter. A null value is returned
        /// unchanged.
        /// </summary>
        private static String EscapeSql(String value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

    }

}
