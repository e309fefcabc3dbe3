/*
 * Adds, looks up and deletes GSD text records through the injected database context; records are
 * grouped by parent_id and identified within a group by gsd_id.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using PelmeDor.Common.GSD.Dao;
using PelmeDor.Common.GSD.Entity;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Service.Impl
{
    [AppService(Name = "GSDTextService", Type = typeof(IGSDTextService))]
    public class GSDTextServiceImpl : IGSDTextService
    {
        [AppResource("GSDTextDbContext")]
        public GSDTextDbContext TextDbContext;

        /// <summary>
        /// Returns the new GUID assigned as Id, replacing whatever Id the JSON carried.
        /// </summary>
        public string AddText(JToken param)
        {
            String rollback = null;

            GSDTextEntity entity = param.ToObject<GSDTextEntity>();
            rollback = Guid.NewGuid().ToString();
            entity.Id = rollback;
            TextDbContext.Add(entity);

            return rollback;
        }

        public JToken GetTextByGSDId(JToken param)
        {
            String parentId = param.Value<String>("ParentId");
            String gsdId = param.Value<String>("GSDId");
            JToken view = null;

            // Both ParentId and GSDId must match; a missing key becomes an empty literal, so only
            // rows with an empty column would match it.
            GSDTextEntity entity = TextDbContext.SelectOneByWhere("parent_id = '" + EscapeSql(parentId) + "' AND gsd_id = '" + EscapeSql(gsdId) + "'");
            if (entity != null)
            {
                view = JObject.FromObject(entity);
            }

            return view;
        }

        public void DeleteTextList(string param)
        {
            // Clears the whole text list of one parent: every row with that parent_id.
            TextDbContext.DeleteByWhere("parent_id = '" + EscapeSql(param) + "'");
        }

        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
