/*
 * Keeps protocol records tied to a parent id, converting JSON tokens to SytavikMQTTProtocolEntity
 * and back. Inserts, deletes and reads go through ProtocolDbContext, while updates go through
 * ProtocolMapper, so both injected resources must be set before those calls. Records are keyed by
 * a generated GUID string, and reads return null when nothing matches.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.DataBase;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(
        Name = "SytavikMQTTProtocolService",
        Type = typeof(ISytavikMQTTProtocolService)
    )]
    public class SytavikMQTTProtocolServiceImpl : ISytavikMQTTProtocolService
    {
        [AppResource("SytavikMQTTProtocolDbContext")]
        public SytavikMQTTProtocolDbContext ProtocolDbContext;
        [AppResource("SytavikMQTTProtocolMapper")]
        public ISytavikMQTTProtocolMapper ProtocolMapper;
        public string AddProtocol(JToken param)
        {
            string Id = null;
            // Any Id in the input is replaced by a new GUID, which is returned to the caller.
            SytavikMQTTProtocolEntity entity = param.ToObject<SytavikMQTTProtocolEntity>();
            Id = Guid.NewGuid().ToString();
            entity.Id = Id;
            ProtocolDbContext.Add(entity);
            return Id;
        }
        public void UpdateProtocol(JToken param)
        {
            SytavikMQTTProtocolEntity entity = param.ToObject<SytavikMQTTProtocolEntity>();
            // Updates go to the mapper rather than the DbContext, passing the whole entity
            // deserialized from param.
            ProtocolMapper.UpdateProtocol(entity);
        }

        public void DeleteProtocol(string param)
        {
            ProtocolDbContext.DeleteByPrimaryKey(param);
        }

        public void DeleteProtocolByParentId(string param)
        {
            // Removes every row under the parent in one statement; quotes are doubled, and a null
            // id matches parent_id = ''.
            ProtocolDbContext.DeleteByWhere("parent_id = '" + param?.Replace("'", "''") + "'");
        }

        public JToken GetProtocol(string param)
        {
            JToken protocol = null;
            SytavikMQTTProtocolEntity entity = ProtocolDbContext.SelectByPrimaryKey(param);
            if (entity != null)
            {
                protocol = JToken.FromObject(entity);
            }

            return protocol;
        }

        public JToken GetProtocolByParentId(string param)
        {
            JToken protocol = null;
            // Yields a single entity even if several rows share the parent; no row gives null.
            SytavikMQTTProtocolEntity entity = ProtocolDbContext.SelectOneByWhere("parent_id = '" + param?.Replace("'", "''") + "'");
            if (entity != null)
            {
                protocol = JToken.FromObject(entity);
            }

            return protocol;
        }
    }
}
