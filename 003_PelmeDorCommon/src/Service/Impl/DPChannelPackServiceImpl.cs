/*
 * Stores and reads DP channel packs, turning JSON tokens into DPChannelPackEntity rows and rows
 * back into JObject or JArray. The description update goes through the mapper; everything else
 * uses the database context. Lists of a device's packs are ordered by position rather than by an
 * order number.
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
    /// DP通道包ImplService服务实现类
    /// </summary>
    [AppService(
        Names = new string[] { "DPChannelPackService" },
        Types = new Type[] { typeof(IDPChannelPackService) }
    )]
    public class DPChannelPackServiceImpl: IDPChannelPackService
    {
        /// <summary>
        /// DP通道包数据库上下文
        /// </summary>
        [AppResource("DPChannelPackDbContext")]
        public DPChannelPackDbContext PackDbContext;

        /// <summary>
        /// DP通道包Mapper
        /// </summary>
        [AppResource("DPChannelPackMapper")]
        public IDPChannelPackMapper PackMapper;

        /// <summary>
        /// 添加DP通道包
        /// </summary>
        /// <param name="param">通道包参数</param>
        /// <returns>添加成功的通道包ID</returns>
        public string AddPack(JToken param)
        {
            // The new GUID replaces any Id in the input, so repeated calls with the same JSON
            // insert rows with different keys.
            string id = null;
            DPChannelPackEntity channelPackEntity = param.ToObject<DPChannelPackEntity>();
            id = Guid.NewGuid().ToString();
            channelPackEntity.Id = id;
            PackDbContext.Add(channelPackEntity);
            return id;
        }

        /// <summary>
        /// 更新DP通道包
        /// </summary>
        /// <param name="param">更新的通道包参数</param>
        public void UpdatePack(JToken param)
        {
            // The pack key comes from the "PackId" property; if it is absent, the mapper receives
            // null.
            string id = param.Value<string>("PackId");
            string description = param.Value<string>("Description");
            PackMapper.UpdatePack(id, description);
        }

        /// <summary>
        /// 删除DP通道包
        /// </summary>
        /// <param name="param">需要删除的通道包ID</param>
        public void DeletePack(string param)
        {
            PackDbContext.DeleteByPrimaryKey(param);
        }

        /// <summary>
        /// 获取DP通道包（根据通道包ID）
        /// </summary>
        /// <param name="param">通道包ID</param>
        /// <returns>找到的DP通道包</returns>
        public JToken GetPack(string param)
        {
            JToken packJToken = null;
            // The row is serialised as it is stored, with property names taken from
            // DPChannelPackEntity.
            DPChannelPackEntity tempEntity = PackDbContext.SelectByPrimaryKey(param);
            packJToken = JObject.FromObject(tempEntity);
            return packJToken;
        }

        /// <summary>
        /// 获取DP通道包列表（根据DP设备ID）
        /// </summary>
        /// <param name="param">DP设备ID</param>
        /// <returns>找到设备的通道包列表</returns>
        public JArray GetPackList(string param)
        {
            JArray result = null;
            // The parent ID is quoted with single quotes doubled, so a'b becomes 'a''b'; a null ID
            // matches parent_id = ''. Rows are sorted by position.
            string where = "parent_id = '" + param?.Replace("'", "''") + "' ORDER BY position";
            List<DPChannelPackEntity> tempEntityList = PackDbContext.SelectByWhere(where);
            // Null comes back both when the query yields null and when it yields no rows.
            if ((tempEntityList != null) && (tempEntityList.Count > 0))
            {
                result = JArray.FromObject(tempEntityList);
            }
            return result;
        }

    }
}
