/*
 * Stores and reads MQTT publish/subscribe variables through two injected data objects:
 * VariableDbContext for adding, deleting, selecting and counting, and VariableMapper for updates.
 * Rows are grouped by parent_id. The list, bulk delete and count methods build a WHERE clause by
 * concatenating the parent id after passing it through EscapeSqlValue. Lookups return null when
 * nothing matches, rather than an empty object or array.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.DataBase;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using PelmeDor.Common.Entity;
using PelmeDor.Common.Service;
using PelmeDor.Common.Dao;

namespace PelmeDor.Common.Service.Impl
{
    [AppServiceAttribute(Name = "DefaultMQTTVariableService", Type = typeof(IDefaultMQTTVariableService))]
    public class DefaultMQTTVariableServiceImpl : IDefaultMQTTVariableService
    {
        /// <summary>
        /// 默认MQTT发布/订阅变量数据接口
        /// </summary>
        [AppResource("DefaultMQTTVariableDbContext")]
        public DefaultMQTTVariableDbContext VariableDbContext;

        #region 数据接口
        /// <summary>
        /// 默认MQTT发布/订阅变量数据映射接口
        /// </summary>
        [AppResource("DefaultMQTTVariableMapper")]
        public IDefaultMQTTVariableMapper VariableMapper;
        #endregion

        #region 默认MQTT发布/订阅变量表服务
        /// <summary>
        /// 增加默认MQTT发布/订阅变量
        /// </summary>
        /// <param name="param">默认MQTT发布/订阅变量JSON对象</param>
        /// <returns>默认MQTT发布/订阅变量ID字符串</returns>
        public string AddVariable(JToken param)
        {
            string id = null;
            DefaultMQTTVariableEntity defaultMQTTVariable = param.ToObject<DefaultMQTTVariableEntity>();
            // Any Id in the payload is overwritten by a fresh GUID, so each call inserts a new row
            // and the caller must use the returned id.
            id = Guid.NewGuid().ToString();
            defaultMQTTVariable.Id = id;
            VariableDbContext.Add(defaultMQTTVariable);
            return id;
        }

        /// <summary>
        /// 更新默认MQTT发布/订阅变量
        /// </summary>
        /// <param name="param">默认MQTT发布/订阅变量JSON对象</param>
        public void UpdateVariable(JToken param)
        {
            DefaultMQTTVariableEntity defaultMQTTVariable = param.ToObject<DefaultMQTTVariableEntity>();
            // Updates go through the mapper rather than the DbContext; the whole payload is
            // deserialised into an entity first.
            VariableMapper.UpdateVariable(defaultMQTTVariable);
        }

        /// <summary>
        /// 删除默认MQTT发布/订阅变量
        /// </summary>
        /// <param name="param">默认MQTT发布/订阅变量ID字符串</param>
        public void DeleteVariable(string param)
        {
            VariableDbContext.DeleteByPrimaryKey(param);
        }

        /// <summary>
        /// 删除默认MQTT发布/订阅变量列表
        /// </summary>
        /// <param name="param">默认MQTT发布/订阅ID字符串</param>
        public void DeleteVariableList(string param)
        {
            // Removes every variable with this parent id. A null id concatenates as an empty
            // string, so the condition becomes parent_id = ''.
            VariableDbContext.DeleteByWhere("parent_id = '" + EscapeSqlValue(param) + "'");
        }

        /// <summary>
        /// 获取默认MQTT发布/订阅变量
        /// </summary>
        /// <param name="param">默认MQTT发布/订阅变量ID字符串</param>
        /// <returns>默认MQTT发布/订阅变量JSON对象</returns>
        public JToken GetVariable(string param)
        {
            JToken defaultMQTTVariableJToken = null;
            DefaultMQTTVariableEntity defaultMQTTVariable = VariableDbContext.SelectByPrimaryKey(param);
            // When no entity comes back, the method returns null.
            if (defaultMQTTVariable != null)
            {
                defaultMQTTVariableJToken = JObject.FromObject(defaultMQTTVariable);
            }
            return defaultMQTTVariableJToken;
        }

        /// <summary>
        /// 获取默认MQTT发布/订阅变量列表
        /// </summary>
        /// <param name="param">默认MQTT发布/订阅ID字符串</param>
        /// <returns>默认MQTT发布/订阅变量JSON数组</returns>
        public JArray GetVariableList(string param)
        {
            JArray defaultMQTTVariableJArray = null;
            // The newest createtime comes first, and rows that share a createtime are ordered by
            // order_number ascending. The ORDER BY follows the parent filter in the same string.
            List<DefaultMQTTVariableEntity> defaultMQTTVariableList = VariableDbContext.SelectByWhere("parent_id = '" + EscapeSqlValue(param) + "' ORDER BY createtime DESC, order_number ASC");
            // An empty or null result is returned as null.
            if (defaultMQTTVariableList != null && defaultMQTTVariableList.Count > 0)
            {
                defaultMQTTVariableJArray = JArray.FromObject(defaultMQTTVariableList);
            }
            return defaultMQTTVariableJArray;
        }

        /// <summary>
        /// 获取默认MQTT发布/订阅变量数量
        /// </summary>
        /// <param name="param">默认MQTT发布/订阅ID字符串</param>
        /// <returns>默认MQTT发布/订阅数量</returns>
        public int GetVariableCount(string param)
        {
            int count = 0;
            // Uses the same escaped parent filter as the list and bulk delete, so all three act on
            // the same set of rows.
            count = VariableDbContext.CountByWhere("parent_id = '" + EscapeSqlValue(param) + "'");
            return count;
        }
        #endregion

        /// <summary>
        /// 转义SQL字符串值中的单引号
        /// </summary>
        /// <param name="value">字符串值</param>
        /// <returns>转义后的字符串值</returns>
        private static string EscapeSqlValue(string value)
        {
            // Doubling each single quote keeps the value inside its quoted literal, so a'b becomes
            // a''b. Null stays null.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
