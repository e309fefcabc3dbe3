/*
 * Stores timing property rows through an injected database context and exposes them as JSON.
 * Adding assigns and returns a GUID key. Reads and deletes are keyed by parent id: a read returns
 * one JSON object or null, and a delete removes every matching row.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Text;
using PelmeDor.Common.GSD.Entity;
using PelmeDor.Common.GSD.Project.Dao;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// 运行管理器 - 运行管理属性 业务逻辑层
    /// </summary>
    [AppService(Name = "Project.GSDTimingPropertiesService", Type = typeof(IGSDTimingPropertiesService))]
    public class GSDTimingPropertiesServiceImpl : IGSDTimingPropertiesService
    {
        /// <summary>
        /// Each method uses this without a check, so it must be set before any call.
        /// </summary>
        [AppResource("Project.GSDTimingPropertiesDbContext")]
        public GSDTimingPropertiesDbContext PropertiesDbContext;

        public string AddProperties(JToken param)
        {
            string id = null;
            // 将JToken转换成为Entity
            GSDTimingPropertiesEntity entity = param.ToObject<GSDTimingPropertiesEntity>();

            // 生成Guid做为主键
            id = Guid.NewGuid().ToString();
            // Any Id in the input is replaced by the new GUID.
            entity.Id = id;

            // 调用新增数据，并返回主键
            PropertiesDbContext.Add(entity);

            return id;
        }

        /// <summary>
        /// Returns a single JObject for the parent, or null when no row matches.
        /// </summary>
        public JToken GetPropertiesByParentId(string param)
        {
            JToken jToken = null;
            StringBuilder whereSql = new StringBuilder("parent_id = '");
            // With quotes doubled, a'b is written a''b. A null id appends nothing.
            whereSql.Append(param?.Replace("'", "''"));
            whereSql.Append("'");
            GSDTimingPropertiesEntity entity = PropertiesDbContext.SelectOneByWhere(whereSql.ToString());

            if (entity != null)
            {
                jToken = JObject.FromObject(entity);
            }

            return jToken;
        }

        public void DeletePropertiesByParentId(string param)
        {
            // 构建 GSDTimingProperties对应的删除SQL
            StringBuilder whereSql = new StringBuilder("parent_id = '");
            whereSql.Append(param?.Replace("'", "''"));
            whereSql.Append("'");
            // Deletes by parent id rather than by key, so every row of that parent is removed.
            PropertiesDbContext.DeleteByWhere(whereSql.ToString());
        }
    }
}
