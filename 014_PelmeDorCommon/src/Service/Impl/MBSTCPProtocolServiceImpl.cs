/*
 * Manages the settings row attached to a parent id. Add returns the fresh GUID it assigns, the
 * update sends only the port to the mapper, and delete and lookup build a parent_id filter for the
 * DbContext.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "MBSTCPProtocolService", Type = typeof(IMBSTCPProtocolService))]
    public class MBSTCPProtocolServiceImpl : IMBSTCPProtocolService
    {
        [AppResource("MBSTCPProtocolDbContext")]
        public MBSTCPProtocolDbContext ProtocolDbContext;

        [AppResource("MBSTCPProtocolMapper")]
        public IMBSTCPProtocolMapper ProtocolMapper;

        public string AddProtocol(JToken param)
        {
            string protocolId = null;

            MBSTCPProtocolEntity entity = param.ToObject<MBSTCPProtocolEntity>();
            
            protocolId = Guid.NewGuid().ToString();
            entity.Id = protocolId;
            ProtocolDbContext.Add(entity);

            return protocolId;
        }

        public void UpdateProtocolByParentId(JToken param)
        {
            string parentId = param.Value<string>("ParentId");
            // Port is read as a string and passed on unparsed; no range check happens here.
            string port = param.Value<string>("Port");
            ProtocolMapper.UpdateProtocolByParentId(parentId,port);
        }

        public void DeleteProtocolByParentId(string param)
        {
            // Embedded single quotes are doubled, and a null id filters on parent_id = '' instead
            // of throwing.
            ProtocolDbContext.DeleteByWhere("parent_id = '" + param?.Replace("'", "''") + "'");
        }

        public JToken GetProtocolByParentId(string param)
        {
            JToken protocolView = null;
            MBSTCPProtocolEntity entity = ProtocolDbContext.SelectOneByWhere("parent_id = '" + param?.Replace("'", "''") + "'");
            
            if (entity != null)
            {
                // Only a found entity becomes a JObject; otherwise null is returned.
                protocolView = JObject.FromObject(entity);
            }

            return protocolView;
        }
    }
}
