/*
 * Keeps slave interface records that can be reached by their own id or by parent_id. Adds and
 * deletes go through InterfaceDbContext, with the id set to a new GUID on insert. Name, PNId and
 * Description changes go through InterfaceMapper, either for one interface or for those under a
 * parent. Reads convert the entity to JSON and give null when nothing matches.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "ProfiNetSlaveInterfaceService", Type = typeof(IProfiNetSlaveInterfaceService))]
    public class ProfiNetSlaveInterfaceServiceImpl : IProfiNetSlaveInterfaceService
    {
        [AppResource("ProfiNetSlaveInterfaceDbContext")]
        public ProfiNetSlaveInterfaceDbContext InterfaceDbContext;

        [AppResource("ProfiNetSlaveInterfaceMapper")]
        public IProfiNetSlaveInterfaceMapper InterfaceMapper;

        /// <summary>
        /// Any Id in the JSON is replaced by the generated GUID, which is returned.
        /// </summary>
        public string AddInterface(JToken param)
        {
            string id = null;
            ProfiNetSlaveInterfaceEntity interfaceEntity = param.ToObject<ProfiNetSlaveInterfaceEntity>();
            id = Guid.NewGuid().ToString();
            interfaceEntity.Id = id;
            InterfaceDbContext.Add(interfaceEntity);
            return id;
        }

        public void UpdateInterface(JToken param)
        {
            // All values are read as strings by exact key; keys missing from the JSON pass null to
            // the mapper.
            string interfaceId = param.Value<string>("InterfaceId");
            string name = param.Value<string>("Name");
            string pNId = param.Value<string>("PNId");
            string description = param.Value<string>("Description");
            InterfaceMapper.UpdateInterface(interfaceId, name,pNId,description);
        }

        public void UpdateInterfaceByParentId(JToken param)
        {
            // Same fields as UpdateInterface, but keyed by ParentId, so the change targets
            // interfaces under that parent.
            string parentId = param.Value<string>("ParentId");
            string name = param.Value<string>("Name");
            string pNId = param.Value<string>("PNId");
            string description = param.Value<string>("Description");
            InterfaceMapper.UpdateInterfaceByParentId(parentId, name,pNId, description);
        }

        public void DeleteInterface(string param)
        {
            InterfaceDbContext.DeleteByPrimaryKey(param);
        }

        public void DeleteInterfaceByParentId(string param)
        {
            // Single quotes in the id are doubled, e.g. a'b gives parent_id = 'a''b'; every
            // interface under the parent is removed.
            InterfaceDbContext.DeleteByWhere($"parent_id = '{param?.Replace("'", "''")}'");
        }

        public JToken GetInterface(string param)
        {
            JToken interfaceToken = null;
            ProfiNetSlaveInterfaceEntity interfaceEntity = InterfaceDbContext.SelectByPrimaryKey(param);
            if (interfaceEntity != null)
            {
                interfaceToken = JObject.FromObject(interfaceEntity);
            }
            return interfaceToken;
        }

        public JToken GetInterfaceByParentId(string param)
        {
            JToken interfaceToken = null;
            // One interface is taken without an ORDER BY, so with several children the pick
            // depends on the DbContext.
            ProfiNetSlaveInterfaceEntity interfaceEntity = InterfaceDbContext.SelectOneByWhere($"parent_id = '{param?.Replace("'", "''")}'");
            if (interfaceEntity != null)
            {
                interfaceToken = JObject.FromObject(interfaceEntity);
            }
            return interfaceToken;
        }
    }
}
