/*
 * Stores and reads DP template channels, mapping JSON tokens to DPTemplateChannelEntity rows and
 * back through one injected database context. Updates replace the whole entity rather than single
 * fields, and lists are per group, sorted by order_number.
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
    /// DP模板通道ImplService服务实现类
    /// </summary>
    [AppService(
        Names = new string[] { "DPTemplateChannelService" },
        Types = new Type[] { typeof(IDPTemplateChannelService) }
    )]
    public class DPTemplateChannelServiceImpl: IDPTemplateChannelService
    {
        /// <summary>
        /// DP模板通道数据库上下文
        /// </summary>
        [AppResource("DPTemplateChannelDbContext")]
        public DPTemplateChannelDbContext ChannelDbContext;

        /// <summary>
        /// 添加DP模板通道
        /// </summary>
        /// <param name="param">通道参数</param>
        /// <returns>添加成功的通道ID</returns>
        public string AddChannel(JToken param)
        {
            // The key is generated here and returned; any Id sent in the JSON is discarded.
            string id = null;
            DPTemplateChannelEntity channelEntity = param.ToObject<DPTemplateChannelEntity>();
            id = Guid.NewGuid().ToString();
            channelEntity.Id = id;
            ChannelDbContext.Add(channelEntity);
            return id;
        }

        /// <summary>
        /// 更新DP模板通道
        /// </summary>
        /// <param name="param">更新的通道参数</param>
        public void UpdateChannel(JToken param)
        {
            // The entity is built solely from the JSON and passed to Update whole; unlike
            // DPChannelServiceImpl, there is no key fallback or field-by-field mapper call.
            DPTemplateChannelEntity channelEntity = param.ToObject<DPTemplateChannelEntity>();
            ChannelDbContext.Update(channelEntity);
        }

        /// <summary>
        /// 删除DP模板通道
        /// </summary>
        /// <param name="param">需要删除的通道ID</param>
        public void DeleteChannel(string param)
        {
            // Removes the channel row with this key.
            ChannelDbContext.DeleteByPrimaryKey(param);
        }

        /// <summary>
        /// 获取DP模板通道（根据通道ID）
        /// </summary>
        /// <param name="param">通道ID</param>
        /// <returns>找到的DP模板通道</returns>
        public JToken GetChannel(string param)
        {
            JToken result = null;
            // Fetches one channel by key and serialises all its public members.
            DPTemplateChannelEntity tempEntity = ChannelDbContext.SelectByPrimaryKey(param);
            result = JObject.FromObject(tempEntity);
            return result;
        }

        /// <summary>
        /// 获取DP模板通道列表（根据组ID）
        /// </summary>
        /// <param name="param">组ID</param>
        /// <returns>找到的DP模板通道列表</returns>
        public JArray GetChannelList(string param)
        {
            JArray result = null;
            // The group ID goes into a quoted literal with single quotes doubled, e.g. g'7 becomes
            // 'g''7'; a null ID matches parent_id = ''.
            string where = "parent_id = '" + param?.Replace("'", "''") + "' ORDER BY order_number";
            List<DPTemplateChannelEntity> tempEntityList = ChannelDbContext.SelectByWhere(where);
            // No matching channels give null rather than an empty JArray, so callers must test for
            // null.
            if ((tempEntityList != null) && (tempEntityList.Count > 0))
            {
                result = JArray.FromObject(tempEntityList);
            }
            return result;
        }

    }
}
