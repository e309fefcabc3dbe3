/*
 * Stores and reads Aliyun MQTT protocol records, converting between JSON and
 * AliyunMQTTProtocolEntity. It uses the injected DbContext for inserts, deletes and lookups, and
 * the mapper for updates. Lookups by parent id build a WHERE text with single quotes doubled.
 * Reads return null when no row is found.
 */
using System;
using PelmeDor.Common.Entity;
using PelmeDor.Common.Dao;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using Mimevan.Tools.DataBase;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(
        Name = "AliyunMQTTProtocolService",
        Type = typeof(IAliyunMQTTProtocolService))]
    public class AliyunMQTTProtocolServiceImpl : IAliyunMQTTProtocolService
    {
        [AppResource("AliyunMQTTProtocolDbContext")]
        public AliyunMQTTProtocolDbContext ProtocolDbContext;
        [AppResource("AliyunMQTTProtocolMapper")]
        public IAliyunMQTTProtocolMapper ProtocolMapper;                
     
        public string AddProtocol(JToken param) 
        {
            string id = null;

            // Any Id in the JSON is replaced by a new GUID string, and that new value is what the
            // caller receives.
            AliyunMQTTProtocolEntity protocol = param.ToObject<AliyunMQTTProtocolEntity>();
            
            id = Guid.NewGuid().ToString();
            protocol.Id = id;

            ProtocolDbContext.Add(protocol);

            return id;
        }

        public void UpdateProtocol(JToken param) 
        {
            AliyunMQTTProtocolEntity protocol = param.ToObject<AliyunMQTTProtocolEntity>();

            // Updates go through the mapper instead of the DbContext, using the whole entity built
            // from the JSON.
            ProtocolMapper.UpdateProtocol(protocol);
        }

        public void DeleteProtocol(string param)
        {
            ProtocolDbContext.DeleteByPrimaryKey(param);
        }
        public void DeleteProtocolByParentId(string param)
        {
            // Deletes every row with this parent_id, and a null argument becomes a match on the
            // empty string.
            ProtocolDbContext.DeleteByWhere("parent_id = '" + EscapeSqlValue(param) + "'");
        } 
        
        public JToken GetProtocol(string param) 
        {
            JToken protocolJToken = null;

            AliyunMQTTProtocolEntity protocol = ProtocolDbContext.SelectByPrimaryKey(
                param
                );

            // The entity's properties become the JSON field names, which the builder later reads,
            // for example DeviceSecret and ProductKey.
            if (protocol != null) { protocolJToken = JObject.FromObject(protocol); }

            return protocolJToken;
        }
        
        public JToken GetProtocolByParentId(string param) 
        {
            JToken protocolJToken = null;

            AliyunMQTTProtocolEntity protocol = ProtocolDbContext.SelectOneByWhere(
                "parent_id = '" + EscapeSqlValue(param) + "'"
                );
                        
            if (protocol != null) { protocolJToken = JObject.FromObject(protocol); }

            return protocolJToken;
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside the quoted literal; for example,
        /// ab'c becomes ab''c, and null becomes an empty string.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return (value ?? string.Empty).Replace("'", "''");
        }
    }
}
