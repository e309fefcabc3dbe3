/*
 * Stores PLC variables. Add, single delete and single read use the entity context, while update
 * and two of the list reads go through a mapper. The by-parent delete and the by-area list build
 * their WHERE text here, with each value quote-doubled by EscapeSql. Reads return null rather than
 * an empty object or array when nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Mimevan.Tools.App.Local;
using PelmeDor.Common.Dao;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Type = typeof(IPLCVariableService), Name = "PLCVariableService")]
    public class PLCVariableServiceImpl : IPLCVariableService
    {

        #region 定义

        [AppResource("PLCVariableDbContext")]
        public PLCVariableDbContext VariableDbContext;

        [AppResource("PLCVariableMapper")]
        public IPLCVariableMapper VariableMapper;

        #endregion

        #region 变量
        /// <summary>
        /// Assigns a new GUID key over any Id sent in and returns that key.
        /// </summary>
        public String AddVariable(JToken param)
        {
            String result = null;
            PLCVariableEntity entity = param.ToObject<PLCVariableEntity>();
            result = Guid.NewGuid().ToString();
            entity.Id = result;
            this.VariableDbContext.Add(entity);
            return result;
        }

        public void UpdateVariable(JToken param)
        {
            PLCVariableEntity entity = param.ToObject<PLCVariableEntity>();
            // Unlike the update in the other services here, the whole entity goes to the mapper
            // instead of the entity context.
            VariableMapper.UpdateVariable(entity);
        }

        public void DeleteVariable(String param)
        {
            this.VariableDbContext.DeleteByPrimaryKey(param);
        }

        /// <summary>
        /// Removes all variables under one parent in one statement.
        /// </summary>
        public void DeleteVariableList(String param)
        {
            this.VariableDbContext.DeleteByWhere("parent_id = '" + EscapeSql(param) + "'");
        }

        public JToken GetVariable(String param)
        {
            JToken result = null;

            PLCVariableEntity vo = VariableDbContext.SelectByPrimaryKey(param);
            if (vo != null)
            {
                result = JObject.FromObject(vo);
            }

            return result;
        }

        public JArray GetVariableList(String param)
        {
            JArray result = null;

            // The filter and order of this list are decided by the mapper.
            List<PLCVariableEntity> dataList = this.VariableMapper.SelectVariableList(param);
            if (dataList != null && dataList.Count > 0)
            {
                result = JArray.FromObject(dataList);
            }

            return result;
        }
        public JArray GetVariableListByArea(JToken param)
        {
            String parentId = param.Value<String>("ParentId");
            String storageArea = param.Value<String>("StorageArea");
            JArray result = null;
            StringBuilder whereSql = new StringBuilder("parent_id = '");
            whereSql.Append(EscapeSql(parentId));
            whereSql.Append("' AND storage_area = '");
            whereSql.Append(EscapeSql(storageArea));
            // Results are sorted by addr_offset, then by bit_offset. For example, with parent p1
            // and area D, a variable at offset 4 bit 0 comes before one at offset 4 bit 3, and
            // both come before offset 5.
            whereSql.Append("' ORDER BY addr_offset, bit_offset ");
            List<PLCVariableEntity> dataList = this.VariableDbContext.SelectByWhere(whereSql.ToString());
            if (dataList != null && dataList.Count > 0)
            {
                result = JArray.FromObject(dataList);
            }
            return result;
        }
        public JArray GetVariableListByGroup(String param)
        {
            JArray result = null;
            // The mapper finds the group's variables from the group key. An empty result gives
            // null.
            List<PLCVariableEntity> dataList = this.VariableMapper.SelectVariableListByGroup(param);
            if (dataList != null && dataList.Count > 0)
            {
                result = JArray.FromObject(dataList);
            }
            return result;
        }
        #endregion

        /// <summary>
        /// Replaces each ' with '' before the value is placed between quotes. Null comes back as
        /// null.
        /// </summary>
        private static String EscapeSql(String value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

    }

}
