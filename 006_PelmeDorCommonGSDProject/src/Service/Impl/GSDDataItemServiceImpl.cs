/*
 * Adds, lists, fetches and deletes GSD data item entities through GSDDataItemDbContext. Items are
 * grouped by parent_id and listed in order_number order. Single items are fetched and deleted by
 * primary key. Results are converted to a JArray or JObject, with null when nothing is found.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using PelmeDor.Common.GSD.Entity;
using PelmeDor.Common.GSD.Project.Dao;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// GSD数据项服务
    /// </summary>
    [AppService(Name = "Project.GSDDataItemService", Type = typeof(IGSDDataItemService))]
    public class GSDDataItemServiceImpl : IGSDDataItemService
    {
        /// <summary>
        /// GSD数据项数据访问上下文
        /// </summary>
        [AppResource("Project.GSDDataItemDbContext")]
        public GSDDataItemDbContext ItemDbContext;

        /// <summary>
        /// 添加GSD数据项
        /// </summary>
        public String AddItem(JToken param)
        {
            String id = null;

            GSDDataItemEntity item = param.ToObject<GSDDataItemEntity>();

            // The stored Id is always a new Guid string, overriding any Id in param, and the
            // caller gets it as the return value.
            id = Guid.NewGuid().ToString();
            item.Id = id;

            ItemDbContext.Add(item);

            return id;
        }

        /// <summary>
        /// 获取GSD数据项列表
        /// </summary>
        public JArray GetItemList(string param)
        {
            JArray itemJArray = null;

            // The parent id is quote-escaped before it goes into the literal, and a null parent id
            // becomes parent_id = ''.
            List<GSDDataItemEntity> item = ItemDbContext.SelectByWhere("parent_id = '" + EscapeSql(param) + "' ORDER BY order_number");

            if (item != null && item.Count > 0)
            {
                itemJArray = JArray.FromObject(item);
            }

            return itemJArray;
        }

        /// <summary>
        /// 获取GSD数据项
        /// </summary>
        public JToken GetItem(string param)
        {
            JToken itemJToken = null;

            // Looks up by primary key directly, so no where clause or escaping is involved.
            GSDDataItemEntity item = ItemDbContext.SelectByPrimaryKey(param);

            // A missing row gives null rather than an empty JObject.
            if (item != null)
            {
                itemJToken = JObject.FromObject(item);
            }

            return itemJToken;
        }

        /// <summary>
        /// 删除GSD数据项
        /// </summary>
        public void DeleteItem(string param)
        {
            ItemDbContext.DeleteByPrimaryKey(param);
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static String EscapeSql(String value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
