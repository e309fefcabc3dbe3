/*
 * Stores DP template configurations through an injected database context and mapper, turning JSON
 * requests into DPTemplateConfigEntity rows and rows back into JSON. Configurations under one
 * parent keep an order given by OrderNumber: a new one is placed after the existing ones, and a
 * delete hands the removed row's parent and position to the mapper. Query filters are built as SQL
 * text, with single quotes in values doubled by EscapeSql. Lookups that find nothing return null,
 * not an empty object or array.
 */
using System;
using System.Collections.Generic;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// CFM DP配置模板配置数据服务实现类
    /// </summary>
    [AppService(
        Names = new string[] { "DPTemplateConfigService" },
        Types = new Type[] { typeof(IDPTemplateConfigService) }
    )]
    public class DPTemplateConfigServiceImpl : IDPTemplateConfigService
    {

        #region 绑定声明

        /// <summary>
        /// 绑定DP模板配置数据库上下文
        /// </summary>
        [AppResource("DPTemplateConfigDbContext")]
        public DPTemplateConfigDbContext ConfigDbContext;

        /// <summary>
        /// 绑定DP模板配置数据库映射容器
        /// </summary>
        [AppResource("DPTemplateConfigMapper")]
        public IDPTemplateConfigMapper ConfigMapper;

        #endregion

        #region 公开接口

        #region IDPConfigService

        /// <summary>
        /// 增加DP配置
        /// </summary>
        /// <param name="param">配置参数</param>
        /// <returns>DP模板配置ID</returns>
        public string AddConfig(JToken param)
        {
            // 构造DP配置实体
            string configId = null;
            // Fields missing from the JSON keep their defaults, and any Id it carries is replaced
            // on the next lines.
            DPTemplateConfigEntity configEntity = param.ToObject<DPTemplateConfigEntity>();
            // 生成新ID
            configId = Guid.NewGuid().ToString();
            configEntity.Id = configId;
            string parentId = configEntity.ParentId;
            // The count runs before Add, so the new row is not included. With three configurations
            // already under the parent, the new one gets OrderNumber 3; the first one under a
            // parent gets 0.
            int addOrder = this.ConfigDbContext.CountByWhere("parent_id = '" + EscapeSql(parentId) + "'");
            configEntity.OrderNumber = addOrder;
            // 执行数据库操作
            this.ConfigDbContext.Add(configEntity);
            return configId;
        }

        /// <summary>
        /// 更新DP配置
        /// </summary>
        /// <param name="param">配置参数</param>
        public void UpdateConfig(JToken param)
        {
            // Missing keys come back as null and are passed to the mapper as null.
            string configId = param.Value<string>("ConfigId");
            string name = param.Value<string>("Name");
            string description = param.Value<string>("Description");
            this.ConfigMapper.UpdateConfig(configId, name, description);
        }

        /// <summary>
        /// 删除DP配置
        /// </summary>
        /// <param name="param">DP配置ID</param>
        public void DeleteConfig(string param)
        {
            // The row is read first because its ParentId and OrderNumber are still needed after it
            // is gone. An unknown ID leaves everything as it is.
            DPTemplateConfigEntity configEntity = this.ConfigDbContext.SelectByPrimaryKey(param);
            if (configEntity != null)
            {
                this.ConfigDbContext.DeleteByPrimaryKey(param);
                // This call runs after the delete, using the removed row's parent and position.
                this.ConfigMapper.UpdateOrderNumber(configEntity.ParentId, configEntity.OrderNumber);
            }
        }

        /// <summary>
        /// 获取DP配置
        /// </summary>
        /// <param name="param">DP配置ID</param>
        /// <returns>DP配置参数</returns>
        public JToken GetConfig(string param)
        {
            JToken configJson = null;
            DPTemplateConfigEntity configEntity = this.ConfigDbContext.SelectByPrimaryKey(param);
            if (configEntity != null)
            {
                configJson = JObject.FromObject(configEntity);
            }
            return configJson;
        }

        /// <summary>
        /// 按文件名获取DP配置
        /// </summary>
        /// <param name="param">文件名</param>
        /// <returns>DP配置参数</returns>
        public JToken GetConfigByFileName(JToken param)
        {
            string parentId = param.Value<string>("ParentId");
            string targeFileName = param.Value<string>("TargeFileName");
            // With ParentId p1 and TargeFileName abc, the filter becomes parent_id = 'p1' AND
            // targe_file_name LIKE 'abc%', which is a prefix match.
            System.Text.StringBuilder where = new System.Text.StringBuilder("parent_id = '");
            where.Append(EscapeSql(parentId));
            where.Append("' AND targe_file_name LIKE '");
            where.Append(EscapeSql(targeFileName));
            where.Append("%'");
            JToken configJson = null;
            // A single entity is returned, even if several file names share the prefix.
            DPTemplateConfigEntity configEntity = this.ConfigDbContext.SelectOneByWhere(where.ToString());
            if (configEntity != null)
            {
                configJson = JObject.FromObject(configEntity);
            }
            return configJson;
        }

        /// <summary>
        /// 获取DP配置列表
        /// </summary>
        /// <param name="param">父设备ID</param>
        /// <returns>DP配置列表</returns>
        public JArray GetConfigList(string param)
        {
            JArray configs = null;
            List<DPTemplateConfigEntity> configEntitys = this.ConfigDbContext.SelectByWhere("parent_id = '" + EscapeSql(param) + "'");
            if (configEntitys != null && configEntitys.Count > 0)
            {
                // An empty result gives null, so callers must check for null rather than for an
                // empty array.
                configs = JArray.FromObject(configEntitys);
            }
            return configs;
        }

        #endregion

        #endregion

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value">原始值</param>
        /// <returns>转义后的值</returns>
        private static string EscapeSql(string value)
        {
            // Each quote is doubled, so a'b becomes a''b. A null value stays null, and
            // concatenating null into a filter gives an empty literal, such as parent_id = ''.
            return value == null ? null : value.Replace("'", "''");
        }

    }
}
