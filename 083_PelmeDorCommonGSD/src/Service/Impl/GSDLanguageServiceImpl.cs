/*
 * Stores and queries GSD language records through the injected database context. Records are
 * linked by parent_id, and lookups build SQL where clauses as text after passing each value
 * through EscapeSql.
 */
using System;
using System.Collections.Generic;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using PelmeDor.Common.GSD.Dao;
using PelmeDor.Common.GSD.Entity;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Service.Impl
{
    [AppService(Name = "GSDLanguageService", Type = typeof(IGSDLanguageService))]
    public class GSDLanguageServiceImpl : IGSDLanguageService
    {
        [AppResource("GSDLanguageDbContext")]
        public GSDLanguageDbContext LanguageDbContext;

        /// <summary>
        /// Converts the JSON to an entity, replaces any Id it carried with a new GUID string,
        /// inserts it and returns that GUID.
        /// </summary>
        public string AddLanguage(JToken param)
        {
            String rollback = null;

            GSDLanguageEntity entity = param.ToObject<GSDLanguageEntity>();
            rollback = Guid.NewGuid().ToString();
            entity.Id = rollback;
            LanguageDbContext.Add(entity);

            return rollback;
        }

        public JArray GetLanguageList(String param)
        {
            JArray view = null;

            // Rows come back in order_number order; no matching rows gives null rather than an
            // empty array.
            List<GSDLanguageEntity> entityList = LanguageDbContext.SelectByWhere("parent_id = '" + EscapeSql(param) + "' ORDER BY order_number");
            if (entityList != null && entityList.Count > 0)
            {
                view = JArray.FromObject(entityList);
            }

            return view;
        }

        public JToken GetLanguageByCategory(JToken param)
        {
            JToken view = null;

            String parentId = param.Value<String>("ParentId");
            String category = param.Value<String>("Category");
            // ParentId and Category are read from the JSON; a missing key gives null, which the
            // concatenation turns into the empty literal ''.
            GSDLanguageEntity entity = LanguageDbContext.SelectOneByWhere("parent_id = '" + EscapeSql(parentId) + "' AND category = '" + EscapeSql(category) + "'");
            if (entity != null)
            {
                view = JObject.FromObject(entity);
            }

            return view;
        }

        public void DeleteLanguage(string param)
        {
            LanguageDbContext.DeleteByPrimaryKey(param);
        }

        /// <summary>
        /// Doubles each single quote so the value stays within its quoted SQL literal, e.g. it's
        /// becomes it''s; null is returned as is.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
