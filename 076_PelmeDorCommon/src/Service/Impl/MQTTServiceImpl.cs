/*
 * Stores and reads MQTT entries through MQTTDbContext. AddMQTT maps the JSON to an MQTTEntity and
 * gives it a fresh GUID as its ID, which the delete and get methods then use as the primary key.
 * The get methods turn a found entity back into a JSON object and return null when none is found.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    ///     MQTT信息管理服务实现
    /// </summary>
    [AppService(Name = "MQTTService", Type = typeof(IMQTTService))]
    public class MQTTServiceImpl : IMQTTService
    {
        /// <summary>
        ///     MQTT数据访问对象
        /// </summary>
        [AppResource("MQTTDbContext")] public MQTTDbContext MQTTDbContext;

        /// <summary>
        ///     MQTT信息管理服务-添加新MQTT
        /// </summary>
        /// <param name="param">
        ///     MQTT属性:
        ///     {
        ///     ParentId:
        ///     "NodeName": "xxxx"
        ///     }
        /// </param>
        /// <returns>返回新添加的MQTT的ID标识</returns>
        public string AddMQTT(JToken param)
        {
            string mqttId = null;

            //获取数据
            var mqttEntity = param.ToObject<MQTTEntity>();
            // Any Id in the incoming JSON is overwritten, so the caller cannot choose the key; the
            // returned value is the only way to learn it.
            mqttId = Guid.NewGuid().ToString();
            mqttEntity.Id = mqttId;
            //添加到数据库
            MQTTDbContext.Add(mqttEntity);


            return mqttId;
        }

        /// <summary>
        ///     MQTT信息管理服务-删除MQTT
        /// </summary>
        /// <param name="param">MQTT ID</param>
        public void DeleteMQTT(string param)
        {
            //从数据库删除
            MQTTDbContext.DeleteByPrimaryKey(param);
        }

        /// <summary>
        ///     MQTT信息管理服务-获取MQTT的属性对象
        /// </summary>
        /// <param name="param">MQTT ID</param>
        public JToken GetMQTT(string param)
        {
            JToken result = null;
            var mqttEntity = MQTTDbContext.SelectByPrimaryKey(param);
            if (null != mqttEntity)
            {
                result = JObject.FromObject(mqttEntity);
            }


            return result;
        }

        public JToken GetMQTTByParentId(string param)
        {
            JToken result = null;
            // Single quotes in the ID are doubled and null becomes an empty string before the
            // value goes into the where text. For example, a'b is sent as parent_id = 'a''b'.
            var mqttEntity = MQTTDbContext.SelectOneByWhere("parent_id = '" + (param ?? string.Empty).Replace("'", "''") + "'");
            if (null != mqttEntity)
            {
                result = JObject.FromObject(mqttEntity);
            }


            return result;
        }
    }
}
