/*
 * Adds, reads and deletes GSD IO config data entities through GSDIOConfigDataDbContext, where each
 * record belongs to a parent through parent_id. A read takes the first row for a parent and
 * returns it as a JObject, or null if there is none.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.Common.GSD.Entity;
using PelmeDor.Common.GSD.Project.Dao;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// GSD输入输出配置数据服务
    /// </summary>
    [AppService(Name = "Project.GSDIOConfigDataService", Type = typeof(IGSDIOConfigDataService))]
    public class GSDIOConfigDataServiceImpl : IGSDIOConfigDataService
    {
        /// <summary>
        /// GSD输入输出配置数据数据访问上下文
        /// </summary>
        [AppResource("Project.GSDIOConfigDataDbContext")]
        public GSDIOConfigDataDbContext ConfigDbContext;

        /// <summary>
        /// 添加数据
        /// </summary>
        public String AddData(JToken param)
        {
            String id = null;

            GSDIOConfigDataEntity configData = param.ToObject<GSDIOConfigDataEntity>();

            // A new Guid string always replaces any Id in param and is returned.
            id = Guid.NewGuid().ToString();
            configData.Id = id;

            ConfigDbContext.Add(configData);

            return id;
        }

        /// <summary>
        /// 根据ParentId获取数据
        /// </summary>
        public JToken GetDataByParentId(String param)
        {
            JToken configDataJToken = null;

            // Only one row per parent is read, so if several rows share the parent_id, the rest
            // are not returned.
            GSDIOConfigDataEntity configData = ConfigDbContext.SelectOneByWhere("parent_id = '" + EscapeSql(param) + "'");

            if (configData != null)
            {
                configDataJToken = JObject.FromObject(configData);
            }

            return configDataJToken;
        }

        /// <summary>
        /// 根据ParentId删除数据
        /// </summary>
        public void DeleteDataByParentId(String param)
        {
            // Removes every record under the parent, not just the one GetDataByParentId returns.
            ConfigDbContext.DeleteByWhere("parent_id = '" + EscapeSql(param) + "'");
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static String EscapeSql(String value)
        {
            // Doubles single quotes. Null passes through and becomes '' when concatenated.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
