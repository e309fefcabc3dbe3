/*
 * Manages GSD reference rows through an injected database context, with JSON in and out. Adding
 * assigns and returns a GUID key. Reads list a parent's references by order_number, or fetch one
 * by key, by parent and GSD id, or by parent and byte and bit offsets, giving null when nothing
 * matches. Deletion works either on one row by key or on all rows of a parent.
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
    /// 运行管理器 - GSD引用 业务逻辑层
    /// </summary>
    [AppService(Name = "Project.GSDReferenceService", Type = typeof(IGSDReferenceService))]
    public class GSDReferenceServiceImpl : IGSDReferenceService
    {
        /// <summary>
        /// Every method uses this unchecked, so it must be assigned before any call.
        /// </summary>
        [AppResource("Project.GSDReferenceDbContext")]
        public GSDReferenceDbContext ReferenceDbContext;

        public string AddReference(JToken param)
        {
            string id = null;
            // 将JToken转换成为Entity
            GSDReferenceEntity entity = param.ToObject<GSDReferenceEntity>();

            // 生成Guid做为主键
            id = Guid.NewGuid().ToString();
            // The generated GUID replaces any Id supplied in the JSON.
            entity.Id = id;

            // 调用新增数据，并返回主键
            ReferenceDbContext.Add(entity);

            return id;
        }

        /// <summary>
        /// Returns the parent's references ordered by order_number, or null when it has none.
        /// </summary>
        public JArray GetReferenceList(string param)
        {
            JArray jArray = null;
            StringBuilder whereSql = new StringBuilder("parent_id = '");
            whereSql.Append(param?.Replace("'", "''"));
            whereSql.Append("' ORDER BY order_number");
            List<GSDReferenceEntity> entityList = ReferenceDbContext.SelectByWhere(whereSql.ToString());
            if (entityList != null && entityList.Count > 0)
            {
                jArray = JArray.FromObject(entityList);
            }

            return jArray;
        }

        public JToken GetReference(string param)
        {
            JToken jToken = null;
            // Looks up by primary key. A missing row becomes null.
            GSDReferenceEntity entity = ReferenceDbContext.SelectByPrimaryKey(param);

            if (entity != null)
            {
                jToken = JObject.FromObject(entity);
            }

            return jToken;
        }
        public JToken GetReferenceByGSDId(JToken param)
        {
            JToken jToken = null;
            string parentId = param.Value<string>("ParentId");
            string gsdId = param.Value<string>("GSDId");
            StringBuilder whereSql = new StringBuilder("parent_id = '");
            whereSql.Append(parentId?.Replace("'", "''"));
            whereSql.Append("' AND gsd_id = '");
            // Both values are quote-doubled. With ParentId p and GSDId g, the filter is parent_id
            // = 'p' AND gsd_id = 'g'.
            whereSql.Append(gsdId?.Replace("'", "''"));
            whereSql.Append("'");
            GSDReferenceEntity entity = ReferenceDbContext.SelectOneByWhere(whereSql.ToString());

            if (entity != null)
            {
                jToken = JObject.FromObject(entity);
            }

            return jToken;
        }

        public JToken GetReferenceByOffset(JToken param)
        {
            JToken jToken = null;
            string parentId = param.Value<string>("ParentId");
            // The offsets are read as strings and parsed below, so only a parsed number, never the
            // raw text, enters the SQL.
            string byteOffset = param.Value<string>("ByteOffset");
            string bitOffset = param.Value<string>("BitOffset");
            long byteOffsetValue;
            long bitOffsetValue;

            StringBuilder whereSql = new StringBuilder("parent_id = '");
            whereSql.Append(parentId?.Replace("'", "''"));
            whereSql.Append("' AND byte_offset = ");
            // A missing or non-numeric ByteOffset is written as the keyword NULL in place of a
            // number, which keeps the fragment syntactically complete.
            whereSql.Append(long.TryParse(byteOffset, out byteOffsetValue) ? byteOffsetValue.ToString() : "NULL");
            whereSql.Append(" AND bit_offset = ");
            // Same rule for BitOffset. With ByteOffset "4" and BitOffset "1", the filter ends
            // byte_offset = 4 AND bit_offset = 1.
            whereSql.Append(long.TryParse(bitOffset, out bitOffsetValue) ? bitOffsetValue.ToString() : "NULL");

            GSDReferenceEntity entity = ReferenceDbContext.SelectOneByWhere(whereSql.ToString());

            if (entity != null)
            {
                jToken = JObject.FromObject(entity);
            }

            return jToken;
        }

        public void DeleteReference(string param)
        {
            // Removes one reference by key, unlike DeleteReferenceList, which clears a whole
            // parent.
            ReferenceDbContext.DeleteByPrimaryKey(param);
        }

        public void DeleteReferenceList(string param)
        {
            // 构建 GSDReference对应的删除SQL
            StringBuilder whereSql = new StringBuilder("parent_id = '");
            whereSql.Append(param?.Replace("'", "''"));
            whereSql.Append("'");
            // Matches on parent id, so every reference under that parent is removed in one call.
            ReferenceDbContext.DeleteByWhere(whereSql.ToString());
        }
    }
}
