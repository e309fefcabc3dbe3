/*
 * Stores and reads DP channel groups: inputs arrive as JSON tokens and become DPChannelGroupEntity
 * rows, and results go back as JObject or JArray. Inserts, deletes and reads use the database
 * context, while the description update goes through the mapper. Both are public AppResource
 * fields that are never assigned here, so they must be filled before any method runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.DataBase;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// DP通道组ImplService服务实现类
    /// </summary>
    [AppService(
        Names = new string[] { "DPChannelGroupService" },
        Types = new Type[] { typeof(IDPChannelGroupService) }
    )]
    public class DPChannelGroupServiceImpl: IDPChannelGroupService
    {
        /// <summary>
        /// DP通道组数据库上下文
        /// </summary>
        [AppResource("DPChannelGroupDbContext")]
        public DPChannelGroupDbContext GroupDbContext;

        /// <summary>
        /// DP通道组Mapper
        /// </summary>
        [AppResource("DPChannelGroupMapper")]
        public IDPChannelGroupMapper GroupMapper;

        /// <summary>
        /// 添加DP通道组
        /// </summary>
        /// <param name="param">通道组参数</param>
        /// <returns>添加成功的通道组ID</returns>
        public string AddGroup(JToken param)
        {
            // Any Id carried in the input JSON is overwritten by a new GUID string, and that
            // string is the key returned to the caller.
            string id = null;
            DPChannelGroupEntity channelGroupEntity = param.ToObject<DPChannelGroupEntity>();
            id = Guid.NewGuid().ToString();
            channelGroupEntity.Id = id;
            GroupDbContext.Add(channelGroupEntity);
            return id;
        }

        /// <summary>
        /// 更新DP通道组
        /// </summary>
        /// <param name="param">更新的通道组参数</param>
        public void UpdateGroup(JToken param)
        {
            // The group key is taken from the "ModuleId" property, not "Id"; a missing property
            // yields null, and only the description is passed on for change.
            string id = param.Value<string>("ModuleId");
            string description = param.Value<string>("Description");
            GroupMapper.UpdateGroup(id, description);
        }

        /// <summary>
        /// 删除DP通道组
        /// </summary>
        /// <param name="param">需要删除的通道组ID</param>
        public void DeleteGroup(string param)
        {
            GroupDbContext.DeleteByPrimaryKey(param);
        }

        /// <summary>
        /// 获取DP通道组（根据通道组ID）
        /// </summary>
        /// <param name="param">通道组ID</param>
        /// <returns>找到的DP通道组</returns>
        public JToken GetGroup(string param)
        {
            JToken packJToken = null;
            // Exactly one row is looked up by key, and all its public members are serialised into
            // the returned JObject.
            DPChannelGroupEntity tempEntity = GroupDbContext.SelectByPrimaryKey(param);
            packJToken = JObject.FromObject(tempEntity);
            return packJToken;
        }

        /// <summary>
        /// 获取DP通道组列表（根据通道包ID）
        /// </summary>
        /// <param name="param">通道包ID</param>
        /// <returns>找到通道的组列表</returns>
        public JArray GetGroupList(string param)
        {
            JArray result = null;
            // Single quotes are doubled so the ID stays inside the SQL literal: an ID of a'b gives
            // parent_id = 'a''b'. A null ID gives parent_id = '' because null concatenates as
            // empty text.
            string where = "parent_id = '" + param?.Replace("'", "''") + "' ORDER BY order_number";
            List<DPChannelGroupEntity> tempEntityList = GroupDbContext.SelectByWhere(where);
            // No rows give null rather than an empty array, so callers must check for null.
            if ((tempEntityList != null) && (tempEntityList.Count > 0))
            {
                result = JArray.FromObject(tempEntityList);
            }
            return result;
        }

        /// <summary>
        /// 获取所有通道组列表（根据DP设备ID）
        /// </summary>
        /// <param name="param">DP设备ID</param>
        /// <returns>找到的通道组列表</returns>
        public JArray GetGroupListByDeviceId(string param)
        {
            JArray result = null;
            // The subquery gathers the IDs of every pack whose parent is the given device, so the
            // result holds the groups of all that device's packs, sorted by order_number across
            // the whole set.
            StringBuilder builder = new StringBuilder("parent_id in (SELECT id FROM dp_channel_packs WHERE parent_id = '");
            builder.Append(param?.Replace("'", "''"));
            builder.Append("' ORDER BY order_number)  ORDER BY order_number");
            List<DPChannelGroupEntity> tempEntityList = GroupDbContext.SelectByWhere(builder.ToString());
            if ((tempEntityList != null) && (tempEntityList.Count > 0))
            {
                result = JArray.FromObject(tempEntityList);
            }
            return result;
        }

    }
}
