/*
 * Stores module records that belong to a parent through parent_id, going straight through
 * ProfiNetModuleDbContext with no mapper and no update. JSON becomes ProfiNetModuleEntity objects
 * on add, and entities become JSON on read. Null stands for not found, both for a single module
 * and for an empty list.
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
    [AppService(Name = "ProfiNetModuleService", Type = typeof(IProfiNetModuleService))]
    public class ProfiNetModuleServiceImpl : IProfiNetModuleService
    {
        [AppResource("ProfiNetModuleDbContext")]
        public ProfiNetModuleDbContext ModuleDbContext;

        /// <summary>
        /// The fresh GUID overrides any Id in the JSON and is returned as the module's key.
        /// </summary>
        public string AddModule(JToken param)
        {
            string id = null;
            ProfiNetModuleEntity moduleEntity =param.ToObject<ProfiNetModuleEntity>();
            id = Guid.NewGuid().ToString();
            moduleEntity.Id = id;
            ModuleDbContext.Add(moduleEntity);
            return id;
        }

        public void DeleteModule(string param)
        {
            ModuleDbContext.DeleteByPrimaryKey(param);
        }

        public JToken GetModule(string param)
        {
            JToken moduleToken = null;
            ProfiNetModuleEntity module = ModuleDbContext.SelectByPrimaryKey(param);
            if (module != null)
            {
                moduleToken = JObject.FromObject(module);
            }
            return moduleToken;
        }

        public JArray GetModuleList(string param)
        {
            JArray moduleArray = null;
            // Modules come back in order_number order; a single quote in the parent id is doubled,
            // and a null id matches parent_id = ''.
            List<ProfiNetModuleEntity> moduleEntityList = ModuleDbContext.SelectByWhere($"parent_id = '{param?.Replace("'", "''")}' ORDER BY order_number");
            if (moduleEntityList != null && moduleEntityList.Count > 0)
            {
                moduleArray = JArray.FromObject(moduleEntityList);
            }
            // An empty result is returned as null, not as an empty JArray.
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
