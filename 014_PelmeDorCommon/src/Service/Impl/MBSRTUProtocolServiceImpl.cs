/*
 * Keeps a settings row attached to a parent id. Add assigns and returns a new GUID key. The update
 * copies baud rate, data bit, check bit and stop bit from the JSON through the mapper. Delete and
 * lookup filter on parent_id through the DbContext.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "MBSRTUProtocolService", Type = typeof(IMBSRTUProtocolService))]
    public class MBSRTUProtocolServiceImpl : IMBSRTUProtocolService
    {
        [AppResource("MBSRTUProtocolDbContext")]
        public MBSRTUProtocolDbContext ProtocolDbContext;

        [AppResource("MBSRTUProtocolMapper")]
        public IMBSRTUProtocolMapper ProtocolMapper;

        public string AddProtocol(JToken param)
        {
            string protocolId = null;

            // Any Id already in the JSON is replaced by the GUID generated next.
            MBSRTUProtocolEntity entity = param.ToObject<MBSRTUProtocolEntity>();
            
            protocolId = Guid.NewGuid().ToString();
            entity.Id = protocolId;
            ProtocolDbContext.Add(entity);

            return protocolId;
        }

        public void UpdateProtocolByParentId(JToken param)
        {
            string parentId = param.Value<string>("ParentId");
            // All four settings are read as strings, not numbers, before being handed to the
            // mapper in the order shown.
            string baudRate = param.Value<string>("BaudRate");
            string dataBit = param.Value<string>("DataBit");
            string checkBit = param.Value<string>("CheckBit");
            string stopBit = param.Value<string>("StopBit");
            ProtocolMapper.UpdateProtocolByParentId(parentId, baudRate , dataBit , checkBit , stopBit);
        }

        public void DeleteProtocolByParentId(string param)
        {
            // Single quotes in the parent id are doubled so the value stays inside the quoted
            // literal; a null id produces parent_id = ''.
            ProtocolDbContext.DeleteByWhere("parent_id = '" + param?.Replace("'", "''") + "'");
        }

        public JToken GetProtocolByParentId(string param)
        {
            JToken protocolView = null;
            MBSRTUProtocolEntity entity = ProtocolDbContext.SelectOneByWhere("parent_id = '" + param?.Replace("'", "''") + "'");
            
            if (entity != null)
            {
                protocolView = JObject.FromObject(entity);
            }

            return protocolView;
        }
    }
}
