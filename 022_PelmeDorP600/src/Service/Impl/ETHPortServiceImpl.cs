/*
 * Stores and reads Ethernet-port rows owned by a parent record: ETHPortDbContext inserts, deletes
 * and selects, and IETHPortMapper handles each update. Update methods pull named fields out of the
 * JSON token and pass them as separate arguments. Reads turn entities into Newtonsoft JSON, or
 * give null when nothing is found. Parent filters are SQL text in which each single quote of the
 * value is doubled.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P600.Dao;
using PelmeDor.P600.Entity;
using System;
using System.Collections.Generic;

namespace PelmeDor.P600.Service.Impl
{

    [AppService(Name = "ETHPortService", Type = typeof(IETHPortService))]
    public class ETHPortServiceImpl : IETHPortService
    {

        [AppResource("ETHPortDbContext")]
        public ETHPortDbContext PortDbContext;

        [AppResource("ETHPortMapper")]
        public IETHPortMapper PortMapper;

        /// <summary>
        /// A new GUID replaces any incoming Id before the insert. Unlike the COM port service, this
        /// method does not return the id.
        /// </summary>
        public void AddPort(JToken param)
        {
            string portId = null;
            ETHPortEntity entity = param.ToObject<ETHPortEntity>();
            portId = Guid.NewGuid().ToString();
            entity.Id = portId;
            PortDbContext.Add(entity);
        }

        /// <summary>
        /// Reads PortId, IPAddress, Active and Description and updates them together through the
        /// mapper.
        /// </summary>
        public void UpdatePort(JToken param)
        {
            string portId = param.Value<string>("PortId");
            string ipAddress = param.Value<string>("IPAddress");
            bool active = param.Value<bool>("Active");
            string description = param.Value<string>("Description");
            PortMapper.UpdatePort(portId, ipAddress, active, description);
        }

        public void UpdateIPAddress(JToken param)
        {
            string portId = param.Value<string>("PortId");
            string ipAddress = param.Value<string>("IPAddress");
            PortMapper.UpdateIPAddress(portId, ipAddress);
        }

        public void UpdateEnable(JToken param)
        {
            string portId = param.Value<string>("PortId");
            bool enable = param.Value<bool>("Enable");
            PortMapper.UpdateEnable(portId, enable);
        }

        public void DeletePortList(string param)
        {
            PortDbContext.DeleteByWhere("parent_id = '" + param?.Replace("'", "''") + "'");
        }

        public JToken GetPort(string param)
        {
            JToken data = null;
            ETHPortEntity entity = PortDbContext.SelectByPrimaryKey(param);
            if (entity != null)
            {
                data = JObject.FromObject(entity);
            }
            return data;
        }

        public JArray GetPortList(string param)
        {
            JArray portList = null;
            // Ports come back sorted by order_number; an empty result is returned as null.
            List<ETHPortEntity> list = PortDbContext.SelectByWhere("parent_id = '" + param?.Replace("'", "''") + "' ORDER BY order_number");
            if (list != null && list.Count > 0)
            {
                portList = JArray.FromObject(list);
            }
            return portList;
        }

        /// <summary>
        /// Targets ports by parent instead of by port id, reading ParentId and IPAddress from the
        /// token.
        /// </summary>
        public void UpdateIPAddressByParentId(JToken param)
        {
            string parentId = param.Value<string>("ParentId");
            string ipAddress = param.Value<string>("IPAddress");
            PortMapper.UpdateIPAddressByParentId(parentId, ipAddress);
        }

    }

}
