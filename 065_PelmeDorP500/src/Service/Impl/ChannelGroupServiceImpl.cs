/*
 * Stores, reads and deletes channel group rows through the injected ChannelGroupDbContext,
 * converting between ChannelGroupEntity and JSON. Lookups that find nothing return null rather
 * than an empty object or array.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using PelmeDor.P500.Dao;
using PelmeDor.P500.Entity;

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Name = "ChannelGroupService", Type = typeof(IChannelGroupService))]
    public class ChannelGroupServiceImpl : IChannelGroupService
    {
        //数据库上下文
        [AppResource("ChannelGroupDbContext")] public ChannelGroupDbContext GroupDbContext;

        //将项目写入到数据库中
        public string AddGroup(JToken param)
        {
            string groupId = null;

            ChannelGroupEntity groupEntity = param.ToObject<ChannelGroupEntity>();
            // Any Id present in the incoming JSON is overwritten with a fresh GUID string, which
            // is also the value handed back to the caller.
            groupId = System.Guid.NewGuid().ToString();
            groupEntity.Id = groupId;
            GroupDbContext.Add(groupEntity);
            return groupId;
        }

        //从数据库中查询出项目
        public JToken GetGroup(string param)
        {
            JToken result = null;
            ChannelGroupEntity groupEntity = GroupDbContext.SelectByPrimaryKey(param);
            if (groupEntity != null)
            {
                result = JObject.FromObject(groupEntity);
            }
            return result;
        }

        //从数据库中删除通道分组
        public void DeleteGroup(string param)
        {
            GroupDbContext.DeleteByPrimaryKey(param);
        }

        //从数据库中按序号查询出器列表
        public JArray GetGroupList(string param)
        {
            JArray result = null;
            // Single quotes in the parent id are doubled before it is placed inside the quoted
            // literal; a null id yields parent_id = '', and rows come back sorted by order_number.
            List<ChannelGroupEntity> groupEntityList = GroupDbContext.SelectByWhere("parent_id = '" + param?.Replace("'", "''") + "' ORDER BY order_number");
            if (groupEntityList != null && groupEntityList.Count > 0)
            {
                result = JArray.FromObject(groupEntityList);
            }
            return result;
        }

    }
}
