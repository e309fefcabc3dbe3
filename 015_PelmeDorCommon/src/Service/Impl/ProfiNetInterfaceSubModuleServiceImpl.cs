/*
 * Manages sub-module rows that hang under a parent record through parent_id, with JSON in and out.
 * Inserts, deletes and reads go through ModuleDbContext, and parent-scoped calls build where text
 * with single quotes in the id doubled. The clock and update-time fields are changed through
 * ModuleMapper instead. Parent lookups and lists are ordered by order_number, and reads give null
 * rather than an empty token when nothing matches.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "ProfiNetInterfaceSubModuleService", Type = typeof(IProfiNetInterfaceSubModuleService))]
    public class ProfiNetInterfaceSubModuleServiceImpl : IProfiNetInterfaceSubModuleService
    {
        [AppResource("ProfiNetInterfaceSubModuleDbContext")]
        public ProfiNetInterfaceSubModuleDbContext ModuleDbContext;

        [AppResource("ProfiNetInterfaceSubModuleMapper")]
        public IProfiNetInterfaceSubModuleMapper ModuleMapper;

        /// <summary>
        /// The new GUID replaces any Id sent in the JSON and is returned as the row's key.
        /// </summary>
        public string AddModule(JToken param)
        {
            string id = null;
            ProfiNetInterfaceSubModuleEntity moduleEntity = param.ToObject<ProfiNetInterfaceSubModuleEntity>();
            id = Guid.NewGuid().ToString();
            moduleEntity.Id = id;
            ModuleDbContext.Add(moduleEntity);
            return id;
        }

        public void UpdateModule(JToken param)
        {
            // All four values are read as strings by exact key; a missing key reaches the mapper
            // as null.
            string moduleId = param.Value<string>("ModuleId");
            string sendClock = param.Value<string>("SendClock");
            string updateTimeMode = param.Value<string>("UpdateTimeMode");
            string updateTimeValue = param.Value<string>("UpdateTimeValue");
            ModuleMapper.UpdateModule(moduleId, sendClock,updateTimeMode,updateTimeValue);
        }

        public void DeleteModule(string param)
        {
            ModuleDbContext.DeleteByPrimaryKey(param);
        }
        public void DeleteModuleByParentId(string param)
        {
            // Doubling single quotes keeps the id inside one SQL string literal, for example a'b
            // becomes parent_id = 'a''b'; a null id yields parent_id = ''.
            ModuleDbContext.DeleteByWhere($"parent_id = '{param?.Replace("'", "''")}'");
        }
        /// <summary>
        /// Issues the same delete as DeleteModuleByParentId, removing every sub-module under that
        /// parent.
        /// </summary>
        public void DeleteModuleListByParentId(string param)
        {
            ModuleDbContext.DeleteByWhere($"parent_id = '{param?.Replace("'", "''")}'");
        }

        public JToken GetModule(string param)
        {
            JToken moduleToken = null;
            ProfiNetInterfaceSubModuleEntity module = ModuleDbContext.SelectByPrimaryKey(param);
            if (module != null)
            {
                moduleToken = JObject.FromObject(module);
            }
            return moduleToken;
        }
        public JToken GetModuleByParentId(string param)
        {
            JToken moduleToken = null;
            // Only one child is taken; the where text carries ORDER BY order_number, so which row
            // is chosen follows that column.
            ProfiNetInterfaceSubModuleEntity module = ModuleDbContext.SelectOneByWhere($"parent_id = '{param?.Replace("'", "''")}' ORDER BY order_number");
            if (module != null)
            {
                moduleToken = JObject.FromObject(module);
            }
            return moduleToken;
        }
        public JArray GetModuleList(string param)
        {
            JArray moduleArray = null;
            // Children come back sorted by order_number, with the same quote doubling as the
            // parent-scoped deletes.
            List<ProfiNetInterfaceSubModuleEntity> moduleEntityList = ModuleDbContext.SelectByWhere($"parent_id = '{param?.Replace("'", "''")}' ORDER BY order_number");
            if (moduleEntityList != null && moduleEntityList.Count > 0)
            {
                moduleArray = JArray.FromObject(moduleEntityList);
            }
            // A null list or zero rows give null instead of an empty array, so callers must
            // null-check.
            if (moduleArray != null && moduleArray.Count > 0)
            {
                return moduleArray;
            }
            else
            {
                return null;
            }
        }
    }


}
