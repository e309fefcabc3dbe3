/*
 * Keeps variable group hub records keyed by a generated GUID and linked to a parent through
 * parent_id. Inserts, deletes and reads use HubDbContext, while Name and Description changes go
 * through HubMapper, either for one hub or for those under a parent. Parent-scoped where text
 * doubles single quotes in the id, and reads return null when nothing matches.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "ProfiNetVariableGroupHubService", Type = typeof(IProfiNetVariableGroupHubService))]
    public class ProfiNetVariableGroupHubServiceImpl : IProfiNetVariableGroupHubService
    {
        [AppResource("ProfiNetVariableGroupHubDbContext")]
        public ProfiNetVariableGroupHubDbContext HubDbContext;

        [AppResource("ProfiNetVariableGroupHubMapper")]
        public IProfiNetVariableGroupHubMapper HubMapper;

        /// <summary>
        /// The GUID replaces any Id sent in the JSON and is what the caller receives.
        /// </summary>
        public string AddHub(JToken param)
        {
            string id = null;
            ProfiNetVariableGroupHubEntity hubEntity = param.ToObject<ProfiNetVariableGroupHubEntity>();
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
            // Deletes every hub under the parent; a null id yields parent_id = ''.
            HubDbContext.DeleteByWhere($"parent_id = '{param?.Replace("'", "''")}'");
        }
        /// <summary>
        /// Missing keys reach the mapper as null, so a partial JSON object still makes the call.
        /// </summary>
        public void UpdateHub(JToken param)
        {
            // Fields are read by exact key, so "Name" here matches the key UpdateHubByParentId
            // reads.
            string hubId = param.Value<string>("HubId");
            string name = param.Value<string>("Name");
            string description = param.Value<string>("Description");
            HubMapper.UpdateHub(hubId, name, description);
        }
        /// <summary>
        /// Keyed by ParentId instead of HubId, so the change is aimed at the hubs under that
        /// parent.
        /// </summary>
        public void UpdateHubByParentId(JToken param)
        {
            string parentId = param.Value<string>("ParentId");
            string name = param.Value<string>("Name");
            string description = param.Value<string>("Description");
            HubMapper.UpdateHubByParentId(parentId, name, description);
        }
        public JToken GetHub(string param)
        {
            JToken hubToken = null;
            ProfiNetVariableGroupHubEntity hub = HubDbContext.SelectByPrimaryKey(param);
            if (hub != null)
            {
                hubToken = JObject.FromObject(hub);
            }
            return hubToken;
        }
        public JToken GetHubByParentId(string param)
        {
            JToken hubToken = null;
            // No ORDER BY is given, so when a parent has several hubs the one returned depends on
            // the DbContext.
            ProfiNetVariableGroupHubEntity hub = HubDbContext.SelectOneByWhere($"parent_id = '{param?.Replace("'", "''")}'");
            if (hub != null)
            {
                hubToken = JObject.FromObject(hub);
            }
            return hubToken;
            
        }
    }
}
