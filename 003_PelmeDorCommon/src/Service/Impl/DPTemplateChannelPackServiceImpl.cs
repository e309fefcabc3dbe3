/*
 * Stores and reads DP template channel packs, mapping JSON tokens to DPTemplateChannelPackEntity
 * rows and back through one injected database context. Packs can be added, deleted, fetched by key
 * or listed per template device; there is no update.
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
    /// DP模板通道包ImplService服务实现类
    /// </summary>
    [AppService(
        Names = new string[] { "DPTemplateChannelPackService" },
        Types = new Type[] { typeof(IDPTemplateChannelPackService) }
    )]
    public class DPTemplateChannelPackServiceImpl: IDPTemplateChannelPackService
    {
        /// <summary>
        /// DP模板通道包数据库上下文
        /// </summary>
        [AppResource("DPTemplateChannelPackDbContext")]
        public DPTemplateChannelPackDbContext PackDbContext;

        /// <summary>
        /// 添加DP模板通道包
        /// </summary>
        /// <param name="param">通道包参数</param>
        /// <returns>添加成功的通道包ID</returns>
        public string AddPack(JToken param)
        {
            // A fresh GUID replaces any Id in the JSON; callers must use the returned string to
            // refer to the new pack.
            string id = null;
            DPTemplateChannelPackEntity channelPackEntity = param.ToObject<DPTemplateChannelPackEntity>();
            id = Guid.NewGuid().ToString();
            channelPackEntity.Id = id;
            PackDbContext.Add(channelPackEntity);
            return id;
        }

        /// <summary>
        /// 删除DP模板通道包
        /// </summary>
        /// <param name="param">需要删除的通道包ID</param>
        public void DeletePack(string param)
        {
            // Deletes the pack row by key alone; no groups under it are removed here.
            PackDbContext.DeleteByPrimaryKey(param);
        }

        /// <summary>
        /// 获取DP模板通道包（根据通道包ID）
        /// </summary>
        /// <param name="param">通道包ID</param>
        /// <returns>找到的DP模板通道包</returns>
        public JToken GetPack(string param)
        {
            JToken result = null;
            // Loads one pack by key and serialises it into a JObject.
            DPTemplateChannelPackEntity tempEntity = PackDbContext.SelectByPrimaryKey(param);
            result = JObject.FromObject(tempEntity);
            return result;
        }

        /// <summary>
        /// 获取DP模板通道包列表（根据DP模板设备ID）
        /// </summary>
        /// <param name="param">DP模板设备ID</param>
        /// <returns>找到设备的通道包列表</returns>
        public JArray GetPackList(string param)
        {
            JArray result = null;
            // The device ID is embedded with single quotes doubled (d'2 becomes 'd''2'), and packs
            // are sorted by position, not order_number; a null ID matches parent_id = ''.
            string where = "parent_id = '" + param?.Replace("'", "''") + "' ORDER BY position";
            List<DPTemplateChannelPackEntity> tempEntityList = PackDbContext.SelectByWhere(where);
            // Both a null and an empty query result return null.
            if ((tempEntityList != null) && (tempEntityList.Count > 0))
            {
                result = JArray.FromObject(tempEntityList);
            }
            return result;
        }

    }
}
