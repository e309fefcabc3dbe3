/*
 * Maps JSON to channel group entities for insert and update, reads single groups or the active
 * children of a parent back as JSON, and passes deletes to the group mapper. New records always
 * receive a fresh GUID as their id.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P700.Dao;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Service.Impl
{
    [AppService(Types = new Type[] { typeof(IChannelGroupService) }, Names = new string[] { "ChannelGroupService" })]
    public class ChannelGroupServiceImpl : IChannelGroupService
    {
        [AppResource("ChannelGroupDbContext")]
        public ChannelGroupDbContext GroupDbContext = null;

        [AppResource("ChannelGroupMapper")]
        public IChannelGroupMapper GroupMapper = null;

        public string AddGroup(JToken param)
        {
            string id = null;
            ChannelGroupEntity groupEntity = param.ToObject<ChannelGroupEntity>();
            // Any Id in the incoming JSON is overwritten, and the generated id is returned to the
            // caller.
            id = Guid.NewGuid().ToString();
            groupEntity.Id = id;
            this.GroupDbContext.Add(groupEntity);
            return id;
        }

        public void UpdateGroup(JToken param)
        {
            ChannelGroupEntity groupEntity = param.ToObject<ChannelGroupEntity>();
            // The Id is taken from the JSON as given; none is generated here.
            this.GroupDbContext.Update(groupEntity);
        }

        public void DeleteGroup(string param)
        {
            GroupMapper.DeleteGroup(param);
        }

        public JToken GetGroup(string param)
        {
            JToken jToken = null;
            var groupEntity = this.GroupDbContext.SelectByPrimaryKey(param);
            if (groupEntity!=null)
            {
                jToken = JObject.FromObject(groupEntity);
            }
            return jToken;
        }

        public JArray GetGroupList(string param)
        {
            JArray jArray = null;
            // Null becomes an empty string and each single quote is doubled before the value is
            // placed in the quoted literal; for example "a'b" becomes "a''b".
            string parentId = (param ?? string.Empty).Replace("'", "''");
            // Only rows with status 1 are returned.
            var groupEntities = this.GroupDbContext.SelectByWhere("parent_id = '" + parentId + "' AND status = 1");
            // An empty result gives null, not an empty array.
            if (groupEntities!=null && groupEntities.Count>0)
            {
                jArray = JArray.FromObject(groupEntities);
            }
            return jArray;
        }
    }
}
