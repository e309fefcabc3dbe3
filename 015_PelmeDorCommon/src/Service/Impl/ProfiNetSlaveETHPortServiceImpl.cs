/*
 * Keeps ETH port records addressable either by their own id or by parent_id. New ports get a GUID
 * key through PortDbContext. Address changes go through PortMapper, where one pair of methods sets
 * both IP address and subnet mask and another pair sets only the IP address, each by port id or by
 * parent id. Parent-scoped delete and lookup build where text with single quotes doubled, and
 * lookups give null when nothing matches.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.Common.Dao;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "ProfiNetSlaveETHPortService", Type = typeof(IProfiNetSlaveETHPortService))]
    public class ProfiNetSlaveETHPortServiceImpl : IProfiNetSlaveETHPortService
    {
        [AppResource("ProfiNetSlaveETHPortDbContext")]
        public ProfiNetSlaveETHPortDbContext PortDbContext;

        [AppResource("ProfiNetSlaveETHPortMapper")]
        public IProfiNetSlaveETHPortMapper PortMapper;

        /// <summary>
        /// The fresh GUID overrides any Id the JSON carries and is returned to the caller.
        /// </summary>
        public string AddPort(JToken param)
        {
            string id = null;
            ProfiNetSlaveETHPortEntity interfaceEntity = param.ToObject<ProfiNetSlaveETHPortEntity>();
            id = Guid.NewGuid().ToString();
            interfaceEntity.Id = id;
            PortDbContext.Add(interfaceEntity);
            return id;
        }

        public void UpdatePort(JToken param)
        {
            // Values are read by exact key; a missing key reaches the mapper as null.
            string portId = param.Value<string>("PortId");
            string iPAddress = param.Value<string>("IPAddress");
            string subNetMask = param.Value<string>("SubNetMask");
            PortMapper.UpdatePort(portId, iPAddress,subNetMask);
        }

        /// <summary>
        /// Sends the parent id instead of a port id, so the change is aimed at the ports under that
        /// parent.
        /// </summary>
        public void UpdatePortByParentId(JToken param)
        {
            string parentId = param.Value<string>("ParentId");
            string iPAddress = param.Value<string>("IPAddress");
            string subNetMask = param.Value<string>("SubNetMask");
            PortMapper.UpdatePortByParentId(parentId, iPAddress,subNetMask);
        }

        /// <summary>
        /// Sends only the IP address, so UpdatePort is the call to use when the subnet mask must
        /// change as well.
        /// </summary>
        public void UpdateIPAddress(JToken param)
        {
            string portId = param.Value<string>("PortId");
            string iPAddress = param.Value<string>("IPAddress");
            PortMapper.UpdateIPAddress(portId, iPAddress);
        }
        public void UpdateIPAddressByParentId(JToken param)
        {
            string parentId = param.Value<string>("ParentId");
            string iPAddress = param.Value<string>("IPAddress");
            PortMapper.UpdateIPAddressByParentId(parentId, iPAddress);
        }
        public void DeletePort(string param)
        {
            PortDbContext.DeleteByPrimaryKey(param);
        }
        public void DeletePortByParentId(string param)
        {
            // Removes every port whose parent_id equals the id; a null id becomes parent_id = ''.
            PortDbContext.DeleteByWhere($"parent_id = '{param?.Replace("'", "''")}'");
        }
        public JToken GetPort(string param)
        {
            JToken portToken = null;
            ProfiNetSlaveETHPortEntity port = PortDbContext.SelectByPrimaryKey(param);
            if (port != null)
            {
                portToken = JObject.FromObject(port);
            }
            return portToken;
        }
        public JToken GetPortByParentId(string param)
        {
            JToken portToken = null;
            // No ORDER BY is given, so if several ports share a parent, which one comes back is
            // left to the DbContext.
            ProfiNetSlaveETHPortEntity port = PortDbContext.SelectOneByWhere($"parent_id = '{param?.Replace("'", "''")}'");
            if (port != null)
            {
                portToken = JObject.FromObject(port);
            }
            return portToken;
        }
    }
}
