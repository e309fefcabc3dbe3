/*
 * Follows the same pattern for protocol rows: new rows get a GUID key that is returned, updates go
 * field by field through the mapper, and delete and lookup by parent id go through the DbContext
 * with a hand-built where clause.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "MBSProtocolService", Type = typeof(IMBSProtocolService))]
    public class MBSProtocolServiceImpl : IMBSProtocolService
    {
        [AppResource("MBSProtocolDbContext")]
        public MBSProtocolDbContext ProtocolDbContext;

        [AppResource("MBSProtocolMapper")]
        public IMBSProtocolMapper ProtocolMapper;

        public string AddProtocol(JToken param)
        {
            string protocolId = null;

            MBSProtocolEntity entity = param.ToObject<MBSProtocolEntity>();
            protocolId = Guid.NewGuid().ToString();
            entity.Id = protocolId;
            ProtocolDbContext.Add(entity);

            return protocolId;
        }

        public void UpdateProtocolByParentId(JToken param)
        {
            string parentId = param.Value<string>("ParentId");
            string position = param.Value<string>("Position");
            // DelayTime and Timeout are read as int while the other fields stay strings; the
            // mapper call takes them as int.
            int delayTime = param.Value<int>("DelayTime");
            int timeout = param.Value<int>("Timeout");
            string protocol = param.Value<string>("Protocol");
            ProtocolMapper.UpdateProtocolByParentId(parentId , position , delayTime , timeout , protocol);
        }

        public void DeleteProtocolByParentId(string param)
        {
            // The id is quoted with embedded single quotes doubled, so O'x becomes parent_id =
            // 'O''x'.
            ProtocolDbContext.DeleteByWhere("parent_id = '" + param?.Replace("'", "''") + "'");
        }

        public JToken GetProtocolByParentId(string param)
        {
            JToken protocolView = null;
            MBSProtocolEntity entity = ProtocolDbContext.SelectOneByWhere("parent_id = '" + param?.Replace("'", "''") + "'");
            
            // No matching row leaves the result null; only a found entity is converted to a
            // JObject.
            if (entity != null)
            {
                protocolView = JObject.FromObject(entity);
            }

            return protocolView;
        }
    }
}
