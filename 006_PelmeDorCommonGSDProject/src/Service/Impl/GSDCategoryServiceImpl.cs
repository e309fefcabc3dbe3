/*
 * Adds, lists, looks up and deletes GSD category entities through GSDCategoryDbContext. Categories
 * belong to a parent via parent_id, can be found by parent plus gsd_id, and are listed in
 * order_number order. Every string placed in a where clause goes through EscapeSql first, and
 * empty results come back as null.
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
    /// GSD分类服务
    /// </summary>
    [AppService(Name = "Project.GSDCategoryService", Type = typeof(IGSDCategoryService))]
    public class GSDCategoryServiceImpl : IGSDCategoryService
    {
        /// <summary>
        /// GSD分类数据访问上下文
        /// </summary>
        [AppResource("Project.GSDCategoryDbContext")]
        public GSDCategoryDbContext CategoryDbContext;

        /// <summary>
        /// 添加GSD分类项
        /// </summary>
        public String AddCategory(JToken param)
        {
            String id = null;

            GSDCategoryEntity category = param.ToObject<GSDCategoryEntity>();

            // A new Guid string replaces any Id sent in param and is returned to the caller.
            id = Guid.NewGuid().ToString();
            category.Id = id;

            CategoryDbContext.Add(category);

            return id;
        }

        /// <summary>
        /// 根据GSD获取分类项
        /// </summary>
        public JToken GetCategoryByGSDId(JToken param)
        {
            JToken categoryJToken = null;

            String parentId = param.Value<String>("ParentId");
            String gsdId = param.Value<String>("GSDId");

            // Both ParentId and GSDId must match. For example, ParentId p1 and GSDId g1 give
            // parent_id = 'p1' AND gsd_id = 'g1'. A missing key is compared against ''.
            StringBuilder whereBuilder = new StringBuilder("parent_id = '");
            whereBuilder.Append(EscapeSql(parentId));
            whereBuilder.Append("' AND gsd_id = '");
            whereBuilder.Append(EscapeSql(gsdId));
            whereBuilder.Append("'");

            GSDCategoryEntity category = CategoryDbContext.SelectOneByWhere(whereBuilder.ToString());

            if (category != null)
            {
                categoryJToken = JObject.FromObject(category);
            }

            return categoryJToken;
        }

        /// <summary>
        /// 删除GSD分类列表
        /// </summary>
        public void DeleteCategoryList(string param)
        {
            // Deletes every category under a parent, while DeleteCategory below deletes one row by
            // primary key.
            CategoryDbContext.DeleteByWhere("parent_id = '" + EscapeSql(param) + "'");
        }

        /// <summary>
        /// 删除GSD分类
        /// </summary>
        public void DeleteCategory(string param)
        {
            CategoryDbContext.DeleteByPrimaryKey(param);
        }

        /// <summary>
        /// 获取GSD分类列表
        /// </summary>
        public JArray GetCategoryList(string param)
        {
            JArray categoryJArray = null;

            // order_number sets the order of the returned array.
            List<GSDCategoryEntity> category = CategoryDbContext.SelectByWhere("parent_id = '" + EscapeSql(param) + "' ORDER BY order_number");

            if (category != null && category.Count > 0)
            {
                categoryJArray = JArray.FromObject(category);
            }

            // The Count check repeats the one above, so an empty or null list returns null, not an
            // empty array.
            return categoryJArray != null && categoryJArray.Count > 0 ? categoryJArray : null;
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static String EscapeSql(String value)
        {
            // Doubling quotes keeps each value inside its literal, e.g. a'b becomes a''b. A null
            // value stays null.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
