/*
 * Storage-side handlers for the /MQTT/Zallanex routes that convert between JSON and
 * ZallanexMQTTProtocolEntity. Adds, deletes and reads go through ProtocolDbContext. Updates go
 * through the mapper's hand-built UPDATE. Results are returned as JObjects keyed by the entity
 * property names (Id, ParentId, KeepAlive and so on), which are the keys the calling services
 * read.
 */
using System;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// 施耐德MQTT协议服务实现类.
    /// </summary>
    [AppService(Name = "ZallanexMQTTProtocolService", Type = typeof(IZallanexMQTTProtocolService))]
    public class ZallanexMQTTProtocolServiceImpl : IZallanexMQTTProtocolService
    {
        /// <summary>
        /// 施耐德MQTT协议数据库上下文.
        /// </summary>
        [AppResource("ZallanexMQTTProtocolDbContext")]
        public ZallanexMQTTProtocolDbContext ProtocolDbContext;

        /// <summary>
        /// 施耐德MQTT协议映射器.
        /// </summary>
        [AppResource("ZallanexMQTTProtocolMapper")]
        public IZallanexMQTTProtocolMapper ProtocolMapper;

        public string AddProtocol(JToken param)
        {
            string protocolId = null;
            // ToObject fills the entity by matching JSON keys to property names. Keys that are
            // missing leave their defaults, 0 or null.
            ZallanexMQTTProtocolEntity protocol = param.ToObject<ZallanexMQTTProtocolEntity>();

            // Each add gets a new GUID, and any Id already in param is overwritten.
            protocolId = Guid.NewGuid().ToString();
            protocol.Id = protocolId;
            ProtocolDbContext.Add(protocol);

            return protocolId;
        }

        public void UpdateProtocol(JToken param)
        {
            ZallanexMQTTProtocolEntity protocol = param.ToObject<ZallanexMQTTProtocolEntity>();

            // The mapper's row count is discarded, so an Id that matches no row passes silently.
            ProtocolMapper.UpdateProtocol(protocol);
        }

        public void DeleteProtocol(string param)
        {
            ProtocolDbContext.DeleteByPrimaryKey(param);
        }

        public void DeleteProtocolByParentId(string param)
        {
            // Quotes are doubled, so a parent id of "p'1" gives parent_id = 'p''1'. A null param
            // gives parent_id = ''.
            ProtocolDbContext.DeleteByWhere("parent_id = '" + EscapeSql(param) + "'");
        }

        public JToken GetProtocol(string param)
        {
            JToken result = null;

            // Null when no row has this primary key, and the method then returns null.
            ZallanexMQTTProtocolEntity protocol = ProtocolDbContext.SelectByPrimaryKey(param);
            if (protocol != null)
            {
                result = JObject.FromObject(protocol);
            }
            return result;
        }

        public JToken GetProtocolByParentId(string param)
        {
            JToken result = null;

            // One entity is returned even when several rows share the parent id.
            ZallanexMQTTProtocolEntity protocol = ProtocolDbContext.SelectOneByWhere("parent_id = '" + EscapeSql(param) + "'");
            if (protocol != null)
            {
                result = JObject.FromObject(protocol);
            }
            return result;
        }

        /// <summary>
        /// Same escaping as the mapper: each single quote is doubled and null is kept as null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
