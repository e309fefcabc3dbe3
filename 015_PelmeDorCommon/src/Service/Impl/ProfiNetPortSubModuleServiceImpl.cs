/*
 * Manages PROFINET port submodule records. Adding, deleting and reading by key or by parent go
 * through the injected DbContext, while the port settings are changed through the mapper. Each
 * record gets a generated GUID key. The list query builds a WHERE clause from the parent id, adds
 * an optional virtual-flag filter and sorts by order_number.
 */
using System;
using System.Text;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// 模块数据服务实现
    /// </summary>
    [AppService(Name = "ProfiNetPortSubModuleService", Type = typeof(IProfiNetPortSubModuleService))]
    public class ProfiNetPortSubModuleServiceImpl : IProfiNetPortSubModuleService
    {
        /// <summary>
        /// 注入DAO
        /// </summary>
        [AppResource("ProfiNetPortSubModuleDbContext")]
        public ProfiNetPortSubModuleDbContext ModuleDbContext;

        /// <summary>
        /// 注入映射
        /// </summary>
        [AppResource("ProfiNetPortSubModuleMapper")]
        public IProfiNetPortSubModuleMapper ModuleMapper;

        public string AddModule(JToken param)
        {
            string result = null;

            // The caller's JSON is bound to the entity by property name before the key is
            // assigned.
            ProfiNetPortSubModuleEntity entity = param.ToObject<ProfiNetPortSubModuleEntity>();

            // Any Id supplied in the JSON is discarded for a new GUID string, and that GUID is
            // returned to the caller.
            result = Guid.NewGuid().ToString();
            entity.Id = result;
            
            this.ModuleDbContext.Add(entity);

            return result;
        }

        public void UpdateModule(JToken param)
        {
            // These keys must match the incoming JSON exactly, including the capitals in MAUType
            // and EnableAutonegotiation. They are forwarded together in one mapper call.
            string moduleId = param.Value<string>("ModuleId");
            string mauType = param.Value<string>("MAUType");
            string transmissionRate = param.Value<string>("TransmissionRate");
            // Value<bool> converts the JSON value to bool.
            bool isMonitor = param.Value<bool>("Monitor");
            bool enableAutoNegotiation = param.Value<bool>("EnableAutonegotiation");

            this.ModuleMapper.UpdateModule(moduleId, mauType, transmissionRate, isMonitor, enableAutoNegotiation);
        }

        public void DeleteModule(string param)
        {
            this.ModuleDbContext.DeleteByPrimaryKey(param);
        }

        public JToken GetModule(string param)
        {
            JToken result = null;

            ProfiNetPortSubModuleEntity entity = this.ModuleDbContext.SelectByPrimaryKey(param);

            if (entity != null)
            {
                result = JObject.FromObject(entity);
            }

            return result;
        }

        public JArray GetModuleList(JToken param)
        {
            JArray result = null;
            string parentId = param.Value<string>("ParentId");
            // Single quotes in the parent id are doubled to keep it inside the literal. A null id
            // appends nothing, giving parent_id = ''.
            StringBuilder criteria = new StringBuilder("parent_id = '");
            criteria.Append(parentId?.Replace("'", "''"));
            criteria.Append("'");

            // The as-cast makes the virtual filter optional: when the input has no IsVirtual key,
            // or it is not a single value, no is_virtual condition is added and both kinds are
            // listed.
            JValue virtualValue = param["IsVirtual"] as JValue;

            if (virtualValue != null)
            {
                bool isVirtual = virtualValue.Value<bool>();

                criteria.Append(" AND is_virtual = ");

                // The flag is written as the SQL keyword TRUE or FALSE. For ParentId p1 and
                // IsVirtual false the clause is parent_id = 'p1' AND is_virtual = FALSE ORDER BY
                // order_number.
                if (isVirtual)
                {
                    criteria.Append("TRUE");
                }
                else
                {
                    criteria.Append("FALSE");
                }
            }

            // ORDER BY is appended last, after any filters, because it must follow the WHERE
            // conditions.
            criteria.Append(" ORDER BY order_number");

            var list = this.ModuleDbContext.SelectByWhere(criteria.ToString());

            if (list != null && list.Count > 0)
            {
                result = JArray.FromObject(list);
            }

            // A null or empty query result is returned as null, never as an empty array.
            if (result != null && result.Count > 0)
            {
                return result;
            }

            return null;
        }
    }
}
