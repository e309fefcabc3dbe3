/*
 * Manages PROFINET parameter rows using two injected objects: ProfiNetArgumentDbContext handles
 * inserts, deletes and WHERE-based reads, and IProfiNetArgumentMapper updates a single value. Rows
 * are grouped under a parent ID. AddArgument creates a row with a new GUID key, and UpdateValue
 * changes its value by that key. GetArgumentByTGSDId and GetArgumentList read rows back by parent,
 * the first also by T-GSD ID, and DeleteArgumentList removes a parent's whole set. Every filter
 * value is quote-escaped before being joined into the WHERE text.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// PROFINET参数接口实现类
    /// </summary>
    [AppService(
        Name = "ProfiNetArgumentService", 
        Type = typeof(IProfiNetArgumentService)
    )]
    public class ProfiNetArgumentServiceImpl : IProfiNetArgumentService
    {
        #region Spring托管

        /// <summary>
        /// PROFINET参数表-数据库上下文
        /// </summary>
        [AppResource("ProfiNetArgumentDbContext")]
        public ProfiNetArgumentDbContext ArgumentDbContext;

        /// <summary>
        /// PROFINET参数表-数据库映射对象
        /// </summary>
        [AppResource("ProfiNetArgumentMapper")]
        public IProfiNetArgumentMapper ArgumentMapper;

        #endregion

        /// <summary>
        /// 添加参数
        /// </summary>
        /// <param name="param">传入参数为箭绑定参数节点模型</param>
        /// <returns>返回值为生成的ID</returns>
        public string AddArgument(JToken param)
        {
            // Any Id present in the incoming JSON is replaced by a new GUID, which is also
            // returned so later UpdateValue calls can address the row.
            string result = null;
            ProfiNetArgumentEntity entity = param.ToObject<ProfiNetArgumentEntity>();
            result = Guid.NewGuid().ToString();
            // 初始化数据
            entity.Id = result;
            // 添加数据
            ArgumentDbContext.Add(entity);
            return result;
        }

        /// <summary>
        /// 更新参数值
        /// </summary>
        /// <param name="param">传入参数ID和值</param>
        public void UpdateValue(JToken param)
        {
            // Reads the keys ArgumentId and Value from the JSON object by exact name. A missing
            // key yields null, which is passed on to the mapper unchanged.
            string id = param.Value<string>("ArgumentId");
            string value = param.Value<string>("Value");
            // 更新数据
            ArgumentMapper.UpdateValue(id, value);
        }

        /// <summary>
        /// 删除参数列表
        /// </summary>
        /// <param name="param">传入参数为父亲ID</param>
        public void DeleteArgumentList(string param)
        {
            // Removes all parameters that share this parent ID in one statement, rather than one
            // row per primary key.
            ArgumentDbContext.DeleteByWhere("parent_id = '" + EscapeSqlValue(param) + "'");
        }

        /// <summary>
        /// 获取参数
        /// </summary>
        /// <param name="param">传入参数为父亲ID和T-GSD ID组装后的模型</param>
        /// <returns>返回值是Json数据中的对象</returns>
        public JToken GetArgumentByTGSDId(JToken param)
        {
            JToken result = null;
            string parentId = param.Value<string>("ParentId");
            string tGSDId = param.Value<string>("TGSDId");
            // 查询数据
            StringBuilder buf = new StringBuilder("parent_id = '");
            buf.Append(EscapeSqlValue(parentId));
            buf.Append("' AND t_gsd_id = '");
            buf.Append(EscapeSqlValue(tGSDId));
            buf.Append("'");
            ProfiNetArgumentEntity entity = ArgumentDbContext.SelectOneByWhere(buf.ToString());
            // SelectOneByWhere returns at most one entity. The null check covers the case where
            // none matches, and the method then returns null.
            if (entity != null)
            {
                result = JObject.FromObject(entity);
            }
            return result;
        }
        
        /// <summary>
        /// 获取参数
        /// </summary>
        /// <param name="param">传入参数为父亲ID</param>
        /// <returns>返回值是Json数据中的数组</returns>
        public JArray GetArgumentList(string param)
        {
            // Parameters come back sorted by byte_offset, then bit_offset, so the array follows
            // their byte and bit position. A null or empty result list gives null rather than an
            // empty array.
            JArray result = null;
            // 查询数据
            List<ProfiNetArgumentEntity> entityList =
                ArgumentDbContext.SelectByWhere("parent_id = '" + EscapeSqlValue(param) + "' ORDER BY byte_offset, bit_offset");
            if (entityList != null && entityList.Count > 0)
            {
                result = JArray.FromObject(entityList);
            }
            return result;
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value">原始值</param>
        /// <returns>转义后的值</returns>
        private static string EscapeSqlValue(string value)
        {
            // Doubles single quotes so a value cannot end the quoted literal early, e.g. x'y
            // becomes x''y. Null stays null.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
