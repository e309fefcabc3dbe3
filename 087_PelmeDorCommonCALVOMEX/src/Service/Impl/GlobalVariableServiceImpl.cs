/*
 * Manages global variable rows. JSON records are converted to GlobalVariableEntity for inserts,
 * field updates go through the variable mapper, and deletes and reads go through the variable DB
 * context with hand-built WHERE text. Variables are addressed by data id (used as the primary
 * key), by the integer variable id, or by name, and grouped by group id. Reads return null on no
 * match, and the group list comes back ordered by address and then bit offset.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.DataBase;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Text;
using PelmeDor.Common.CALVOMEX.Dao;
using PelmeDor.Common.CALVOMEX.Entity;

namespace PelmeDor.Common.CALVOMEX.Service.Impl
{
    [AppService(Name = "GlobalVariableService", Type = typeof(IGlobalVariableService))]
    public class GlobalVariableServiceImpl: IGlobalVariableService
    {
        [AppResource("GlobalVariableDbContext")]
        public GlobalVariableDbContext VariableDbContext;
        [AppResource("GlobalVariableMapper")]
        public IGlobalVariableMapper VariableMapper;

        public void AddVariable(JToken param)
        {
            // Newtonsoft matches JSON property names to entity members, and properties with no
            // matching member are dropped.
            GlobalVariableEntity entity = param.ToObject<GlobalVariableEntity>();
            VariableDbContext.Add(entity);
        }

        public void UpdateGroupName(JToken param)
        {
            // Keyed by GroupId, not DataId; the mapper receives only the group id and the new
            // group name.
            string groupId = param.Value<string>("GroupId");
            string groupName = param.Value<string>("GroupName");
            VariableMapper.UpdateGroupName(groupId, groupName);
        }

        public void UpdateVariableId(JToken param)
        {
            string dataId = param.Value<string>("DataId");
            // VariableId is converted to int by Newtonsoft before being written for this data id.
            int variableId = param.Value<int>("VariableId");
            VariableMapper.UpdateVariableId(dataId, variableId);
        }

        public void UpdateVariable(JToken param)
        {
            string dataId = param.Value<string>("DataId");
            string name = param.Value<string>("Name");
            string dataType = param.Value<string>("DataType");
            bool opc = param.Value<bool>("OPC");
            string desc = param.Value<string>("Description");
            // Takes the same five fields as UpdateVariableWithDataType; the only difference here
            // is which mapper method receives them.
            VariableMapper.UpdateVariable(dataId, name, dataType, opc, desc);
        }

        public void UpdateVariableWithDataType(JToken param)
        {
            string dataId = param.Value<string>("DataId");
            string name = param.Value<string>("Name");
            string dataType = param.Value<string>("DataType");
            bool opc = param.Value<bool>("OPC");
            string desc = param.Value<string>("Description");
            VariableMapper.UpdateVariableWithDataType(dataId, name, dataType, opc, desc);
        }

        public void DeleteVariableById(int param)
        {
            // An int needs no quoting, so id 5 gives variable_id = 5.
            VariableDbContext.DeleteByWhere("variable_id = " + param.ToString());
        }
        public void DeleteVariableByDataId(string param)
        {
            VariableDbContext.DeleteByWhere("data_id = '" + EscapeSql(param) + "'");
        }
        public void DeleteVariableList(string param)
        {
            // Removes every variable in one group; for example, group g1 gives group_id = 'g1'.
            VariableDbContext.DeleteByWhere("group_id = '" + EscapeSql(param) + "'");
        }
        public void ClearVariableList()
        {
            // Removes all variable rows across every group.
            VariableDbContext.DeleteAll();
        }

        public JToken GetVariableById(int param)
        {
            JToken record = null;
            // Finds a row by variable_id, the integer id, not by the data id that
            // GetVariableByDataId uses as the primary key.
            GlobalVariableEntity entity = VariableDbContext.SelectOneByWhere("variable_id = " + param.ToString());
            if (entity != null)
            {
                record = JObject.FromObject(entity);
            }
            return record;
        }

        public JToken GetVariableByDataId(string param)
        {
            JToken record = null;
            GlobalVariableEntity entity = VariableDbContext.SelectByPrimaryKey(param);
            if (entity != null)
            {
                record = JObject.FromObject(entity);
            }
            return record;
        }

        public JToken GetVariableByName(string param)
        {
            JToken record = null;
            // A null name becomes name = '' since concatenating null adds nothing.
            GlobalVariableEntity entity = VariableDbContext.SelectOneByWhere("name = '" + EscapeSql(param) + "'");
            if (entity != null)
            {
                record = JObject.FromObject(entity);
            }
            return record;
        }

        public JArray GetVariableList(string param)
        {
            JArray list = null;
            // 根据组获取变量
            StringBuilder sbWhere = new StringBuilder("group_id = '");
            sbWhere.Append(EscapeSql(param));
            // ORDER BY is appended after the filter, so group g1 gives group_id = 'g1' ORDER BY
            // addr_offset, bit_offset. This lists variables by address and then by bit.
            sbWhere.Append("' ORDER BY addr_offset, bit_offset");
            List<GlobalVariableEntity> variables = VariableDbContext.SelectByWhere(sbWhere.ToString());
            // No rows yields null rather than an empty array.
            if (variables != null && variables.Count > 0)
            {
                list = JArray.FromObject(variables);
            }
            return list;
        }

        /// <summary>
        /// Doubles single quotes so a value like a'b stays inside the quoted literal as a''b; null
        /// is returned as null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }
    }
}
