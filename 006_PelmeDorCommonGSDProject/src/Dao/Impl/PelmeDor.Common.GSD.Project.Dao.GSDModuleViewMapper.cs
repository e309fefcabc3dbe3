/*
 * Lists the module references of one parent whose allowed_in_slots is neither null nor empty. Each
 * reference is joined to its module, that module's info row and the texts of its category and
 * subcategory. Rows are ordered by category order, then subcategory order, then reference order.
 * parentId picks the references, and gsdFileId limits the module join and both category joins to
 * one GSD file. Every join is LEFT, so a reference with no matching module still yields a row
 * whose module, info and text columns are null.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PelmeDor.Common.GSD.Project.Dao;
using PelmeDor.Common.GSD.Project.Entity;
using Mimevan.Tools;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;

namespace PelmeDor.Common.GSD.Project.Dao.Impl
{
    [AppRepository(Name = "Project.GSDModuleViewMapper", Type = typeof(IGSDModuleViewMapper), DataSource = "Project")]
    public class GSDModuleViewMapperImpl : BaseDao, IGSDModuleViewMapper
    {
        public List<GSDModuleViewEntity> SelectModuleList(string parentId, string gsdFileId)
        {
            var sqlBuilder = new StringBuilder("SELECT ");
            sqlBuilder.Append("m.id AS Id, ");
            sqlBuilder.Append("m.parent_id AS ParentId, ");
            sqlBuilder.Append("i.name_text_id AS NameTextId, ");
            sqlBuilder.Append("i.category_reference AS CategoryGSDId, ");
            sqlBuilder.Append("c1.text_id AS CategoryTextId, ");
            sqlBuilder.Append("i.sub_category1_reference AS SubCategoryGSDId, ");
            sqlBuilder.Append("c2.text_id AS SubCategoryTextId, ");
            sqlBuilder.Append("r.allowed_in_slots AS AllowedInSlots, ");
            sqlBuilder.Append("r.order_number AS OrderNumber ");
            sqlBuilder.Append("FROM gsd_module_references r ");
            sqlBuilder.Append("LEFT JOIN gsd_modules m ON m.parent_id = '");
            sqlBuilder.Append(EscapeSql(gsdFileId));
            sqlBuilder.Append("' AND m.gsd_id = r.module_item_target ");
            sqlBuilder.Append("LEFT JOIN gsd_module_infos i ON i.parent_id = m.id ");
            // A category row is joined only when the info row's reference is non-empty, so a blank
            // reference never matches a category with a blank id.
            sqlBuilder.Append("LEFT JOIN gsd_categorys c1 ON i.category_reference != '' AND i.category_reference IS NOT NULL AND c1.parent_id = '");
            sqlBuilder.Append(EscapeSql(gsdFileId));
            sqlBuilder.Append("' AND c1.gsd_id = i.category_reference ");
            sqlBuilder.Append("LEFT JOIN gsd_categorys c2 ON i.sub_category1_reference != '' AND i.sub_category1_reference IS NOT NULL AND c2.parent_id = '");
            sqlBuilder.Append(EscapeSql(gsdFileId));
            sqlBuilder.Append("' AND c2.gsd_id = i.sub_category1_reference ");
            // This filter keeps only references that name at least some slot text; the same rule
            // applies to every row returned.
            sqlBuilder.Append("WHERE r.parent_id = '");
            sqlBuilder.Append(EscapeSql(parentId));
            sqlBuilder.Append("' AND r.allowed_in_slots != '' AND r.allowed_in_slots IS NOT NULL ORDER BY c1.order_number, c2.order_number, r.order_number");
            var sql = sqlBuilder.ToString();
            return Convert.ToList<GSDModuleViewEntity>(SqlRunner.Query(sql));
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside its quoted SQL literal, e.g. a'b
        /// becomes a''b; null stays null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value?.Replace("'", "''");
        }
    }
}
