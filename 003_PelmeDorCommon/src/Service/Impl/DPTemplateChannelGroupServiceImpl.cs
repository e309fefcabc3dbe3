/*
 * Stores and reads DP template channel groups, mapping JSON tokens to DPTemplateChannelGroupEntity
 * rows and back. Only the database context is injected, and there is no update method, so groups
 * are added, deleted, fetched by key or listed by parent.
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
    /// DP模板通道组ImplService服务实现类
    /// </summary>
    [AppService(
        Names = new string[] { "DPTemplateChannelGroupService" },
        Types = new Type[] { typeof(IDPTemplateChannelGroupService) }
    )]
    public class DPTemplateChannelGroupServiceImpl: IDPTemplateChannelGroupService
    {
        /// <summary>
        /// DP模板通道组数据库上下文
        /// </summary>
        [AppResource("DPTemplateChannelGroupDbContext")]
        public DPTemplateChannelGroupDbContext GroupDbContext;

        /// <summary>
        /// 添加DP模板通道组
        /// </summary>
        /// <param name="param">通道组参数</param>
        /// <returns>添加成功的通道组ID</returns>
        public string AddGroup(JToken param)
        {
            // The generated GUID overwrites any Id in the input and is the value returned.
            string id = null;
            DPTemplateChannelGroupEntity channelGroupEntity = param.ToObject<DPTemplateChannelGroupEntity>();
            id = Guid.NewGuid().ToString();
            channelGroupEntity.Id = id;
            GroupDbContext.Add(channelGroupEntity);
            return id;
        }

        /// <summary>
        /// 删除DP模板通道组
        /// </summary>
        /// <param name="param">需要删除的通道组ID</param>
        public void DeleteGroup(string param)
        {
            // Removes the group row by key; its channels are not touched by this method.
            GroupDbContext.DeleteByPrimaryKey(param);
        }

        /// <summary>
        /// 获取DP模板通道组（根据通道组ID）
        /// </summary>
        /// <param name="param">通道组ID</param>
        /// <returns>找到的DP模板通道组</returns>
        public JToken GetGroup(string param)
        {
            JToken result = null;
            // Loads one row by key and serialises it, property by property, into a JObject.
            DPTemplateChannelGroupEntity tempEntity = GroupDbContext.SelectByPrimaryKey(param);
            result = JObject.FromObject(tempEntity);
            return result;
        }

        /// <summary>
        /// 获取DP模板通道组列表（根据通道包ID）
        /// </summary>
        /// <param name="param">通道包ID</param>
        /// <returns>找到通道的组列表</returns>
        public JArray GetGroupList(string param)
        {
            JArray result = null;
            // The pack ID is placed in a quoted literal with single quotes doubled, so p'1 becomes
            // 'p''1'; a null ID matches parent_id = ''. Groups are sorted by order_number.
            string where = "parent_id = '" + param?.Replace("'", "''") + "' ORDER BY order_number";
            List<DPTemplateChannelGroupEntity> tempEntityList = GroupDbContext.SelectByWhere(where);
            // Returns null instead of an empty array when no group matches.
            if ((tempEntityList != null) && (tempEntityList.Count > 0))
            {
                result = JArray.FromObject(tempEntityList);
            }
            return result;
        }

    }
}
