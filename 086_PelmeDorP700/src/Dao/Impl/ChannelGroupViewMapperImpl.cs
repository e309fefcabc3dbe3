/*
 * Reads the active channel groups of one parent, each joined with its position record, into
 * ChannelGroupViewEntity objects. It builds one SQL string, runs it through SqlRunner.Query and
 * converts the rows with Convert.ToList. The AS aliases match the entity's property names.
 */
using Mimevan.Tools.DataBase.Dao;
using Mimevan.Tools.Db.Local;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Dao.Impl
{
    [AppRepository(Names = new string[] { "ChannelGroupViewMapper" }, Types = new System.Type[] { typeof(IChannelGroupViewMapper) })]
    public class ChannelGroupViewMapperImpl : BaseDao, IChannelGroupViewMapper
    {
        public List<ChannelGroupViewEntity> SeleteModuleList(string param)
        {
            // The escaped id is computed once because it goes into both the join condition and the
            // WHERE clause.
            string safeParam = param?.Replace("'", "''");
            StringBuilder aInsertSb = new StringBuilder("SELECT ");
            aInsertSb.Append("g.id AS Id, ");
            aInsertSb.Append("g.parent_id AS ParentId, ");
            aInsertSb.Append("g.name AS Name, ");
            aInsertSb.Append("g.category AS Category, ");
            aInsertSb.Append("g.module_type AS ModuleType, ");
            aInsertSb.Append("g.module_type_name AS ModuleTypeName, ");
            aInsertSb.Append("p.id AS PositionId, ");
            aInsertSb.Append("p.name AS PositionName, ");
            aInsertSb.Append("g.do_count AS DOCount, ");
            aInsertSb.Append("g.di_count AS DICount, ");
            aInsertSb.Append("g.ao_count AS AOCount, ");
            aInsertSb.Append("g.ai_count AS AICount, ");
            aInsertSb.Append("g.order_number AS OrderNumber, ");
            // Status is not selected, so the Status property of the result is never filled from
            // this query.
            aInsertSb.Append("g.description AS Description ");
            aInsertSb.Append("FROM channel_groups g ");
            // A position row matches only if it has the same parent, category IOModule and data_id
            // equal to the group id. With a LEFT JOIN, a group without such a row is still
            // returned, with PositionId and PositionName null.
            aInsertSb.Append("LEFT JOIN position_resources p ON p.parent_id = '");
            aInsertSb.Append(safeParam);
            aInsertSb.Append("' AND p.category='IOModule' AND p.data_id=g.id ");
            aInsertSb.Append("WHERE g.parent_id = '");
            aInsertSb.Append(safeParam);
            // Rows are sorted by the position's order_number, not the group's. SQLite sorts NULLs
            // first in ascending order, so groups without a position come first.
            aInsertSb.Append("' AND g.status = 1 ORDER BY p.order_number");
            List<ChannelGroupViewEntity> selectResult = Mimevan.Tools.Convert.ToList<ChannelGroupViewEntity>(SqlRunner.Query(aInsertSb.ToString()));
            // When no rows match, the method returns null rather than an empty list, so callers
            // must check for null.
            if (selectResult != null && selectResult.Count > 0)
            {
                return selectResult;
            }
            return null;
        }
    }
}
