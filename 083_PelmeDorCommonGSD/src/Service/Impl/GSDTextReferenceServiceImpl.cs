/*
 * Adds, deletes and looks up GSD text reference records by parent_id through the injected database
 * context. The category lookup builds its where clause piece by piece, so a blank category is
 * handled separately from a set one.
 */
using System;
using System.Text;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using PelmeDor.Common.GSD.Dao;
using PelmeDor.Common.GSD.Entity;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Service.Impl
{
    [AppService(Name = "GSDTextReferenceService", Type = typeof(IGSDTextReferenceService))]
    public class GSDTextReferenceServiceImpl : IGSDTextReferenceService
    {
        [AppResource("GSDTextReferenceDbContext")]
        public GSDTextReferenceDbContext ReferenceDbContext;

        /// <summary>
        /// Any Id in the JSON is overwritten by a new GUID, which is also the return value.
        /// </summary>
        public string AddReference(JToken param)
        {
            String rollback = null;

            GSDTextReferenceEntity entity = param.ToObject<GSDTextReferenceEntity>();
            rollback = Guid.NewGuid().ToString();
            entity.Id = rollback;
            ReferenceDbContext.Add(entity);

            return rollback;
        }

        public void DeleteReferenceByParentId(string param)
        {
            // Deletes every reference with the given parent_id.
            ReferenceDbContext.DeleteByWhere("parent_id = '" + EscapeSql(param) + "'");
        }

        public JToken GetReferenceByCategory(JToken param)
        {
            JToken view = null;

            String parentId = param.Value<String>("ParentId");
            String category = param.Value<String>("Category");
            StringBuilder whereBuilder = new StringBuilder("parent_id = '");
            whereBuilder.Append(EscapeSql(parentId));
            whereBuilder.Append("'");
            // A null or empty Category matches rows whose category is either '' or NULL, since an
            // equality test alone does not match NULL; e.g. ParentId p1 with no Category gives
            // parent_id = 'p1' AND (category = '' OR category IS NULL).
            if(String.IsNullOrEmpty(category))
            {
                whereBuilder.Append(" AND (category = '' OR category IS NULL)");
            }
            else
            {
                whereBuilder.Append(" AND category = '");
                whereBuilder.Append(EscapeSql(category));
                whereBuilder.Append("'");
            }
            GSDTextReferenceEntity entity = ReferenceDbContext.SelectOneByWhere(whereBuilder.ToString());
            if (entity != null)
            {
                view = JObject.FromObject(entity);
            }

            return view;
        }

        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
