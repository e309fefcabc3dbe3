/*
 * Stores and queries binary resource metadata rows in SQLite through the data context. Its method
 * names match the /Binary/... request paths that the B services use. Ids are new GUID strings
 * created here. Lookups build their WHERE clauses as text, with single quotes doubled in each
 * value. The query methods return null rather than empty results.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PelmeDor.Common.TRSM.Dao;
using PelmeDor.Common.TRSM.Entity;

namespace PelmeDor.Common.TRSM.Service.Impl {
    [AppService(Name = "BinaryResourceService", Type = typeof(IBinaryResourceService))]
    public class BinaryResourceServiceImpl : IBinaryResourceService {

        [AppResource("BinaryResourceDbContext")]
        public BinaryResourceDbContext ResourceDbContext;

        public string AddResource(JToken param) {
            String resultId = null;
            // Fields are filled from the JToken's matching properties; any Id passed in is
            // overwritten by the new GUID below.
            BinaryResourceEntity entityInfo = param.ToObject<BinaryResourceEntity>();
            resultId = Guid.NewGuid().ToString();
            entityInfo.Id = resultId;
            ResourceDbContext.Add(entityInfo);
            return resultId;
        }

        public void DeleteResource(string param) {
            ResourceDbContext.DeleteByPrimaryKey(param);
        }

        public JArray GetResourceList(string param) {
            JArray resultJArray = null;
            // For parent id o'k the clause becomes parent_id = 'o''k'; a null list or an empty one
            // makes the method return null.
            List<BinaryResourceEntity> entityInfos = ResourceDbContext.SelectByWhere("parent_id = '" + EscapeSqlValue(param) + "'");
            if (null != entityInfos && entityInfos.Count > 0) {
                resultJArray = JArray.FromObject(entityInfos);
            }
            if (null != resultJArray && resultJArray.Count > 0) {
                return resultJArray;
            } else {
                return null;
            }
        }

        public JToken GetResourceByParentId(string param) {
            JToken resultJToken = null;
            BinaryResourceEntity entityInfo = ResourceDbContext.SelectOneByWhere("parent_id = '" + EscapeSqlValue(param) + "'");
            if (null != entityInfo) {
                resultJToken = JObject.FromObject(entityInfo);
            }
            return resultJToken;
        }

        public JToken GetResourceByKey(JToken param) {
            JToken resultJToken = null;
            String parentId = param.Value<String>("ParentId");
            String category = param.Value<String>("Category");
            StringBuilder sqlBuilder = new StringBuilder("parent_id = '");
            sqlBuilder.Append(EscapeSqlValue(parentId));
            sqlBuilder.Append("' AND ");
            // Category may be stored as NULL or as empty text, so an empty or missing Category
            // matches both. For ParentId p1 with no Category the clause is parent_id = 'p1' AND
            // (category = '' OR category IS NULL).
            if (string.IsNullOrEmpty(category)) {
                sqlBuilder.Append("(category = '' OR category IS NULL)");
            } else {
                sqlBuilder.Append("category = '");
                sqlBuilder.Append(EscapeSqlValue(category));
                sqlBuilder.Append("'");
            }
            BinaryResourceEntity entityInfo = ResourceDbContext.SelectOneByWhere(sqlBuilder.ToString());
            if (null != entityInfo) {
                resultJToken = JObject.FromObject(entityInfo);
            }
            return resultJToken;
        }

        /// <summary>
        /// Doubles each single quote so a value stays inside its quoted SQL literal. Null passes
        /// through unchanged, and concatenating null adds nothing, so a null parent id yields
        /// parent_id = ''.
        /// </summary>
        private static String EscapeSqlValue(String value) {
            if (null == value) {
                return value;
            }
            return value.Replace("'", "''");
        }
    }
}
