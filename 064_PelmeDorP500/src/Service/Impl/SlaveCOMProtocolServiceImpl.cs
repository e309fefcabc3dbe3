/*
 * Adds and lists slave serial-protocol rows through SlaveCOMProtocolDbContext, and changes their
 * timeout through ISlaveCOMProtocolMapper. The service registers with the array form of
 * AppService, under one name and one interface.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.P500.Dao;
using PelmeDor.P500.Entity;

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Names = new[] { "SlaveCOMProtocolService" }, Types = new[] { typeof(ISlaveCOMProtocolService) })]
    public class SlaveCOMProtocolServiceImpl: ISlaveCOMProtocolService
    {
        [AppResource("SlaveCOMProtocolDbContext")]
        public SlaveCOMProtocolDbContext ProtocolDbContext;

        [AppResource("SlaveCOMProtocolMapper")]
        public ISlaveCOMProtocolMapper ProtocolMapper;

        public string AddProtocol(JToken param)
        {
            string id = null;
            SlaveCOMProtocolEntity entity = param.ToObject<SlaveCOMProtocolEntity>();

            // A new GUID replaces any Id in the JSON and is returned to the caller.
            id = Guid.NewGuid().ToString();
            entity.Id = id;
            ProtocolDbContext.Add(entity);
            return id;
        }

        public void UpdateTimeout(JToken param)
        {
            string protocolId = param.Value<string>("ProtocolId");
            // Timeout is kept as a string. A missing ProtocolId or Timeout reaches the mapper as
            // null.
            string timeout = param.Value<string>("Timeout");
            ProtocolMapper.UpdateTimeout(protocolId, timeout);
        }

        public JArray GetProtocolList(string param)
        {
            JArray jarr = null;
            // Lists a parent's protocols in order_number order and returns null when there are
            // none; a null param compares parent_id with ''.
            var list = ProtocolDbContext.SelectByWhere("parent_id = '" + EscapeSql(param) + "' ORDER BY order_number");
            if (list != null && list.Count > 0)
            {
                jarr = JArray.FromObject(list);
            }
            return jarr;
        }

        private static string EscapeSql(string value)
        {
            // Doubles single quotes, e.g. a'b becomes a''b.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
