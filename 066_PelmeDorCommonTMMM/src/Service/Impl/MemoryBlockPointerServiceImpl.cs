/*
 * Manages pointer rows: it adds them with fresh ids, binds and frees their data id through the
 * mapper, and queries or deletes them through the data context using WHERE clauses built as text.
 * Every string put into a clause passes through SqlEscape first. Lookups return the matching row
 * as a JSON object, or null when no row matches.
 */
using System;
using System.Text;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.DataBase;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.TMMM.Dao;
using PelmeDor.Common.TMMM.Entity;

namespace PelmeDor.Common.TMMM.Service.Impl
{
    [AppService(Name = "MemoryBlockPointerService", Type = typeof(IMemoryBlockPointerService))]
    public class MemoryBlockPointerServiceImpl : IMemoryBlockPointerService
    {
        [AppResource("MemoryBlockPointerDbContext")]
        public MemoryBlockPointerDbContext PointerDbContext;

        [AppResource("MemoryBlockPointerMapper")]
        public IMemoryBlockPointerMapper PointerMapper;

        public string AddPointer(JToken param)
        {
            string uuid = null;
            // JSON property names map onto the entity; any Id given is replaced two lines below.
            MemoryBlockPointerEntity entity = param.ToObject<MemoryBlockPointerEntity>();
            uuid = System.Guid.NewGuid().ToString();
            entity.Id = uuid;
            PointerDbContext.Add(entity);
            return uuid;
        }

        public void AllocPointer(JToken param)
        {
            // Missing keys read as null; a null or empty DataId makes the mapper store NULL, which
            // frees the pointer.
            string pointerId = param.Value<string>("PointerId");
            string dataId = param.Value<string>("DataId");
            PointerMapper.UpdateDataId(pointerId, dataId);
        }

        public void FreePointer(string param)
        {
            PointerMapper.UpdateDataId(param, null);
        }

        public JToken GetPointerByDataId(JToken param)
        {
            JToken entityJson = null;
            string parentId = param.Value<string>("ParentId");
            string dataId = param.Value<string>("DataId");
            string storageArea = param.Value<string>("StorageArea");
            string pointerType = param.Value<string>("PointerType");
            StringBuilder whereCause = new StringBuilder("parent_id = '");
            whereCause.Append(SqlEscape(parentId));
            whereCause.Append("'");
            // An empty or missing StorageArea or PointerType adds no condition, so it matches any
            // value.
            if (storageArea != null && storageArea.Length > 0)
            {
                whereCause.Append(" AND storage_area = '");
                whereCause.Append(SqlEscape(storageArea));
                whereCause.Append("'");
            }
            if (pointerType != null && pointerType.Length > 0)
            {
                whereCause.Append(" AND pointer_type = '");
                whereCause.Append(SqlEscape(pointerType));
                whereCause.Append("'");
            }
            // A null or empty DataId gives data_id = '', which matches only rows holding an empty
            // string, not NULL ones.
            whereCause.Append(" AND data_id = '");
            whereCause.Append(SqlEscape(dataId));
            whereCause.Append("'");
            MemoryBlockPointerEntity entity = PointerDbContext.SelectOneByWhere(whereCause.ToString());
            if (entity != null)
            {
                entityJson = JObject.FromObject(entity);
            }
            return entityJson;
        }

        public JToken GetFreePointer(JToken param)
        {
            JToken entityJson = null;
            string parentId = param.Value<string>("ParentId");
            string storageArea = param.Value<string>("StorageArea");
            string pointerType = param.Value<string>("PointerType");
            StringBuilder whereCause = new StringBuilder("parent_id = '");
            whereCause.Append(SqlEscape(parentId));
            whereCause.Append("'");
            if (storageArea != null && storageArea.Length > 0)
            {
                whereCause.Append(" AND storage_area = '");
                whereCause.Append(SqlEscape(storageArea));
                whereCause.Append("'");
            }
            if (pointerType != null && pointerType.Length > 0)
            {
                whereCause.Append(" AND pointer_type = '");
                whereCause.Append(SqlEscape(pointerType));
                whereCause.Append("'");
            }
            // Free means an empty or NULL data_id; the ordering and limit are appended to the
            // WHERE text, so the lowest order_number wins. Example: ParentId "b1", PointerType "A"
            // and no StorageArea give parent_id = 'b1' AND pointer_type = 'A' AND (data_id = '' OR
            // data_id IS NULL) ORDER BY order_number LIMIT 1.
            whereCause.Append(" AND (data_id = '' OR data_id IS NULL) ORDER BY order_number LIMIT 1");
            MemoryBlockPointerEntity entity = PointerDbContext.SelectOneByWhere(whereCause.ToString());
            if (entity != null)
            {
                entityJson = JObject.FromObject(entity);
            }
            return entityJson;
        }

        public void DeletePointerList(string param)
        {
            // Removes every pointer under the given parent.
            PointerDbContext.DeleteByWhere("parent_id = '" + SqlEscape(param) + "'");
        }

        public void ClearPointerList()
        {
            // Removes every pointer row regardless of parent.
            PointerDbContext.DeleteAll();
        }

        /// <summary>
        /// Same quote doubling as the mapper's copy; a null value appends nothing, so a null parent
        /// id becomes parent_id = ''.
        /// </summary>
        private static string SqlEscape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
