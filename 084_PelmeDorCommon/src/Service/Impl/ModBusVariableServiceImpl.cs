/*
 * Creates, updates, deletes and reads ModBus variable rows through one database context. JSON
 * input is turned into ModBusVariableEntity objects, and rows are turned back into JSON. Keys are
 * GUIDs generated on add. Single reads return null for an unknown id, and lists are filtered by
 * parent id.
 */
using System;
using System.Collections.Generic;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.DataBase;
using PelmeDor.Common.Entity;
using PelmeDor.Common.Dao;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// ModBus变量服务
    /// </summary>
    [AppService(Names = new string[] { "ModBusVariableService" }, Types = new Type[] { typeof(IModBusVariableService) })]
    public class ModBusVariableServiceImpl : IModBusVariableService
    {
        /// <summary>
        /// ModBus变量数据库上下文
        /// </summary>
        [AppResource("ModBusVariableDbContext")]
        public ModBusVariableDbContext VariableDbContext;
        
        /// <summary>
        /// 添加变量
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>返回变量Id</returns>
        public string AddVariable(JToken param)
        {
            string variableId = null;
            ModBusVariableEntity variable = param.ToObject<ModBusVariableEntity>();
            // Each add makes a new GUID that replaces any Id in the input, so sending the same
            // JSON twice creates two rows.
            variableId = Guid.NewGuid().ToString();
            variable.Id = variableId;
            this.VariableDbContext.Add(variable);
            return variableId;
        }

        /// <summary>
        /// 修改变量
        /// </summary>
        /// <param name="param">参数</param>
        public void UpdateVariable(JToken param)
        {
            // Properties missing from the JSON are left at their defaults in the entity that is
            // passed to Update.
            ModBusVariableEntity variable = param.ToObject<ModBusVariableEntity>();
            this.VariableDbContext.Update(variable);
        }

        /// <summary>
        /// 删除变量
        /// </summary>
        /// <param name="param">参数</param>
        public void DeleteVariable(string param)
        {
            // Deletion is by primary key, so it removes at most one variable row.
            this.VariableDbContext.DeleteByPrimaryKey(param);
        }

        /// <summary>
        /// 获取变量
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>返回变量</returns>
        public JToken GetVariable(string param)
        {
            JToken variable = null;
            ModBusVariableEntity variableInfo = this.VariableDbContext.SelectByPrimaryKey(param);
            // An unknown id returns null, because FromObject cannot take null.
            if (variableInfo != null)
            {
                variable = JObject.FromObject(variableInfo);
            }
            return variable;
        }

        /// <summary>
        /// 获取变量列表
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>返回变量列表</returns>
        public JArray GetVariableList(string param)
        {
            JArray variableArray = null;
            // A null parent becomes '' and single quotes are doubled; no ORDER BY is applied, so
            // row order is not fixed.
            List<ModBusVariableEntity> variableList = this.VariableDbContext.SelectByWhere("parent_id = '" + (param ?? string.Empty).Replace("'", "''") + "'");
            // As with the other list methods, an empty result gives null rather than an empty
            // array.
            if (variableList != null && variableList.Count > 0)
            {
                variableArray = JArray.FromObject(variableList);
            }
            return variableArray;
        }
    }
}
