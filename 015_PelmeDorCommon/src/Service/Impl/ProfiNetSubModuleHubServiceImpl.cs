/*
 * Keeps sub-module hub records keyed by a generated GUID and linked to a parent through parent_id.
 * Inserts, deletes and reads use HubDbContext, while Name and Description changes go through
 * HubMapper by hub id only. Parent-scoped delete and lookup build where text with single quotes
 * doubled, and reads return null when nothing matches.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "ProfiNetSubModuleHubService", Type = typeof(IProfiNetSubModuleHubService))]
    public class ProfiNetSubModuleHubServiceImpl : IProfiNetSubModuleHubService
    {
        [AppResource("ProfiNetSubModuleHubDbContext")]
        public ProfiNetSubModuleHubDbContext HubDbContext;

        [AppResource("ProfiNetSubModuleHubMapper")]
        public IProfiNetSubModuleHubMapper HubMapper;

        /// <summary>
        /// The GUID replaces any Id the JSON holds and is the key handed back.
        /// </summary>
        public string AddHub(JToken param)
        {
            string id = null;
            ProfiNetSubModuleHubEntity hubEntity = param.ToObject<ProfiNetSubModuleHubEntity>();
            id = Guid.NewGuid().ToString();
            hubEntity.Id = id;
            HubDbContext.Add(hubEntity);
            return id;
        }

        public void UpdateHub(JToken param)
        {
            // Keys are read exactly as written; missing ones reach the mapper as null.
            string hubId = param.Value<string>("HubId");
            string name = param.Value<string>("Name");
            string description = param.Value<string>("Description");
            HubMapper.UpdateHub(hubId, name, description);
        }

        public void DeleteHub(string param)
        {
            HubDbContext.DeleteByPrimaryKey(param);
        }
        public void DeleteHubByParentId(string param)
        {
            // Removes every hub under the parent; a null id becomes parent_id = ''.
            HubDbContext.DeleteByWhere($"parent_id = '{param?.Replace("'", "''")}'");
        }
        public JToken GetHub(string param)
        {
            JToken hubToken = null;
            ProfiNetSubModuleHubEntity hub = HubDbContext.SelectByPrimaryKey(param);
            if (hub != null)
            {
                hubToken = JObject.FromObject(hub);
            }
            return hubToken;
        }
        public JToken GetHubByParentId(string param)
        {
            JToken hubToken = null;
            // With no ORDER BY, the hub returned when a parent has several is whichever the
            // DbContext yields.
            ProfiNetSubModuleHubEntity hub = HubDbContext.SelectOneByWhere($"parent_id = '{param?.Replace("'", "''")}'");
            if (hub != null)
            {
                hubToken = JObject.FromObject(hub);
            }
            return hubToken;
        }
    }
}
