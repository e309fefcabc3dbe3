/*
 * Manages Ethernet port rows for a parent device. Inserts, whole-entity updates, deletes and reads
 * go through ETHPortDbContext. The narrower updates go through IETHPortMapper: one for the IP
 * address and checked flag, one for Time, Intvl and Probes, and one for the enable flag. Lookups
 * build where clauses by concatenation after EscapeSql and return null instead of an empty array
 * when nothing matches.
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
    [AppService(Name = "ETHPortService", Type = typeof(IETHPortService))]
    public class ETHPortServiceImpl: IETHPortService
    {
        [AppResource("ETHPortDbContext")]
        public ETHPortDbContext PortDbContext;

        [AppResource("ETHPortMapper")]
        public IETHPortMapper PortMapper;


        public void AddPort(JToken param)
        {
            string id = null;
            ETHPortEntity entity = param.ToObject<ETHPortEntity>();

            // The new GUID replaces any Id in the JSON and is not returned, so callers must look
            // the row up again to learn it.
            id = Guid.NewGuid().ToString();
            entity.Id = id;
            PortDbContext.Add(entity);
        }

        public void UpdatePort(JToken param)
        {
           
            ETHPortEntity entity = param.ToObject<ETHPortEntity>();
            // Fields missing from the JSON keep the entity's default values, and those are what
            // Update receives.
            PortDbContext.Update(entity);
        }

        public void UpdatePort1(JToken param)
        {
            string portId = param.Value<string>("PortId");
            string IPAddress = param.Value<string>("IPAddress");
            // A missing IsChecked key reads as false.
            bool isChecked = param.Value<bool>("IsChecked");
            string Description = param.Value<string>("Description");
            // An empty or missing PortId falls back to the "Id" key, so either name works; the
            // same rule is used in UpdatePort2 and UpdateEnable.
            if (portId == null || portId.Length < 1)
            {
                portId = param.Value<string>("Id");
            }
            PortMapper.UpdatePort1(portId, IPAddress, isChecked, Description);
        }

        public void UpdatePort2(JToken param)
        {
            string portId = param.Value<string>("PortId");
            string Time = param.Value<string>("Time");
            // Time, Intvl and Probes stay as strings; nothing here parses them or checks ranges.
            string Intvl = param.Value<string>("Intvl");
            string Probes = param.Value<string>("Probes");
            string Description = param.Value<string>("Description");
            if (portId == null || portId.Length < 1)
            {
                portId = param.Value<string>("Id");
            }
            PortMapper.UpdatePort2(portId, Time, Intvl, Probes, Description);
        }

        public void UpdateEnable(JToken param)
        {
            string portId = param.Value<string>("PortId");
            // A missing Enable key reads as false, disabling the port.
            bool enable = param.Value<bool>("Enable");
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

        public void DeletePortList(string param)
        {
            // Removes every port of the parent; a null param becomes parent_id = ''.
            PortDbContext.DeleteByWhere("parent_id = '"+EscapeSql(param)+"'");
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

        public JArray GetPortList(string param)
        {
            JArray jarr = null;
            // Ordered by order_number; null for no rows.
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
            // The flag becomes the unquoted keyword TRUE or FALSE; e.g. ParentId p with Enable
            // true gives parent_id = 'p' AND enable = TRUE ORDER BY order_number.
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

        public JArray GetPortListByTypeName(JToken param)
        {
            JArray jarr = null;
            string parent_id = param.Value<string>("ParentId");
            string port_type_name = param.Value<string>("PortTypeName");
            StringBuilder sbd = new StringBuilder("parent_id = '");
            sbd.Append(EscapeSql(parent_id));
            // E.g. ParentId p and PortTypeName a'b give parent_id = 'p' AND port_type_name =
            // 'a''b' ORDER BY order_number; a null name appends nothing, so it compares with ''.
            sbd.Append("' AND port_type_name = '");
            sbd.Append(EscapeSql(port_type_name));
            sbd.Append("' ORDER BY order_number");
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
