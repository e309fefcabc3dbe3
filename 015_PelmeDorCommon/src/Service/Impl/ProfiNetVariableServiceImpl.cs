/*
 * Manages PROFINET variables. Adding, deleting, reading, listing and counting go through the
 * injected DbContext, while the OPC flag is changed through the mapper. Each variable gets a
 * generated GUID key and belongs to a parent, which the delete, list and count methods match with
 * a parent_id clause whose single quotes are doubled. Reads return JSON, or null when nothing
 * matches.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// ProfiNet变量数据服务实现
    /// </summary>
    [AppService(Name = "ProfiNetVariableService", Type = typeof(IProfiNetVariableService))]
    public class ProfiNetVariableServiceImpl : IProfiNetVariableService
    {
        /// <summary>
        /// 注入DAO
        /// </summary>
        [AppResource("ProfiNetVariableDbContext")]
        public ProfiNetVariableDbContext VariableDbContext;

        /// <summary>
        /// 注入变量映射
        /// </summary>
        [AppResource("ProfiNetVariableMapper")]
        public IProfiNetVariableMapper VariableMapper;

        public string AddVariable(JToken param)
        {
            string result = null;

            ProfiNetVariableEntity entity = param.ToObject<ProfiNetVariableEntity>();

            // A new GUID string replaces any Id in the incoming JSON. It is returned as the
            // variable's key.
            result = Guid.NewGuid().ToString();
            entity.Id = result;

            this.VariableDbContext.Add(entity);

            return result;
        }

        public void UpdateOPC(JToken param)
        {
            // The input must use the keys VariableId and OPC. Value<bool> converts the OPC value
            // to bool before the mapper is called.
            string variableId = param.Value<string>("VariableId");
            bool opc = param.Value<bool>("OPC");

            this.VariableMapper.UpdateOPC(variableId, opc);
        }

        public void DeleteVariableList(string param)
        {
            // Deletes every variable under the parent, not a single variable. A null parent id
            // gives parent_id = ''.
            this.VariableDbContext.DeleteByWhere("parent_id = '" + param?.Replace("'", "''") + "'");
        }

        public JToken GetVariable(string param)
        {
            JToken result = null;

            ProfiNetVariableEntity entity = this.VariableDbContext.SelectByPrimaryKey(param);

            if (entity != null)
            {
                result = JObject.FromObject(entity);
            }

            return result;
        }

        public JArray GetVariableList(string param)
        {
            JArray result = null;

            // Variables come back sorted by order_number within the parent.
            var list = this.VariableDbContext.SelectByWhere("parent_id = '" + param?.Replace("'", "''") + "' ORDER BY order_number");

            // A null or empty list leaves result null, so no matching variables returns null, not
            // an empty array.
            if (list != null && list.Count > 0)
            {
                result = JArray.FromObject(list);
            }

            return result;
        }

        public int GetCount(string param)
        {
            int result = 0;

            // Counts the rows that match the same parent_id clause used by the list and delete.
            // For a parent with no variables the count is expected to be 0.
            result = this.VariableDbContext.CountByWhere("parent_id = '" + param?.Replace("'", "''") + "'");

            return result;
        }
    }
}
