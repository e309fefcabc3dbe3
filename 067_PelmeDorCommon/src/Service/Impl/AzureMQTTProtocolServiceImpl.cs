/*
 * Performs the Azure MQTT protocol record operations against SQLite. The data context handles
 * inserts, deletes and selects, while updates go through the mapper's hand-written SQL. Records
 * come in and go out as JTokens whose property names match the entity's.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(
        Name = "AzureMQTTProtocolService",
        Type = typeof(IAzureMQTTProtocolService)
    )]
    public class AzureMQTTProtocolServiceImpl : IAzureMQTTProtocolService
    {
        [AppResource("AzureMQTTProtocolDbContext")]
        public AzureMQTTProtocolDbContext ProtocolDbContext;

        [AppResource("AzureMQTTProtocolMapper")]
        public IAzureMQTTProtocolMapper ProtocolMapper;
        /// <summary>
        /// Any Id in the input is replaced by a fresh GUID string, which is returned to the caller
        /// as the new record's key.
        /// </summary>
        public string AddProtocol(JToken param)
        {
            string licenceId = null;
            AzureMQTTProtocolEntity amqttp = param.ToObject<AzureMQTTProtocolEntity>();
            licenceId = Guid.NewGuid().ToString();
            amqttp.Id = licenceId;
            ProtocolDbContext.Add(amqttp);
            return licenceId;
        }

        public void UpdateProtocol(JToken param)
        {
            AzureMQTTProtocolEntity amqttp = param.ToObject<AzureMQTTProtocolEntity>();
            ProtocolMapper.UpdateProtocol(amqttp);
        }

        public void DeleteProtocol(string param)
        {
            ProtocolDbContext.DeleteByPrimaryKey(param);
        }

        public void DeleteProtocolByParentId(string param)
        {
            // Quotes are doubled before the id is spliced in, so parent id O'K yields parent_id =
            // 'O''K'. A null id yields parent_id = ''.
            ProtocolDbContext.DeleteByWhere("parent_id = '" + param?.Replace("'", "''") + "'");
        }

        public JToken GetProtocol(string param)
        {
            JToken licence = null;
            // Returns null when no row has this key. Otherwise the entity becomes a JObject with
            // the properties Id, ParentId, KeepAlive and so on.
            AzureMQTTProtocolEntity amqttp = ProtocolDbContext.SelectByPrimaryKey(param);
            if (amqttp != null)
            {
                licence = JObject.FromObject(amqttp);
            }
            return licence;
        }

        public JToken GetProtocolByParentId(string param)
        {
            JToken licence = null;
            // A single entity is returned even if several rows share the parent id. The quoting
            // works the same way as in DeleteProtocolByParentId.
            AzureMQTTProtocolEntity amqttp = ProtocolDbContext.SelectOneByWhere("parent_id = '" + param?.Replace("'", "''") + "'");
            if (amqttp != null)
            {
                licence = JObject.FromObject(amqttp);
            }
            return licence;
        }
    }
}
