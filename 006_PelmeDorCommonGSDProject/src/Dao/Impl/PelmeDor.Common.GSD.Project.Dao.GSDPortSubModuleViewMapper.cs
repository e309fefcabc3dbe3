/*
 * Lists the sub-module references of one parent whose allowed_in_sub_slots is neither null nor
 * empty, ordered by the reference's order_number. Each reference is left-joined to the port
 * sub-module that shares its file_id and target GSD id. A reference with no matching port
 * sub-module still appears, with null Id and ParentId.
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
    [AppRepository(Name = "Project.GSDPortSubModuleViewMapper", Type = typeof(IGSDPortSubModuleViewMapper), DataSource = "Project")]
    public class GSDPortSubModuleViewMapperImpl : BaseDao, IGSDPortSubModuleViewMapper
    {
        public List<GSDPortSubModuleViewEntity> SelectModuleList(string parentId, string gsdFileId)
        {
            var sqlBuilder = new StringBuilder("SELECT ");
            sqlBuilder.Append("m.id AS Id, ");
            sqlBuilder.Append("m.parent_id AS ParentId, ");
            sqlBuilder.Append("r.allowed_in_sub_slots AS AllowedInSubSlots, ");
            sqlBuilder.Append("r.order_number AS OrderNumber ");
            sqlBuilder.Append("FROM gsd_sub_module_references r ");
            sqlBuilder.Append("LEFT JOIN gsd_port_sub_modules m ON m.parent_id = r.file_id AND m.gsd_id = r.sub_module_item_target ");
            sqlBuilder.Append("WHERE r.parent_id = '");
            sqlBuilder.Append(EscapeSql(parentId));
            sqlBuilder.Append("' AND r.allowed_in_sub_slots != '' AND r.allowed_in_sub_slots IS NOT NULL ORDER BY r.order_number");
            var sql = sqlBuilder.ToString();
            return Convert.ToList<GSDPortSubModuleViewEntity>(SqlRunner.Query(sql));
        }

        /// <summary>
        /// Doubles single quotes, e.g. a'b becomes a''b, so the id cannot end its quoted literal
        /// early.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value?.Replace("'", "''");
        }
    }
}
