/*
 * Keeps system sub-module hub records through HubDbContext alone: add, delete and read, with no
 * update path. Records get a GUID key on insert and can be reached by that key or by parent_id.
 * Reads give null when no row matches.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "ProfiNetSystemSubModuleHubService", Type = typeof(IProfiNetSystemSubModuleHubService))]
    public class ProfiNetSystemSubModuleHubServiceImpl : IProfiNetSystemSubModuleHubService
    {
        [AppResource("ProfiNetSystemSubModuleHubDbContext")]
        public ProfiNetSystemSubModuleHubDbContext HubDbContext;

        /// <summary>
        /// The new GUID overrides any Id in the JSON and is returned as the hub's key.
        /// </summary>
        public string AddHub(JToken param)
        {
            string id = null;
            ProfiNetSystemSubModuleHubEntity hubEntity =
               param.ToObject<ProfiNetSystemSubModuleHubEntity>();
            id = Guid.NewGuid().ToString();
            hubEntity.Id = id;
            HubDbContext.Add(hubEntity);
            return id;
        }

        public void DeleteHub(string param)
        {
            HubDbContext.DeleteByPrimaryKey(param);
        }
        public void DeleteHubByParentId(string param)
        {
            // Single quotes in the id are doubled so it stays one literal; all hubs under the
            // parent are deleted.
            HubDbContext.DeleteByWhere($"parent_id = '{param?.Replace("'", "''")}'");
        }
        public JToken GetHub(string param)
        {
            JToken hubToken = null;
            ProfiNetSystemSubModuleHubEntity hub = HubDbContext.SelectByPrimaryKey(param);
            if (hub != null)
            {
                hubToken = JObject.FromObject(hub);
            }
            return hubToken;
        }
        public JToken GetHubByParentId(string param)
        {
            JToken hubToken = null;
            // Only one hub is taken, with no ORDER BY, so the choice among several under a parent
            // is left to the DbContext.
            ProfiNetSystemSubModuleHubEntity hub = HubDbContext.SelectOneByWhere($"parent_id = '{param?.Replace("'", "''")}'");
            if (hub != null)
            {
                hubToken = JObject.FromObject(hub);
            }
            return hubToken;
        }
    }


}
