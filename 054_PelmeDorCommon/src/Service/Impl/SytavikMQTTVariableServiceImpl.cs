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
    /// <summary>
    /// Registered as the SytavikMQTTVariableService app service, the name the variable controller
    /// resolves through AppResource.
    /// </summary>
    [AppServiceAttribute(Name = "SytavikMQTTVariableService", Type = typeof(ISytavikMQTTVariableService))]
    public class SytavikMQTTVariableServiceImpl : ISytavikMQTTVariableService
    {
        /// <summary>
        /// Sytavik MQTT发布/订阅变量数据接口
        /// </summary>
        [AppResource("SytavikMQTTVariableDbContext")]
        public SytavikMQTTVariableDbContext VariableDbContext;

        #region 数据接口
        /// <summary>
        /// Sytavik MQTT发布/订阅变量数据映射接口
        /// </summary>
        [AppResource("SytavikMQTTVariableMapper")]
        public ISytavikMQTTVariableMapper VariableMapper;
        #endregion

        #region Sytavik MQTT发布/订阅变量表服务
        /// <summary>
        /// 增加Sytavik MQTT发布/订阅变量
        /// </summary>
        /// <param name="param">Sytavik MQTT发布/订阅变量JSON对象</param>
        /// <returns>Sytavik MQTT发布/订阅变量ID字符串</returns>
        public string AddVariable(JToken param)
        {
            // The id is always a fresh GUID, so any Id already present in the incoming JSON is
            // overwritten.
            string id = null;
            SytavikMQTTVariableEntity sytavikMQTTVariable = param.ToObject<SytavikMQTTVariableEntity>();
            id = Guid.NewGuid().ToString();
            sytavikMQTTVariable.Id = id;
            VariableDbContext.Add(sytavikMQTTVariable);
            return id;
        }

        /// <summary>
        /// 更新Sytavik MQTT发布/订阅变量
        /// </summary>
        /// <param name="param">Sytavik MQTT发布/订阅变量JSON对象</param>
        public void UpdateVariable(JToken param)
        {
            // The whole JSON is mapped to an entity and handed to the mapper, so fields missing
            // from param arrive as their default values.
            SytavikMQTTVariableEntity sytavikMQTTVariable = param.ToObject<SytavikMQTTVariableEntity>();
            VariableMapper.UpdateVariable(sytavikMQTTVariable);
        }

        /// <summary>
        /// 删除Sytavik MQTT发布/订阅变量
        /// </summary>
        /// <param name="param">Sytavik MQTT发布/订阅变量ID字符串</param>
        public void DeleteVariable(string param)
        {
            VariableDbContext.DeleteByPrimaryKey(param);
        }

        /// <summary>
        /// 删除Sytavik MQTT发布/订阅变量列表
        /// </summary>
        /// <param name="param">Sytavik MQTT发布/订阅ID字符串</param>
        public void DeleteVariableList(string param)
        {
            // Removes every variable whose parent_id matches, i.e. all variables of one topic.
            VariableDbContext.DeleteByWhere("parent_id = @parentId", ParentIdArgument(param));
        }

        /// <summary>
        /// 获取Sytavik MQTT发布/订阅变量
        /// </summary>
        /// <param name="param">Sytavik MQTT发布/订阅变量ID字符串</param>
        /// <returns>Sytavik MQTT发布/订阅变量JSON对象</returns>
        public JToken GetVariable(string param)
        {
            JToken sytavikMQTTVariableJToken = null;
            SytavikMQTTVariableEntity sytavikMQTTVariable = VariableDbContext.SelectByPrimaryKey(param);
            // An unknown id yields null rather than an empty object.
            if (sytavikMQTTVariable != null)
            {
                sytavikMQTTVariableJToken = JObject.FromObject(sytavikMQTTVariable);
            }
            return sytavikMQTTVariableJToken;
        }

        /// <summary>
        /// 获取Sytavik MQTT发布/订阅变量列表
        /// </summary>
        /// <param name="param">Sytavik MQTT发布/订阅ID字符串</param>
        /// <returns>Sytavik MQTT发布/订阅变量JSON数组</returns>
        public JArray GetVariableList(string param)
        {
            JArray sytavikMQTTVariableJArray = null;
            // Newest rows come first; rows with the same createtime are ordered by order_number
            // ascending.
            List<SytavikMQTTVariableEntity> sytavikMQTTVariableList = VariableDbContext.SelectByWhere("parent_id = @parentId ORDER BY createtime DESC, order_number ASC", ParentIdArgument(param));
            // Both a null result and an empty list are returned as null, never as an empty array.
            if (sytavikMQTTVariableList != null && sytavikMQTTVariableList.Count > 0)
            {
                sytavikMQTTVariableJArray = JArray.FromObject(sytavikMQTTVariableList);
            }
            return sytavikMQTTVariableJArray;
        }

        /// <summary>
        /// 获取Sytavik MQTT发布/订阅变量数量
        /// </summary>
        /// <param name="param">Sytavik MQTT发布/订阅ID字符串</param>
        /// <returns>Sytavik MQTT发布/订阅数量</returns>
        public JArray GetVariableListByIOType(JToken param)
        {
            // param: { ParentId, IOTypeList: [io types] }; the topic's variables of those IO types.
            JArray sytavikMQTTVariableJArray = null;
            string parentId = param.Value<string>("ParentId");
            List<string> ioTypeList = param["IOTypeList"].ToObject<List<string>>();
            List<SytavikMQTTVariableEntity> sytavikMQTTVariableList = VariableDbContext.SelectByWhere("parent_id = @parentId ORDER BY createtime DESC, order_number ASC", ParentIdArgument(parentId));
            if (sytavikMQTTVariableList != null)
            {
                sytavikMQTTVariableList = sytavikMQTTVariableList.FindAll(variable => ioTypeList.Contains(variable.IOType));
                if (sytavikMQTTVariableList.Count > 0)
                {
                    sytavikMQTTVariableJArray = JArray.FromObject(sytavikMQTTVariableList);
                }
            }
            return sytavikMQTTVariableJArray;
        }

        public int GetVariableCount(string param)
        {
            int count = 0;
            // Uses the same parent_id filter as the delete and list methods, so the count matches
            // what GetVariableList would return.
            count = VariableDbContext.CountByWhere("parent_id = @parentId", ParentIdArgument(param));
            return count;
        }
        #endregion

        /// <summary>
        /// 条件参数@parentId
        /// </summary>
        /// <param name="parentId">Sytavik MQTT发布/订阅ID字符串</param>
        /// <returns>参数名与值</returns>
        private static Dictionary<string, object> ParentIdArgument(string parentId)
        {
            return new Dictionary<string, object> { { "@parentId", parentId } };
        }
    }
}
