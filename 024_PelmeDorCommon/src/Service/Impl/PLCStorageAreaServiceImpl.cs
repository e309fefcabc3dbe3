/*
 * Keeps PLC storage-area records through a single entity context. Add assigns a new GUID key,
 * update and delete act on a whole entity or a primary key, and the list, by-name and bulk delete
 * queries select rows by parent_id. Each query string is built by concatenation, with every value
 * passed first through EscapeSql. Reads return null when no row matches instead of an empty
 * result.
 */
using System;
using System.Collections.Generic;
using Mimevan.Tools.App.Local;
using PelmeDor.Common.Dao;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Type = typeof(IPLCStorageAreaService), Name = "PLCStorageAreaService")]
    public class PLCStorageAreaServiceImpl : IPLCStorageAreaService
    {

        #region 定义
        [AppResource("PLCStorageAreaDbContext")]
        public PLCStorageAreaDbContext AreaDbContext;

        #endregion

        #region 设备存储区
        /// <summary>
        /// The returned GUID string replaces any Id sent in the JSON.
        /// </summary>
        public String AddStorageArea(JToken param)
        {
            String result = null;
            PLCStorageAreaEntity entity = param.ToObject<PLCStorageAreaEntity>();
            result = Guid.NewGuid().ToString();
            entity.Id = result;
            this.AreaDbContext.Add(entity);
            return result;
        }

        public void UpdateStorageArea(JToken param)
        {
            PLCStorageAreaEntity entity = param.ToObject<PLCStorageAreaEntity>();
            // The entity is built only from the JSON, so any property missing from the request
            // holds its type default when it is passed to Update.
            this.AreaDbContext.Update(entity);
        }

        public void DeleteStorageArea(String param)
        {
            this.AreaDbContext.DeleteByPrimaryKey(param);
        }

        public void DeleteStorageAreaList(String param)
        {
           // Removes every storage area under one parent at once.
           this.AreaDbContext.DeleteByWhere("parent_id = '"+EscapeSql(param)+"'");
        }

        public JToken GetStorageArea(String param)
        {
            JToken result = null;

            PLCStorageAreaEntity entity = AreaDbContext.SelectByPrimaryKey(param);
            if (entity != null)
            {
                result = JObject.FromObject(entity);
            }

            return result;
        }

        public JArray GetStorageAreaList(String param)
        {
            JArray result = null;

            // Results are sorted by order_number. The method returns null, not an empty JArray,
            // when the parent has no areas.
            List<PLCStorageAreaEntity> dataList = this.AreaDbContext.SelectByWhere("parent_id = '" + EscapeSql(param) + "' ORDER BY order_number");
            if (dataList != null && dataList.Count > 0)
            {
                result = JArray.FromObject(dataList);
            }

            return result;
        }

        public JToken GetStorageAreaByName(JToken param)
        {
            JToken result = null;
            String parentId = param.Value<String>("ParentId");
            String name = param.Value<String>("Name");
            // Matches on both parent_id and name, which are read from ParentId and Name in the
            // JSON; each is quote-doubled before it is placed in the text.
            PLCStorageAreaEntity entity = AreaDbContext.SelectOneByWhere("parent_id = '" + EscapeSql(parentId) + "' AND name = '"+EscapeSql(name)+"'");
            if (entity != null)
            {
                result = JObject.FromObject(entity);
            }
            return result;
        }

        #endregion

        /// <summary>
        /// Turns each ' into '' so that a value such as x'y cannot end the literal early. A null
        /// value is returned as null.
        /// </summary>
        private static String EscapeSql(String value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

    }

}
