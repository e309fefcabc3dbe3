/*
 * Does the database work behind the /JSON routes through the injected JsonResourceDbContext. It
 * inserts records under fresh GUID ids, deletes by primary key, and looks records up by parent_id
 * alone or by parent_id with category. Lookups build where-clause text with each value passed
 * through EscapeSql first. Entities are turned into JSON with Newtonsoft, so the keys are the
 * entity property names Id, ParentId, Category and Description.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Text;
using PelmeDor.Common.TRSM.Dao;
using PelmeDor.Common.TRSM.Entity;

namespace PelmeDor.Common.TRSM.Service.Impl {
    [AppService(Name = "JsonResourceService", Type = typeof(IJsonResourceService))]
    public class JsonResourceServiceImpl : IJsonResourceService {
        [AppResource("JsonResourceDbContext")]
        public JsonResourceDbContext ResourceDbContext;

        // 转义SQL字符串中的单引号
        private static string EscapeSql(string value) {
            // Doubling each single quote keeps the value inside the quoted literal, so it's
            // becomes it''s. Null stays null, and it concatenates as empty text, so a null parent
            // id searches for parent_id = ''.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Any id in the incoming JSON is replaced by a new GUID. Its string form is returned for
        /// the caller to use as the content file name.
        /// </summary>
        public string AddResource(JToken param) {
            string resourceId = null;

            // 通过数据库实体对象添加
            JsonResourceEntity entity = param.ToObject<JsonResourceEntity>();

            // 创建一个资源ID并将其作为主键
            resourceId = Guid.NewGuid().ToString();
            entity.Id = resourceId;
            
            // 添加资源
            ResourceDbContext.Add(entity);

            return resourceId;
        }

        public void DeleteResource(string param) {
            // 根据主键删除资源
            ResourceDbContext.DeleteByPrimaryKey(param);
        }

        public JArray GetResourceList(string param) {
            // 返回结果
            JArray resourceJArray = null;

            // 执行查询
            List<JsonResourceEntity> entityList = ResourceDbContext.SelectByWhere("parent_id = '" + EscapeSql(param) + "'");
            do {
                if (entityList == null)
                    break;
                if (entityList.Count < 1)
                    break;
                // 将查询结果转化为JSON
                resourceJArray = JArray.FromObject(entityList);
            } while (false);

            // Returns null rather than an empty array, matching the BC service's own rule.
            return (resourceJArray == null || resourceJArray.Count < 1) ? null : resourceJArray;
        }

        public JToken GetResourceByParentId(string param) {
            JToken resourceJToken = null;

            // 从数据库中获取资源信息
            JsonResourceEntity entity = ResourceDbContext.SelectOneByWhere("parent_id = '" + EscapeSql(param) + "'");
            if (entity != null) {
                // JObject.FromObject keeps the property names, so callers read the id under Id.
                resourceJToken = JObject.FromObject(entity);
            }
            return resourceJToken;
        }

        public JToken GetResourceByKey(JToken param) {
            JToken resourceJToken = null;

            // 获取参数值
            string parentId = param.Value<string>("ParentId");
            string category = param.Value<string>("Category");

            // 构造查询条件
            StringBuilder whereSB = new StringBuilder("parent_id = '");
            whereSB.Append(EscapeSql(parentId));
            whereSB.Append("' AND ");
            // Example: ParentId p1 with no Category gives parent_id = 'p1' AND (category = '' OR
            // category IS NULL), which matches either stored form of a blank category. Category c
            // gives parent_id = 'p1' AND category = 'c'.
            if (string.IsNullOrEmpty(category)) {
                whereSB.Append("(category = '' OR category IS NULL)");
            } else {
                whereSB.Append("category = '");
                whereSB.Append(EscapeSql(category));
                whereSB.Append("'");
            }
            // 从数据库中获取资源信息
            JsonResourceEntity entity = ResourceDbContext.SelectOneByWhere(whereSB.ToString());
            if (entity != null) {
                resourceJToken = JObject.FromObject(entity);
            }
            return resourceJToken;
        }
    }
}
