/*
 * Stores, changes, deletes and reads CAN port rows through the injected CANPortDbContext. JSON
 * requests become CANPortEntity objects, and query results are turned back into JSON. Ports belong
 * to a parent through the parent_id column: DeletePortList and GetPortList filter on it, while the
 * single-row methods go by primary key.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.P500.Dao;
using PelmeDor.P500.Entity;

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Name = "CANPortService", Type = typeof(ICANPortService))]
    public class CANPortServiceImpl: ICANPortService
    {
        [AppResource("CANPortDbContext")]
        public CANPortDbContext PortDbContext;

        public void AddPort(JToken param)
        {
            string id = null;
            CANPortEntity entity = param.ToObject<CANPortEntity>();
            
            // A fresh GUID replaces any Id that came in the JSON, so callers cannot choose the
            // key, and AddPort does not return it.
            id = Guid.NewGuid().ToString();
            entity.Id = id;
            PortDbContext.Add(entity);

        }

        public void UpdatePort(JToken param)
        {
           
            CANPortEntity entity = param.ToObject<CANPortEntity>();
            PortDbContext.Update(entity);
        }

        public void DeletePort(string param)
        {
            PortDbContext.DeleteByPrimaryKey(param);
        }

        public void DeletePortList(string param)
        {
            // Removes every port whose parent_id equals param. A null param escapes to null and
            // concatenates as an empty string, giving parent_id = ''.
            PortDbContext.DeleteByWhere("parent_id = '"+EscapeSql(param)+"'");
        }

        public JToken GetPort(string param)
        {
            JToken tk = null;
            var entity = PortDbContext.SelectByPrimaryKey(param);
            // If no row matches param, entity is null and null is returned.
            if (entity != null)
            {
                tk = JObject.FromObject(entity);
            }
            
            return tk;
        }

        public JArray GetPortList(string param)
        {
            JArray jarr = null;
            // Rows come ordered by order_number, and null is returned rather than an empty array
            // when nothing matches, so callers must test for null.
            var list = PortDbContext.SelectByWhere("parent_id = '"+EscapeSql(param)+"' ORDER BY order_number");
            if (list != null && list.Count > 0)
            {
                jarr = JArray.FromObject(list);
            }
            return jarr;
        }

        private static string EscapeSql(string value)
        {
            // Doubles each single quote so the value stays inside the quoted SQL literal, e.g. a'b
            // becomes a''b; null passes through as null.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
