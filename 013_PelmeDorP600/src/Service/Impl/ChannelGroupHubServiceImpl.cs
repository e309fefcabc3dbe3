/*
 * Stores and reads channel group hub rows. AddHub inserts through the DbContext and updates go
 * through the mapper keyed by parent id. Delete and lookup build a parent_id filter on the same
 * DbContext.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using PelmeDor.P600.Dao;
using PelmeDor.P600.Entity;

namespace PelmeDor.P600.Service.Impl
{
    [AppService(Name = "ChannelGroupHubService", Type = typeof(IChannelGroupHubService))]
    public class ChannelGroupHubServiceImpl : IChannelGroupHubService
    {
        [AppResource("ChannelGroupHubDbContext")]
        public ChannelGroupHubDbContext HubDbContext;

        [AppResource("ChannelGroupHubMapper")]
        public IChannelGroupHubMapper HubMapper;

        public string AddHub(JToken param)
        {
            string hubId = null;

            //读入对象
            ChannelGroupHubEntity hubEntity = param.ToObject<ChannelGroupHubEntity>();

            // Any Id in the incoming token is overwritten by a fresh GUID string, and that string
            // is what the caller gets back.
            hubId = Guid.NewGuid().ToString();
            hubEntity.Id = hubId;
            HubDbContext.Add(hubEntity);

            return hubId;
        }

        public void UpdateHubByParentId(JToken param)
        {
            //分组模块ID
            string moduleId = param.Value<string>("ParentId");
            //名称
            string name = param.Value<string>("Name");
            //描述
            string description = param.Value<string>("Description");

            // Absent keys in the token reach the mapper as null.
            HubMapper.UpdateHubByParentId(moduleId, name, description);
        }

        public void DeleteHubByParentId(string param)
        {
            // Single quotes are doubled so the id stays inside the quoted literal. A null param
            // concatenates as empty, giving parent_id = ''.
            HubDbContext.DeleteByWhere("parent_id = '" + param?.Replace("'", "''") + "'");
        }

        public JToken GetHubByParentId(string param)
        {
            JToken hubData = null;

            // Returns null when no row matches; otherwise the entity's properties serialized into
            // a JObject.
            ChannelGroupHubEntity hubEntity = HubDbContext.SelectOneByWhere("parent_id = '" + param?.Replace("'", "''") + "'");
            if (hubEntity != null)
            {
                hubData = JObject.FromObject(hubEntity);
            }

            return hubData;
        }
    }
}
