/*
 * Keeps menu reference rows through an injected database context and converts them to JSON. New
 * rows get a GUID key that is returned to the caller. Reads return all rows of one parent, sorted
 * by order_number, or null if there are none. Deletion removes the rows by that same parent id.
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
    /// 运行管理器 - 菜单引用 业务逻辑层
    /// </summary>
    [AppService(Name = "Project.GSDMenuReferenceService", Type = typeof(IGSDMenuReferenceService))]
    public class GSDMenuReferenceServiceImpl : IGSDMenuReferenceService
    {
        /// <summary>
        /// Used unchecked by every method, so it must be assigned before any call.
        /// </summary>
        [AppResource("Project.GSDMenuReferenceDbContext")]
        public GSDMenuReferenceDbContext ReferenceDbContext;

        public string AddReference(JToken param)
        {
            string id = null;
            // 将JToken转换成为Entity
            GSDMenuReferenceEntity entity = param.ToObject<GSDMenuReferenceEntity>();

            // 生成Guid做为主键
            id = Guid.NewGuid().ToString();
            // Overwrites any Id in the input so the generated GUID is the key that gets stored.
            entity.Id = id;

            // 调用新增数据，并返回主键
            ReferenceDbContext.Add(entity);

            return id;
        }

        /// <summary>
        /// A parent with no references yields null rather than an empty JArray.
        /// </summary>
        public JArray GetReferenceList(string param)
        {
            JArray jArray = null;
            StringBuilder whereSql = new StringBuilder("parent_id = '");
            // With single quotes doubled, a'b is written as a''b. A null id appends nothing.
            whereSql.Append(param?.Replace("'", "''"));
            // ORDER BY travels inside the filter text, so new conditions have to go before it.
            whereSql.Append("' ORDER BY order_number");
            List<GSDMenuReferenceEntity> entityList = ReferenceDbContext.SelectByWhere(whereSql.ToString());
            if (entityList != null && entityList.Count > 0)
            {
                jArray = JArray.FromObject(entityList);
            }

            return jArray;
        }

        public void DeleteReferenceList(string param)
        {
            // 构建 GSDMenuReference对应的删除SQL
            StringBuilder whereSql = new StringBuilder("parent_id = '");
            whereSql.Append(param?.Replace("'", "''"));
            whereSql.Append("'");
            // Clears every reference under the parent in one call instead of one row at a time.
            ReferenceDbContext.DeleteByWhere(whereSql.ToString());
        }
    }
}
