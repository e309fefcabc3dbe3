/*
 * Links variables to storage areas. JSON input becomes a relation entity for insert, the variable
 * id is used as the primary key for delete and single reads, and lists are filtered by area id. No
 * id is generated here, so the key must already be in the caller's JSON.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.DataBase;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// ModBus存储区域关系服务
    /// </summary>
    [AppService(Names = new string[] { "ModBusStorageAreaRelationService" }, Types = new Type[] { typeof(IModBusStorageAreaRelationService) })]
    public class ModBusStorageAreaRelationServiceImpl : IModBusStorageAreaRelationService
    {
        /// <summary>
        /// ModBus存储区域关系数据库上下文
        /// </summary>
        [AppResource("ModBusStorageAreaRelationDbContext")]
        public ModBusStorageAreaRelationDbContext RelationDbContext;

        /// <summary>
        /// 添加关系
        /// </summary>
        /// <param name="param">参数</param>
        public void AddRelation(JToken param)
        {
            // Unlike the other add methods, no GUID is assigned, so whatever key the JSON carries
            // is inserted as is.
            ModBusStorageAreaRelationEntity relation = param.ToObject<ModBusStorageAreaRelationEntity>();
            this.RelationDbContext.Add(relation);
        }

        /// <summary>
        /// 根据变量Id删除关系
        /// </summary>
        /// <param name="param">参数</param>
        public void DeleteRelationByVariableId(string param)
        {
            // The variable id is passed as the primary key, so each call removes at most the
            // single row stored under that key.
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
            ModBusStorageAreaRelationEntity relationInfo = this.RelationDbContext.SelectByPrimaryKey(param);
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
            // Filtering is by area_id. A null area becomes '' and quotes are doubled, so area x'y
            // gives area_id = 'x''y'.
            List<ModBusStorageAreaRelationEntity> relationList = this.RelationDbContext.SelectByWhere("area_id = '" + (param ?? string.Empty).Replace("'", "''") + "'");
            // An empty result is reported as null, not as an empty array.
            if (relationList != null && relationList.Count > 0)
            {
                relationArray = JArray.FromObject(relationList);
            }
            return relationArray;
        }
    }
}
