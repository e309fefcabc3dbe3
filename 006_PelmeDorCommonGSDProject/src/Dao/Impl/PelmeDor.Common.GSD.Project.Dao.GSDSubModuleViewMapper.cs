/*
 * Lists the sub-module references of one parent whose allowed_in_sub_slots is neither null nor
 * empty. Each reference is joined to its sub-module, that sub-module's info row and the texts of
 * its category and subcategory. Rows are ordered by category order, subcategory order and
 * reference order. gsdFileId limits the sub-module join and both category joins to one GSD file,
 * while parentId picks the references. Because all joins are LEFT, a reference without a matching
 * sub-module still gives a row with null sub-module, info and text columns.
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
    [AppRepository(Name = "Project.GSDSubModuleViewMapper", Type = typeof(IGSDSubModuleViewMapper), DataSource = "Project")]
    public class GSDSubModuleViewMapperImpl : BaseDao, IGSDSubModuleViewMapper
    {
        public List<GSDSubModuleViewEntity> SelectModuleList(string parentId, string gsdFileId)
        {
            var sqlBuilder = new StringBuilder("SELECT ");
            sqlBuilder.Append("m.id AS Id, ");
            sqlBuilder.Append("m.parent_id AS ParentId, ");
            sqlBuilder.Append("i.name_text_id AS NameTextId, ");
            sqlBuilder.Append("i.category_reference AS CategoryGSDId, ");
            sqlBuilder.Append("c1.text_id AS CategoryTextId, ");
            sqlBuilder.Append("i.sub_category1_reference AS SubCategoryGSDId, ");
            sqlBuilder.Append("c2.text_id AS SubCategoryTextId, ");
            sqlBuilder.Append("r.allowed_in_sub_slots AS AllowedInSubSlots, ");
            sqlBuilder.Append("r.order_number AS OrderNumber ");
            sqlBuilder.Append("FROM gsd_sub_module_references r ");
            sqlBuilder.Append("LEFT JOIN gsd_sub_modules m ON m.parent_id = '");
            sqlBuilder.Append(EscapeSql(gsdFileId));
            sqlBuilder.Append("' AND m.gsd_id = r.sub_module_item_target ");
            sqlBuilder.Append("LEFT JOIN gsd_module_infos i ON i.parent_id = m.id ");
            // The category join only fires for a non-empty reference on the info row, so a blank
            // reference leaves both category columns null.
            sqlBuilder.Append("LEFT JOIN gsd_categorys c1 ON i.category_reference != '' AND i.category_reference IS NOT NULL AND c1.parent_id = '");
            sqlBuilder.Append(EscapeSql(gsdFileId));
            sqlBuilder.Append("' AND c1.gsd_id = i.category_reference ");
            sqlBuilder.Append("LEFT JOIN gsd_categorys c2 ON i.sub_category1_reference != '' AND i.sub_category1_reference IS NOT NULL AND c2.parent_id = '");
            sqlBuilder.Append(EscapeSql(gsdFileId));
            sqlBuilder.Append("' AND c2.gsd_id = i.sub_category1_reference ");
            sqlBuilder.Append("WHERE r.parent_id = '");
            sqlBuilder.Append(EscapeSql(parentId));
            sqlBuilder.Append("' AND r.allowed_in_sub_slots != '' AND r.allowed_in_sub_slots IS NOT NULL ORDER BY c1.order_number, c2.order_number, r.order_number");
            var sql = sqlBuilder.ToString();
            return Convert.ToList<GSDSubModuleViewEntity>(SqlRunner.Query(sql));
        }

        /// <summary>
        /// Escapes a value for a quoted SQL literal by doubling single quotes, e.g. a'b becomes
        /// a''b; a null value passes through as null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value?.Replace("'", "''");
        }
    }
}
