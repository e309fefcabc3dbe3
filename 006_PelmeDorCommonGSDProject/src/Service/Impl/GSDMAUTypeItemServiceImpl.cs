/*
 * Stores and reads MAU type item rows through an injected database context and returns them as
 * JSON. An insert takes a JSON object and returns a newly generated GUID key. Reads filter by
 * parent id, by primary key, or by parent id plus GSD value, and give null when nothing matches.
 * Each filter is built as SQL text with single quotes doubled.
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
    /// 运行管理器 - MAU类型项 业务逻辑层
    /// </summary>
    [AppService(Name = "Project.GSDMAUTypeItemService", Type = typeof(IGSDMAUTypeItemService))]
    public class GSDMAUTypeItemServiceImpl : IGSDMAUTypeItemService
    {
        /// <summary>
        /// Every method uses this without a null check, so it must be assigned before any call.
        /// </summary>
        [AppResource("Project.GSDMAUTypeItemDbContext")]
        public GSDMAUTypeItemDbContext ItemDbContext;

        public string AddItem(JToken param)
        {
            string id = null;
            // 将JToken转换成为Entity
            GSDMAUTypeItemEntity entity = param.ToObject<GSDMAUTypeItemEntity>();

            // 生成Guid做为主键
            id = Guid.NewGuid().ToString();
            // Replaces any Id that came in the JSON, so the caller cannot choose the key.
            entity.Id = id;

            // 调用新增数据，并返回主键
            ItemDbContext.Add(entity);

            return id;
        }

        /// <summary>
        /// Returns null, not an empty array, when the parent has no items, so callers must check
        /// for null.
        /// </summary>
        public JArray GetItemList(string param)
        {
            JArray jArray = null;
            StringBuilder whereSql = new StringBuilder("parent_id = '");
            // Doubling quotes keeps the value inside the literal, so a'b becomes a''b. A null
            // parent id appends nothing and leaves an empty literal.
            whereSql.Append(param?.Replace("'", "''"));
            // The ordering clause is part of the filter text, so any added condition must come
            // before it.
            whereSql.Append("' ORDER BY order_number");
            List<GSDMAUTypeItemEntity> entityList = ItemDbContext.SelectByWhere(whereSql.ToString());
            if (entityList != null && entityList.Count > 0)
            {
                jArray = JArray.FromObject(entityList);
            }

            return jArray;
        }

        public JToken GetItem(string param)
        {
            JToken jToken = null;
            GSDMAUTypeItemEntity entity = ItemDbContext.SelectByPrimaryKey(param);

            if (entity != null)
            {
                jToken = JObject.FromObject(entity);
            }

            return jToken;
        }

        public JToken GetItemByValue(JToken param)
        {
            JToken jToken = null;
            string parentId = param.Value<string>("ParentId");
            string gsdValue = param.Value<string>("GSDValue");
            StringBuilder whereSql = new StringBuilder("parent_id = '");
            whereSql.Append(parentId?.Replace("'", "''"));
            whereSql.Append("' AND gsd_value = '");
            whereSql.Append(gsdValue?.Replace("'", "''"));
            whereSql.Append("'");
            GSDMAUTypeItemEntity entity = ItemDbContext.SelectOneByWhere(whereSql.ToString());

            if (entity != null)
            {
                jToken = JObject.FromObject(entity);
            }

            return jToken;
        }

        public void DeleteItemList(string param)
        {
            // 构建 GSDMAUTypeItem对应的删除SQL
            StringBuilder whereSql = new StringBuilder("parent_id = '");
            whereSql.Append(param?.Replace("'", "''"));
            whereSql.Append("'");
            // Matches on parent id, not primary key, so one call clears every item under that
            // parent.
            ItemDbContext.DeleteByWhere(whereSql.ToString());
        }
    }
}
