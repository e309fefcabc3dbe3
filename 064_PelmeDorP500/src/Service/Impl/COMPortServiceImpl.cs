/*
 * Manages COM port rows for a parent device. Additions and primary-key reads and deletes go
 * through COMPortDbContext, while both updates go through ICOMPortMapper. The lookup methods build
 * SQL where clauses by string concatenation, passing every text value through EscapeSql first, and
 * convert matching entities to JSON. Single lookups return null when nothing matches, and list
 * lookups return null instead of an empty array.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Text;
using PelmeDor.P500.Dao;
using PelmeDor.P500.Entity;

namespace PelmeDor.P500.Service.Impl
{
    [AppService(Name = "COMPortService", Type = typeof(ICOMPortService))]
    public class COMPortServiceImpl: ICOMPortService
    {
        [AppResource("COMPortDbContext")]
        public COMPortDbContext PortDbContext;

        [AppResource("COMPortMapper")]
        public ICOMPortMapper PortMapper;

        public string AddPort(JToken param)
        {
            string id = null;
            COMPortEntity entity = param.ToObject<COMPortEntity>();

            // The generated GUID overwrites any Id in the JSON and is returned, so the caller can
            // refer to the new row.
            id = Guid.NewGuid().ToString();
            entity.Id = id;
            PortDbContext.Add(entity);
            return id;
        }

        public void UpdatePort(JToken param)
        {
           
            COMPortEntity entity = param.ToObject<COMPortEntity>();
            // The whole entity is handed to the mapper, which decides which columns it writes.
            PortMapper.UpdatePort(entity);
        }

        public void UpdateEnable(JToken param)
        {
            string portId = param.Value<string>("PortId");
            // A missing "Enable" key reads as false, so leaving it out disables the port.
            bool enable = param.Value<bool>("Enable");
            // Accepts either "PortId" or "Id": an empty or missing PortId falls back to Id, e.g.
            // {"Id":"x","Enable":true} enables port x.
            if (portId == null || portId.Length < 1)
            {
                portId = param.Value<string>("Id");
            }
            PortMapper.UpdateEnable(portId, enable);
        }

        public void DeletePort(string param)
        {
            PortDbContext.DeleteByPrimaryKey(param);
        }

        public JToken GetPort(string param)
        {
            JToken tk = null;
            var entity = PortDbContext.SelectByPrimaryKey(param);
            // Null when no port has this id.
            if (entity != null)
            {
                tk = JObject.FromObject(entity);
            }
            
            return tk;
        }

        public JToken GetPortByType(JToken param)
        {
            JToken tk = null;
            string parent_id = param.Value<string>("ParentId");
            string port_type = param.Value<string>("PortType");
            // Several ports can share a parent and type; the clause orders them by order_number
            // before SelectOneByWhere picks one.
            var entity = PortDbContext.SelectOneByWhere("parent_id = '" + EscapeSql(parent_id) + "' AND port_type = '" + EscapeSql(port_type) + "' ORDER BY order_number");
            if (entity != null)
            {
                tk = JObject.FromObject(entity);
            }
            return tk;
        }

        public JToken GetPortByPath(JToken param)
        {
            JToken tk = null;
            string parent_id = param.Value<string>("ParentId");
            string path = param.Value<string>("Path");
            // Same pattern as GetPortByType, matching on the path column instead of port_type.
            var entity = PortDbContext.SelectOneByWhere("parent_id = '" + EscapeSql(parent_id) + "' AND path = '" + EscapeSql(path) + "' ORDER BY order_number");
            if (entity != null)
            {
                tk = JObject.FromObject(entity);
            }
            return tk;
        }

        public JArray GetPortList(string param)
        {
            JArray jarr = null;
            // A null param becomes parent_id = '' because the escaped null concatenates as an
            // empty string.
            var list = PortDbContext.SelectByWhere("parent_id = '"+EscapeSql(param)+"' ORDER BY order_number");
            if (list != null && list.Count > 0)
            {
                jarr = JArray.FromObject(list);
            }
            return jarr;
        }

        public JArray GetPortListByEnable(JToken param)
        {
            JArray jarr = null;
            string parent_id = param.Value<string>("ParentId");
            bool enable = param.Value<bool>("Enable");
            StringBuilder sbd = new StringBuilder("parent_id = '");
            sbd.Append(EscapeSql(parent_id));
            // The flag is written as the unquoted SQL keyword TRUE or FALSE; e.g. ParentId a'b
            // with Enable false gives parent_id = 'a''b' AND enable = FALSE ORDER BY order_number.
            sbd.Append("' AND enable = ");
            if (enable)
            {
                sbd.Append("TRUE");
            }
            else
            {
                sbd.Append("FALSE");
            }
            sbd.Append(" ORDER BY order_number");
            var list = PortDbContext.SelectByWhere(sbd.ToString());
            if (list != null && list.Count > 0)
            {
                jarr = JArray.FromObject(list);
            }
            return jarr;
        }

        private static string EscapeSql(string value)
        {
            // Doubles each single quote so the value stays inside its quoted literal; null stays
            // null.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
