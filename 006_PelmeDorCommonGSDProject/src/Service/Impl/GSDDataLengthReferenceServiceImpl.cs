/*
 * Adds, deletes and queries GSD data length reference entities through
 * GSDDataLengthReferenceDbContext. References are deleted by data_id, listed by parent_id and
 * category in order_number order, or fetched one at a time by parent_id, data_id and category.
 * Both queries treat a null or empty Category as matching rows whose category is '' or NULL. Each
 * value put in a where clause is quote-escaped first.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Text;
using PelmeDor.Common.GSD.Entity;
using PelmeDor.Common.GSD.Project.Dao;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// GSD数据长度引用服务
    /// </summary>
    [AppService(Name = "Project.GSDDataLengthReferenceService", Type = typeof(IGSDDataLengthReferenceService))]
    public class GSDDataLengthReferenceServiceImpl : IGSDDataLengthReferenceService
    {
        /// <summary>
        /// GSD数据长度引用数据访问上下文
        /// </summary>
        [AppResource("Project.GSDDataLengthReferenceDbContext")]
        public GSDDataLengthReferenceDbContext ReferenceDbContext;

        /// <summary>
        /// 添加GSD数据长度引用项
        /// </summary>
        public String AddReference(JToken param)
        {
            String id = null;

            GSDDataLengthReferenceEntity item = param.ToObject<GSDDataLengthReferenceEntity>();

            // Overwrites any Id in param with a new Guid string, which is then returned.
            id = Guid.NewGuid().ToString();
            item.Id = id;

            ReferenceDbContext.Add(item);

            return id;
        }

        /// <summary>
        /// 根据数据ID删除数据长度引用列表
        /// </summary>
        public void DeleteReferenceByDataId(string param)
        {
            // Unlike the queries below, this delete matches on data_id alone, so rows with that
            // data id under every parent and category are removed.
            ReferenceDbContext.DeleteByWhere("data_id = '" + EscapeSql(param) + "'");
        }

        /// <summary>
        /// 根据分类获取数据长度引用列表
        /// </summary>
        public JArray GetReferenceListByCategory(JToken param)
        {
            JArray referenceListJArray = null;

            String parentId = param.Value<String>("ParentId");
            String category = param.Value<String>("Category");

            StringBuilder whereBuilder = new StringBuilder("parent_id = '");
            whereBuilder.Append(EscapeSql(parentId));
            whereBuilder.Append("'");

            // Empty and NULL categories are treated alike. For example, ParentId p1 without
            // Category yields parent_id = 'p1' AND (category = '' OR category IS NULL) ORDER BY
            // order_number.
            if (String.IsNullOrEmpty(category))
            {
                whereBuilder.Append(" AND (category = '' OR category IS NULL)");
            }
            else
            {
                whereBuilder.Append(" AND category = '");
                whereBuilder.Append(EscapeSql(category));
                whereBuilder.Append("'");
            }

            // ORDER BY must follow every condition in the clause, so it is appended last.
            whereBuilder.Append(" ORDER BY order_number");

            List<GSDDataLengthReferenceEntity> referenceList = ReferenceDbContext.SelectByWhere(whereBuilder.ToString());

            if (referenceList != null && referenceList.Count > 0)
            {
                referenceListJArray = JArray.FromObject(referenceList);
            }

            // Null is returned instead of an empty array when nothing matches.
            return referenceListJArray != null && referenceListJArray.Count > 0 ? referenceListJArray : null;
        }

        /// <summary>
        /// 根据数据ID获取数据长度引用项
        /// </summary>
        public JToken GetReferenceByDataId(JToken param)
        {
            JToken referenceJToken = null;
            String parentId = param.Value<String>("ParentId");
            String dataId = param.Value<String>("DataId");
            String category = param.Value<String>("Category");

            StringBuilder whereBuilder = new StringBuilder("parent_id = '");
            whereBuilder.Append(EscapeSql(parentId));
            whereBuilder.Append("' AND data_id = '");
            whereBuilder.Append(EscapeSql(dataId));
            whereBuilder.Append("'");

            // Uses the same category rule as GetReferenceListByCategory, so a lookup with no
            // Category finds only rows with an empty or NULL category, not rows of any category.
            if (String.IsNullOrEmpty(category))
            {
                whereBuilder.Append(" AND (category = '' OR category IS NULL)");
            }
            else
            {
                whereBuilder.Append(" AND category = '");
                whereBuilder.Append(EscapeSql(category));
                whereBuilder.Append("'");
            }

            // Takes one row even when several match all three conditions, and returns null when
            // none match.
            GSDDataLengthReferenceEntity referenceItem = ReferenceDbContext.SelectOneByWhere(whereBuilder.ToString());

            if (referenceItem != null)
            {
                referenceJToken = JObject.FromObject(referenceItem);
            }
            
            return referenceJToken;
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static String EscapeSql(String value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
