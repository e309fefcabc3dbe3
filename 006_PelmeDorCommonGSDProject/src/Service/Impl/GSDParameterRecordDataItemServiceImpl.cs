/*
 * Stores parameter record data item rows through an injected database context and returns them as
 * JSON. Adding assigns a GUID key and returns it. Reads return a parent's items in gsd_index
 * order, one item by key, or one item by parent and index, with null for no match. Deletion
 * removes a single item by its key.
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
    /// 运行管理器 - 参数记录数据项 业务逻辑层
    /// </summary>
    [AppService(Name = "Project.GSDParameterRecordDataItemService", Type = typeof(IGSDParameterRecordDataItemService))]
    public class GSDParameterRecordDataItemServiceImpl : IGSDParameterRecordDataItemService
    {
        /// <summary>
        /// Every method uses this unchecked, so it must be set before use.
        /// </summary>
        [AppResource("Project.GSDParameterRecordDataItemDbContext")]
        public GSDParameterRecordDataItemDbContext ItemDbContext;

        public string AddItem(JToken param)
        {
            string id = null;
            // 将JToken转换成为Entity
            GSDParameterRecordDataItemEntity entity = param.ToObject<GSDParameterRecordDataItemEntity>();

            // 生成Guid做为主键
            id = Guid.NewGuid().ToString();
            // The new GUID replaces any Id in the incoming JSON.
            entity.Id = id;

            // 调用新增数据，并返回主键
            ItemDbContext.Add(entity);

            return id;
        }

        /// <summary>
        /// Returns null when the parent has no items, not an empty array.
        /// </summary>
        public JArray GetItemList(string param)
        {
            JArray jArray = null;
            StringBuilder whereSql = new StringBuilder("parent_id = '");
            whereSql.Append(param?.Replace("'", "''"));
            // Sorted by gsd_index, not order_number as in the other list services. Any added
            // condition must precede this clause.
            whereSql.Append("' ORDER BY gsd_index");
            List<GSDParameterRecordDataItemEntity> entityList = ItemDbContext.SelectByWhere(whereSql.ToString());
            if (entityList != null && entityList.Count > 0)
            {
                jArray = JArray.FromObject(entityList);
            }

            return jArray;
        }

        public JToken GetItem(string param)
        {
            JToken jToken = null;
            GSDParameterRecordDataItemEntity entity = ItemDbContext.SelectByPrimaryKey(param);

            if (entity != null)
            {
                jToken = JObject.FromObject(entity);
            }

            return jToken;
        }

        public JToken GetItemByIndex(JToken param)
        {
            JToken jToken = null;
            string parentId = param.Value<string>("ParentId");
            // A missing GSDIndex key reads as 0, so it selects index 0.
            int gsdIndex = param.Value<int>("GSDIndex");
            StringBuilder whereSql = new StringBuilder("parent_id = '");
            whereSql.Append(parentId?.Replace("'", "''"));
            whereSql.Append("' AND gsd_index = ");
            // The index is written unquoted. With ParentId r1 and GSDIndex 2, the filter is
            // parent_id = 'r1' AND gsd_index = 2.
            whereSql.Append(gsdIndex.ToString());
            GSDParameterRecordDataItemEntity entity = ItemDbContext.SelectOneByWhere(whereSql.ToString());

            if (entity != null)
            {
                jToken = JObject.FromObject(entity);
            }

            return jToken;
        }

        public void DeleteItem(string param)
        {
            // Deletes one item by key. Other items of the same parent remain.
            ItemDbContext.DeleteByPrimaryKey(param);
        }
    }
}
