/*
 * Stores module reference rows through an injected database context and returns them as JSON.
 * Adding assigns and returns a GUID key. Reads list every reference of a parent in order_number
 * order, or find one reference by parent id and target. Deletion removes all references of a
 * parent. Empty results come back as null.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Text;
using PelmeDor.Common.GSD.Entity;
using PelmeDor.Common.GSD.Project.Dao;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 运行管理器 - 模组引用 业务逻辑层
    /// </summary>
    [AppService(Name = "Project.GSDModuleReferenceService", Type = typeof(IGSDModuleReferenceService))]
    public class GSDModuleReferenceServiceImpl : IGSDModuleReferenceService
    {
        /// <summary>
        /// Methods use this unchecked, so it must be assigned before any call.
        /// </summary>
        [AppResource("Project.GSDModuleReferenceDbContext")]
        public GSDModuleReferenceDbContext ReferenceDbContext;

        public string AddReference(JToken param)
        {
            string id = null;
            // 将JToken转换成为Entity
            GSDModuleReferenceEntity entity = param.ToObject<GSDModuleReferenceEntity>();

            // 生成Guid做为主键
            id = Guid.NewGuid().ToString();
            // The generated GUID replaces any Id that the caller sent.
            entity.Id = id;

            // 调用新增数据，并返回主键
            ReferenceDbContext.Add(entity);

            return id;
        }

        /// <summary>
        /// Yields null, not an empty array, when the parent has no references.
        /// </summary>
        public JArray GetReferenceList(string param)
        {
            JArray jArray = null;
            StringBuilder whereSql = new StringBuilder("parent_id = '");
            whereSql.Append(param?.Replace("'", "''"));
            // Because the sort clause is inside the filter text, extra conditions belong before
            // it.
            whereSql.Append("' ORDER BY order_number");
            List<GSDModuleReferenceEntity> entityList = ReferenceDbContext.SelectByWhere(whereSql.ToString());
            if (entityList != null && entityList.Count > 0)
            {
                jArray = JArray.FromObject(entityList);
            }

            return jArray;
        }

        public void DeleteReferenceList(string param)
        {
            // 构建 GSDModuleReference对应的删除SQL
            StringBuilder whereSql = new StringBuilder("parent_id = '");
            whereSql.Append(param?.Replace("'", "''"));
            whereSql.Append("'");
            // Deletes by parent id, so every reference of that parent goes in one call.
            ReferenceDbContext.DeleteByWhere(whereSql.ToString());
        }

        /// <summary>
        /// Returns the single matching reference as a JObject, or null.
        /// </summary>
        public JToken GetReferenceByGSDId(JToken param)
        {
            JToken jToken = null;
            string parentId = param.Value<string>("ParentId");
            string gsdId = param.Value<string>("GSDId");
            StringBuilder whereSql = new StringBuilder("parent_id = '");
            whereSql.Append(parentId?.Replace("'", "''"));
            // The GSDId value is compared with module_item_target, not with a gsd_id column as in
            // the sibling services.
            whereSql.Append("' AND module_item_target = '");
            whereSql.Append(gsdId?.Replace("'", "''"));
            whereSql.Append("'");
            GSDModuleReferenceEntity entity = ReferenceDbContext.SelectOneByWhere(whereSql.ToString());

            if (entity != null)
            {
                jToken = JObject.FromObject(entity);
            }

            return jToken;
        }
    }
}
