/*
 * Stores and reads GSD bit data entities through the injected GSDBitDataDbContext. Each entity is
 * keyed by a generated Guid and grouped by parent_id. Lists come back sorted by bit_offset as a
 * JArray, or as null when nothing matches.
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
    /// GSD位数据服务
    /// </summary>
    [AppService(Name = "Project.GSDBitDataService", Type = typeof(IGSDBitDataService))]
    public class GSDBitDataServiceImpl : IGSDBitDataService
    {
        /// <summary>
        /// GSD位数据数据访问上下文
        /// </summary>
        [AppResource("Project.GSDBitDataDbContext")]
        public GSDBitDataDbContext ItemDbContext;

        /// <summary>
        /// 添加GSD位数据项
        /// </summary>
        public String AddItem(JToken param)
        {
            String id = null;

            GSDBitDataEntity item = param.ToObject<GSDBitDataEntity>();

            // A new Guid string is always assigned, replacing any Id in the incoming JSON, so
            // callers must keep the returned value to find the row again.
            id = Guid.NewGuid().ToString();
            item.Id = id;

            ItemDbContext.Add(item);

            return id;
        }

        /// <summary>
        /// 获取GSD位数据项列表
        /// </summary>
        public JArray GetItemList(string param)
        {
            JArray itemJArray = null;

            List<GSDBitDataEntity> item = ItemDbContext.SelectByWhere("parent_id = '" + EscapeSql(param) + "' ORDER BY bit_offset");

            // An empty or null result leaves itemJArray null, so callers get null rather than an
            // empty array.
            if (item != null && item.Count > 0)
            {
                itemJArray = JArray.FromObject(item);
            }

            return itemJArray;
        }

        /// <summary>
        /// 删除GSD位数据项列表
        /// </summary>
        public void DeleteItemList(string param)
        {
            ItemDbContext.DeleteByWhere("parent_id = '" + EscapeSql(param) + "'");
        }

        /// <summary>
        /// 删除GSD位数据项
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
            // Doubling each single quote keeps the value inside its quoted literal, e.g. ab'c
            // becomes ab''c. Null passes through and concatenates as an empty string, giving
            // parent_id = ''.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
