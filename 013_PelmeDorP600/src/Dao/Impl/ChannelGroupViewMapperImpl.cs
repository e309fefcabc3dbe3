/*
 * Lists the channel groups under one parent as ChannelGroupViewEntity objects, each left-joined to
 * its position resource. Each selected column is aliased to a view entity property name before
 * Convert.ToList turns the query result into the list. A query with no rows comes back as null
 * rather than as an empty list.
 */
using System.Collections.Generic;
using System.Text;
using Mimevan.Tools;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using PelmeDor.P600.Entity;

namespace PelmeDor.P600.Dao.Impl
{
    [AppRepository(Name = "ChannelGroupViewMapper", Type = typeof(IChannelGroupViewMapper))]
    public class ChannelGroupViewMapperImpl : BaseDao, IChannelGroupViewMapper
    {
        public List<ChannelGroupViewEntity> SeleteModuleList(string param)
        {
            var sql = new StringBuilder("SELECT ");
            sql.Append("g.id AS Id, ");
            sql.Append("g.parent_id AS ParentId, ");
            sql.Append("g.name AS Name, ");
            sql.Append("g.category AS Category, ");
            sql.Append("g.module_type AS ModuleType, ");
            sql.Append("g.module_type_name AS ModuleTypeName, ");
            sql.Append("p.id AS PositionId, ");
            sql.Append("p.name AS PositionName, ");
            sql.Append("g.do_count AS DOCount, ");
            sql.Append("g.di_count AS DICount, ");
            sql.Append("g.ao_count AS AOCount, ");
            sql.Append("g.ai_count AS AICount, ");
            sql.Append("g.order_number AS OrderNumber, ");
            sql.Append("g.description AS Description ");
            sql.Append("FROM channel_groups g ");
            // The parent filter appears both here in the join and in the WHERE clause. Only
            // position rows under the same parent with category ChannelGroup and data_id equal to
            // the group id attach. A group with no such row still appears, with null PositionId
            // and PositionName.
            sql.Append("LEFT JOIN position_resources p ON p.parent_id = '");
            sql.Append(EscapeSql(param));
            sql.Append("' AND p.category = 'ChannelGroup' AND p.data_id = g.id ");
            sql.Append("WHERE g.parent_id = '");
            sql.Append(EscapeSql(param));
            // Rows are sorted by the position's order_number, not the group's own order_number.
            // Groups with no joined position therefore have a NULL sort key.
            sql.Append("' ORDER BY p.order_number");

            var dataList = Convert.ToList<ChannelGroupViewEntity>(SqlRunner.Query(sql.ToString()));
            // Callers must check for null: both a null conversion result and a zero-row list
            // return null.
            if (dataList != null && dataList.Count > 0)
            {
                return dataList;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Doubles single quotes so param fits inside the quoted literals used twice above, e.g.
        /// a'b becomes a''b. Null is returned unchanged.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
