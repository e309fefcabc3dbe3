/*
 * Stores, reads and deletes GSD module info records keyed by parent_id through the injected
 * database context, building where clauses from values escaped by EscapeSql.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using PelmeDor.Common.GSD.Dao;
using PelmeDor.Common.GSD.Entity;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Service.Impl
{
    [AppService(Name = "GSDModuleInfoService", Type = typeof(IGSDModuleInfoService))]
    public class GSDModuleInfoServiceImpl : IGSDModuleInfoService
    {
        [AppResource("GSDModuleInfoDbContext")]
        public GSDModuleInfoDbContext InfoDbContext;

        /// <summary>
        /// The returned GUID becomes the record's Id, overriding any Id present in the JSON.
        /// </summary>
        public string AddInfo(JToken param)
        {
            String rollback = null;

            GSDModuleInfoEntity entity = param.ToObject<GSDModuleInfoEntity>();
            rollback = Guid.NewGuid().ToString();
            entity.Id = rollback;
            InfoDbContext.Add(entity);

            return rollback;
        }

        public JToken GetInfoByParentId(string param)
        {
            JToken view = null;

            // Only one record is returned, even if several share the parent_id.
            GSDModuleInfoEntity entity = InfoDbContext.SelectOneByWhere("parent_id = '" + EscapeSql(param) + "'");
            if (entity != null)
            {
                view = JObject.FromObject(entity);
            }

            return view;
        }

        public void DeleteInfoByParentId(string param)
        {
            // Removes every record with this parent_id, not just one.
            InfoDbContext.DeleteByWhere("parent_id = '" + EscapeSql(param) + "'");
        }

        /// <summary>
        /// Doubling single quotes keeps the value inside its literal, e.g. a'b becomes a''b.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
