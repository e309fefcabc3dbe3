/*
 * Stores and reads serial-port rows that belong to a parent record, using two injected data
 * objects: COMPortDbContext inserts, deletes and selects, and ICOMPortMapper applies updates.
 * Reads convert entities to Newtonsoft JSON and return null instead of an empty result. Parent
 * filters are built as SQL where-clause text, with each single quote in the value doubled, so a'b
 * becomes a''b inside the quotes.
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

    [AppService(Name = "COMPortService", Type = typeof(ICOMPortService))]
    public class COMPortServiceImpl : ICOMPortService
    {

        [AppResource("COMPortDbContext")]
        public COMPortDbContext PortDbContext;

        [AppResource("COMPortMapper")]
        public ICOMPortMapper PortMapper;

        /// <summary>
        /// Converts the JSON into an entity, then replaces any Id it carried with a fresh GUID
        /// before the insert; that GUID is the return value.
        /// </summary>
        public string AddPort(JToken param)
        {
            string portId = null;
            COMPortEntity entity = param.ToObject<COMPortEntity>();
            portId = Guid.NewGuid().ToString();
            entity.Id = portId;
            PortDbContext.Add(entity);
            return portId;
        }

        public void UpdatePort(JToken param)
        {
            PortMapper.UpdatePort(param);
        }

        public void UpdateEnable(JToken param)
        {
            string portId = param.Value<string>("PortId");
            bool enable = param.Value<bool>("Enable");
            PortMapper.UpdateEnable(portId, enable);
        }

        /// <summary>
        /// Deletes by parent_id. A null value turns the clause into parent_id = '', because null
        /// concatenates as an empty string.
        /// </summary>
        public void DeletePortList(string param)
        {
            PortDbContext.DeleteByWhere("parent_id = '" + param?.Replace("'", "''") + "'");
        }

        public JToken GetPort(string param)
        {
            JToken data = null;
            COMPortEntity entity = PortDbContext.SelectByPrimaryKey(param);
            if (entity != null)
            {
                data = JObject.FromObject(entity);
            }
            return data;
        }

        public JToken GetPortByType(JToken param)
        {
            JToken data = null;
            string parentId = param.Value<string>("ParentId");
            string portTypeName = param.Value<string>("PortTypeName");
            // Takes the first match by order_number among the ports of one parent and port type
            // name, both read from the token's ParentId and PortTypeName.
            COMPortEntity entity = PortDbContext.SelectOneByWhere("parent_id = '" + parentId?.Replace("'", "''") + "' AND port_type_name = '" + portTypeName?.Replace("'", "''") + "' ORDER BY order_number");
            if (entity != null)
            {
                data = JObject.FromObject(entity);
            }
            return data;
        }

        public JArray GetPortList(string param)
        {
            JArray portList = null;
            // Ports come back ordered by order_number. An empty result is reported as null, not as
            // an empty array.
            List<COMPortEntity> list = PortDbContext.SelectByWhere("parent_id = '" + param?.Replace("'", "''") + "' ORDER BY order_number");
            if (list != null && list.Count > 0)
            {
                portList = JArray.FromObject(list);
            }
            return portList;
        }

    }

}
