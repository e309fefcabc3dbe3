/*
 * Keeps channel groups. AddGroup inserts a token as a new entity under a generated GUID, and
 * UpdateGroup sends name and description to the mapper. Delete and get work by primary key, while
 * GetGroupList filters by parent_id. Reads convert entities to JSON and yield null rather than an
 * empty result when nothing is found.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using PelmeDor.P600.Dao;
using PelmeDor.P600.Entity;

namespace PelmeDor.P600.Service.Impl
{
    [AppService(Name = "ChannelGroupService", Type = typeof(IChannelGroupService))]
    public class ChannelGroupServiceImpl : IChannelGroupService
    {
        [AppResource("ChannelGroupDbContext")]
        public ChannelGroupDbContext GroupDbContext;

        [AppResource("ChannelGroupMapper")]
        public IChannelGroupMapper GroupMapper;
        public string AddGroup(JToken param)
        {
            string groupId = null;

            //读入对象
            ChannelGroupEntity groupEntity = param.ToObject<ChannelGroupEntity>();

            // Any Id supplied in param is replaced, so callers must use the returned id to address
            // the new group.
            groupId = Guid.NewGuid().ToString();
            groupEntity.Id = groupId;
            GroupDbContext.Add(groupEntity);

            return groupId;
        }

        public void UpdateGroup(JToken param)
        {
            //分组ID
            string groupId = param.Value<string>("GroupId");
            //名称
            string name = param.Value<string>("Name");
            //描述
            string description = param.Value<string>("Description");

            // GroupId, Name and Description come from the token; absent keys are passed on as
            // null.
            GroupMapper.UpdateGroup(groupId, name, description);
        }

        public void DeleteGroup(string param)
        {
            GroupDbContext.DeleteByPrimaryKey(param);
        }

        public JToken GetGroup(string param)
        {
            JToken groupData = null;

            // A missing key gives null here rather than an empty object.
            ChannelGroupEntity groupEntity = GroupDbContext.SelectByPrimaryKey(param);
            if (groupEntity != null)
            {
                groupData = JObject.FromObject(groupEntity);
            }

            return groupData;
        }
        public JArray GetGroupList(string param)
        {
            JArray groupArray = null;

            // Quotes in the parent id are doubled for the literal. A null param becomes parent_id
            // = ''.
            List<ChannelGroupEntity> groupList = GroupDbContext.SelectByWhere("parent_id = '" + param?.Replace("'", "''") + "'");
            if (groupList != null && groupList.Count > 0)
            {
                groupArray = JArray.FromObject(groupList);
            }

            //若存在则返回
            if (groupArray != null && groupArray.Count > 0)
            {
                return groupArray;
            }

            return null;
        }
    }
}
