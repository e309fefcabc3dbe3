/*
 * Stores and reads DP channels, turning JSON tokens into DPChannelEntity rows and rows back into
 * JObject or JArray. The two update methods read the channel key from either "ChannelId" or "Id"
 * and pass individual fields to the mapper, while insert, delete and reads use the database
 * context.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.DataBase;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// DP通道ImplService服务实现类
    /// </summary>
    [AppService(
        Names = new string[] { "DPChannelService" },
        Types = new Type[] { typeof(IDPChannelService) }
    )]
    public class DPChannelServiceImpl: IDPChannelService
    {
        /// <summary>
        /// DP通道数据库上下文
        /// </summary>
        [AppResource("DPChannelDbContext")]
        public DPChannelDbContext ChannelDbContext;

        /// <summary>
        /// DP通道Mapper
        /// </summary>
        [AppResource("DPChannelMapper")]
        public IDPChannelMapper ChannelMapper;

        /// <summary>
        /// 添加DP通道
        /// </summary>
        /// <param name="param">通道参数</param>
        /// <returns>添加成功的通道ID</returns>
        public string AddChannel(JToken param)
        {
            // The key is always generated here; the returned GUID string is the only way the
            // caller learns it.
            string id = null;
            DPChannelEntity channelEntity = param.ToObject<DPChannelEntity>();
            id = Guid.NewGuid().ToString();
            channelEntity.Id = id;
            ChannelDbContext.Add(channelEntity);
            return id;
        }

        /// <summary>
        /// 更新DP通道
        /// </summary>
        /// <param name="param">更新的通道参数</param>
        public void UpdateChannel(JToken param)
        {
            // "ChannelId" wins when it is present and non-empty; otherwise "Id" is used, so both
            // request shapes are accepted. If both are absent, the key is null.
            string id = param.Value<string>("ChannelId");
            if ((id == null) || (id.Length < 1))
            {
                id = param.Value<string>("Id");
            }
            string name = param.Value<string>("Name");
            // A missing "OPC" property reads as false, so an update without it passes false for
            // OPC communication.
            bool opcCommunication = param.Value<bool>("OPC");
            string description = param.Value<string>("Description");
            ChannelMapper.UpdateChannel(id, name, opcCommunication, description);
        }

        // Uses the same key fallback as UpdateChannel but sends only name and description to the
        // mapper, with no OPC flag.
        public void UpdateName(JToken param)
        {
            string id = param.Value<string>("ChannelId");
            if ((id == null) || (id.Length < 1))
            {
                id = param.Value<string>("Id");
            }
            string name = param.Value<string>("Name");
            string description = param.Value<string>("Description");
            ChannelMapper.UpdateName(id, name, description);
        }

        /// <summary>
        /// 删除DP通道
        /// </summary>
        /// <param name="param">需要删除的通道ID</param>
        public void DeleteChannel(string param)
        {
            ChannelDbContext.DeleteByPrimaryKey(param);
        }

        /// <summary>
        /// 获取DP通道（根据通道ID）
        /// </summary>
        /// <param name="param">通道ID</param>
        /// <returns>找到的DP通道</returns>
        public JToken GetChannel(string param)
        {
            JToken packJToken = null;
            DPChannelEntity tempEntity = ChannelDbContext.SelectByPrimaryKey(param);
            packJToken = JObject.FromObject(tempEntity);
            return packJToken;
        }

        /// <summary>
        /// 获取DP通道列表（根据组ID）
        /// </summary>
        /// <param name="param">组ID</param>
        /// <returns>找到的DP通道列表</returns>
        public JArray GetChannelList(string param)
        {
            JArray result = null;
            // Channels of one group are selected with the quote-doubled group ID and sorted by
            // order_number; an ID of g'1 becomes 'g''1'.
            string where = "parent_id = '" + param?.Replace("'", "''") + "' ORDER BY order_number";
            List<DPChannelEntity> tempEntityList = ChannelDbContext.SelectByWhere(where);
            // An empty result maps to null, not to an empty JArray.
            if ((tempEntityList != null) && (tempEntityList.Count > 0))
            {
                result = JArray.FromObject(tempEntityList);
            }
            return result;
        }

    }
}
