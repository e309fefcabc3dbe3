/*
 * Adds, deletes and looks up GSD category reference entities through
 * GSDCategoryReferenceDbContext. Lookups build a where clause from ParentId and Category in the
 * JSON parameter, with each value quote-escaped by EscapeSql. The first matching row is turned
 * into a JObject.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using System.Text;
using PelmeDor.Common.GSD.Entity;
using PelmeDor.Common.GSD.Project.Dao;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    /// GSD分类引用服务
    /// </summary>
    [AppService(Name = "Project.GSDCategoryReferenceService", Type = typeof(IGSDCategoryReferenceService))]
    public class GSDCategoryReferenceServiceImpl : IGSDCategoryReferenceService
    {
        /// <summary>
        /// GSD分类引用数据访问上下文
        /// </summary>
        [AppResource("Project.GSDCategoryReferenceDbContext")]
        public GSDCategoryReferenceDbContext ReferenceDbContext;

        /// <summary>
        /// 添加GSD分类引用项
        /// </summary>
        public String AddReference(JToken param)
        {
            String id = null;

            GSDCategoryReferenceEntity item = param.ToObject<GSDCategoryReferenceEntity>();

            // Any Id in param is overwritten with a fresh Guid string, which is also the return
            // value.
            id = Guid.NewGuid().ToString();
            item.Id = id;

            ReferenceDbContext.Add(item);

            return id;
        }

        /// <summary>
        /// 删除GSD分类引用列表
        /// </summary>
        public void DeleteReferenceList(string param)
        {
            // Removes every reference whose parent_id matches, in a single where-clause delete.
            ReferenceDbContext.DeleteByWhere("parent_id = '" + EscapeSql(param) + "'");
        }

        /// <summary>
        /// 根据分类获取引用项
        /// </summary>
        public JToken GetReferenceByCategory(JToken param)
        {
            JToken referenceJToken = null;
            // Value<String> yields null when the key is absent. EscapeSql passes null through, so
            // the clause ends up comparing parent_id with ''.
            String parentId = param.Value<String>("ParentId");
            String category = param.Value<String>("Category");

            StringBuilder whereBuilder = new StringBuilder("parent_id = '");
            whereBuilder.Append(EscapeSql(parentId));
            whereBuilder.Append("'");

            // A null or empty Category matches rows whose category is stored either as '' or as
            // NULL, so both forms count as no category. For example, ParentId p1 with no Category
            // gives parent_id = 'p1' AND (category = '' OR category IS NULL).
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

            // Only one row is taken even if several match, and the result is null when none do.
            GSDCategoryReferenceEntity referenceItem = ReferenceDbContext.SelectOneByWhere(whereBuilder.ToString());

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
