/*
 * Stores and reads subslot item records through the injected db context. New items get a GUID id.
 * Items are listed or bulk-deleted by parent_id, and they can be read by id or by parent_id
 * together with sub_slot_number. Every value placed in WHERE text has its single quotes doubled,
 * and a read that finds nothing returns null.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.DataBase;
using NLog;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    ///  GSD的子插槽项的数据模型的表结构
    /// </summary>
    [AppService(Name = "Project.GSDSubSlotItemService", Type = typeof(IGSDSubSlotItemService))]
    public class GSDSubSlotItemServiceImpl : IGSDSubSlotItemService
    {
        /// <summary>
        ///  GSD的子插槽项的数据模型的表结构
        /// </summary>
        [AppResource("Project.GSDSubSlotItemDbContext")]
        public Dao.GSDSubSlotItemDbContext ItemDbContext;

        /// <summary>
        ///  添加一个GSD的子插槽项
        /// </summary>
        public string AddItem(JToken param)
        {
            var retObject = default(string);

            var entity = param.ToObject<PelmeDor.Common.GSD.Entity.GSDSubSlotItemEntity>();
            // The GUID replaces any Id in the JSON, and it is the value to pass later to GetItem.
            retObject = Guid.NewGuid().ToString();
            entity.Id = retObject;

            ItemDbContext.Add(entity);

            return retObject;
        }

        /// <summary>
        ///  获取GSD的子插槽项集合
        /// </summary>
        public JArray GetItemList(string param)
        {
            var retObject = default(JArray);

            // Items come back sorted by order_number, and an empty list returns null.
            var entityList = ItemDbContext.SelectByWhere($"parent_id = '{param?.Replace("'", "''")}' ORDER BY order_number");
            if(entityList != null && entityList.Count > 0)
            {
                retObject = JArray.FromObject(entityList);
            }

            return retObject;
        }

        /// <summary>
        /// 获取一个GSD的子插槽项
        /// </summary>
        public JToken GetItem(string param)
        {
            JToken retObject = default(JToken);

            // A missing id gives null rather than an empty object.
            var entity = ItemDbContext.SelectByPrimaryKey(param);
            if(entity != null)
            {
                retObject = JObject.FromObject(entity);
            }

            return retObject;
        }

        /// <summary>
        /// 根据子插槽号获取一个GSD的子插槽项
        /// </summary>
        public JToken GetItemBySubSlotNumber(JToken param)
        {
            JToken retObject = default(JToken);

            var parentId = param.Value<string>("ParentId");
            // SubSlotNumber is read as text. A JSON number 1 becomes the text 1, so the condition
            // is sub_slot_number = '1', a quoted literal.
            var subSlotNumber = param.Value<string>("SubSlotNumber");

            var whereBuilder = new System.Text.StringBuilder("parent_id = '");
            whereBuilder.Append(parentId?.Replace("'", "''"));
            whereBuilder.Append("' AND sub_slot_number = '");
            whereBuilder.Append(subSlotNumber?.Replace("'", "''"));
            whereBuilder.Append("'");
            var entity = ItemDbContext.SelectOneByWhere(whereBuilder.ToString());
            if (entity != null)
            {
                retObject = JObject.FromObject(entity);
            }

            return retObject;
        }

        /// <summary>
        /// 删除一个GSD的子插槽项集合
        /// </summary>
        public void DeleteItemList(string param)
        {
            // Deletes all items under the parent, and a null parent id matches rows with parent_id
            // = ''.
            ItemDbContext.DeleteByWhere($"parent_id = '{param?.Replace("'", "''")}'");
        }
    }
}
