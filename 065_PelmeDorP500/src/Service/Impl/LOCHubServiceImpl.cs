using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.P500.Dao;
using PelmeDor.P500.Entity;

namespace PelmeDor.P500.Service.Impl
{
    /// <summary>
    /// Stores the loop controller hubs (loc_hubs), one under each CPU or CI510, keyed by the parent ID.
    /// </summary>
    [AppService(Name = "LOCHubService", Type = typeof(ILOCHubService))]
    public class LOCHubServiceImpl : ILOCHubService
    {
        [AppResource("LOCHubDbContext")]
        public LOCHubDbContext HubDbContext;

        [AppResource("LOCHubMapper")]
        public ILOCHubMapper HubMapper;

        public string AddHub(JToken param)
        {
            var hubEntity = param.ToObject<LOCHubEntity>();
            // A new GUID always replaces any Id in the input.
            hubEntity.Id = Guid.NewGuid().ToString();
            HubDbContext.Add(hubEntity);
            return hubEntity.Id;
        }

        /// <summary>
        /// Takes HubId, Name and Description (DataLinkLOCHubRefreshServiceImpl).
        /// </summary>
        public void UpdateHub(JToken param)
        {
            HubMapper.UpdateHub(param.Value<string>("HubId"), param.Value<string>("Name"), param.Value<string>("Description"));
        }

        public void DeleteHub(string param)
        {
            HubDbContext.DeleteByPrimaryKey(param);
        }

        public void DeleteHubByParentId(string param)
        {
            HubDbContext.DeleteByWhere("parent_id = '" + param?.Replace("'", "''") + "'");
        }

        public JToken GetHub(string param)
        {
            var hubEntity = HubDbContext.SelectByPrimaryKey(param);
            return hubEntity == null ? null : JObject.FromObject(hubEntity);
        }

        public JToken GetHubByParentId(string param)
        {
            var hubEntity = HubDbContext.SelectOneByWhere("parent_id = '" + param?.Replace("'", "''") + "'");
            return hubEntity == null ? null : JObject.FromObject(hubEntity);
        }
    }
}
