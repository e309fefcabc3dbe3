/*
 * Stores and reads DP configuration rows, turning JSON tokens into DPConfigEntity and back. Unlike
 * the channel services, updates hand the whole entity to the database context. Lookups can go by
 * key, by parent ID (one row) or by config_template_id (many rows).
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
    /// DP组态ImplService服务实现类
    /// </summary>
    [AppService(
        Names = new string[] { "DPConfigService" },
        Types = new Type[] { typeof(IDPConfigService) }
    )]
    public class DPConfigServiceImpl: IDPConfigService
    {
        // This public field is not assigned here; it must be injected through AppResource before
        // any method is called.
        [AppResource("DPConfigDbContext")]
        public DPConfigDbContext ConfigDbContext;

        // Generates a fresh GUID as the key, overwriting any Id in the input, and returns it.
        public string AddConfig(JToken param)
        {
            string id = null;
            DPConfigEntity entity = param.ToObject<DPConfigEntity>();
            id = Guid.NewGuid().ToString();
            entity.Id = id;
            ConfigDbContext.Add(entity);
            return id;
        }

        // The entity is built only from the JSON and handed to Update in full; the stored row is
        // not read first.
        public void UpdateConfig(JToken param)
        {
            DPConfigEntity entity = param.ToObject<DPConfigEntity>();
            ConfigDbContext.Update(entity);
        }

        public void DeleteConfig(string param)
        {
            ConfigDbContext.DeleteByPrimaryKey(param);
        }

        /// <summary>
        /// 获取DP组态参数（根据DP组态ID）
        /// </summary>
        /// <param name="param">DP组态ID</param>
        /// <returns>找到的DP组态参数</returns>
        public JToken GetConfig(string param)
        {
            JToken result = null;
            DPConfigEntity tempEntity = ConfigDbContext.SelectByPrimaryKey(param);
            result = JObject.FromObject(tempEntity);
            return result;
        }

        // Fetches a single row for the quote-escaped parent ID and returns null when none matches.
        public JToken GetConfigByParentId(string param)
        {
            JToken result = null;
            string where = "parent_id = '" + param?.Replace("'", "''") + "'";
            var tempEntity = ConfigDbContext.SelectOneByWhere(where);
            if (tempEntity != null)
            {
                result = JObject.FromObject(tempEntity);
            }
            return result;
        }

        /// <summary>
        /// 获取DP组态参数List（根据DP组态模版ID）
        /// </summary>
        /// <param name="param">DP组态模版ID</param>
        /// <returns>找到的DP组态参数List</returns>
        public JArray GetConfigList(string param)
        {
            JArray result = null;
            // Filters by config_template_id with no ORDER BY, so the row order is whatever the
            // database returns; no rows give null.
            string where = "config_template_id = '" + param?.Replace("'", "''") + "'";
            List<DPConfigEntity> tempEntityList = ConfigDbContext.SelectByWhere(where);
            if ((tempEntityList != null) && (tempEntityList.Count > 0))
            {
                result = JArray.FromObject(tempEntityList);
            }
            return result;
        }


    }
}
