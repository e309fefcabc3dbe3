using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.P500.Dao;
using PelmeDor.P500.Entity;

namespace PelmeDor.P500.Service.Impl
{
    /// <summary>
    /// Stores the loop controllers (locs) of a hub, keyed by the hub's ID.
    /// </summary>
    [AppService(Name = "LOCService", Type = typeof(ILOCService))]
    public class LOCServiceImpl : ILOCService
    {
        [AppResource("LOCDbContext")]
        public LOCDbContext LOCDbContext;

        public string AddLOC(JToken param)
        {
            var entity = param.ToObject<LOCEntity>();
            // A new GUID always replaces any Id in the input.
            entity.Id = Guid.NewGuid().ToString();
            LOCDbContext.Add(entity);
            return entity.Id;
        }

        public void DeleteLOC(string param)
        {
            LOCDbContext.DeleteByPrimaryKey(param);
        }

        public JToken GetLOC(string param)
        {
            var entity = LOCDbContext.SelectByPrimaryKey(param);
            return entity == null ? null : JObject.FromObject(entity);
        }

        /// <summary>
        /// The hub's controllers in their order; null, never an empty array, when there are none.
        /// </summary>
        public JArray GetLOCList(string param)
        {
            var entities = LOCDbContext.SelectByWhere("parent_id = '" + param?.Replace("'", "''") + "' ORDER BY order_number");
            return entities != null && entities.Count > 0 ? JArray.FromObject(entities) : null;
        }

        public int GetLOCCount(string param)
        {
            return LOCDbContext.CountByWhere("parent_id = '" + param?.Replace("'", "''") + "'");
        }
    }
}
