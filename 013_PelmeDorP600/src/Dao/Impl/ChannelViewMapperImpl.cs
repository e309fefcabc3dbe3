/*
 * Lists the channels of one parent group, ordered by each channel's order_number, as
 * ChannelViewEntity objects. Each row also carries its group's category and module columns through
 * a left join. Columns are aliased to the view entity's property names before Convert.ToList maps
 * the query result, and an empty result comes back as null.
 */
using System.Collections.Generic;
using System.Text;
using Mimevan.Tools;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using PelmeDor.P600.Entity;

namespace PelmeDor.P600.Dao.Impl
{
    [AppRepository(Name = "ChannelViewMapper", Type = typeof(IChannelViewMapper))]
    public class ChannelViewMapperImpl : BaseDao, IChannelViewMapper
    {
        public List<ChannelViewEntity> SelectChannelList(string param)
        {
            var sql = new StringBuilder("SELECT ");
            sql.Append("c.id AS Id, ");
            sql.Append("c.parent_id AS ParentId, ");
            sql.Append("c.name AS Name, ");
            sql.Append("g.category AS Category, ");
            sql.Append("g.module_type AS ModuleType, ");
            sql.Append("g.module_type_name AS ModuleTypeName, ");
            sql.Append("c.signal_type AS SignalType, ");
            sql.Append("c.io_type AS IOType, ");
            sql.Append("c.data_type AS DataType, ");
            sql.Append("c.channel_type AS ChannelType, ");
            sql.Append("c.opc AS OPC, ");
            sql.Append("c.order_number AS OrderNumber ");
            sql.Append("FROM channels c ");
            // LEFT JOIN keeps a channel even when no channel_groups row has its parent_id.
            // Category, ModuleType and ModuleTypeName are then null.
            sql.Append("LEFT JOIN channel_groups g ON g.id = c.parent_id ");
            sql.Append("WHERE c.parent_id = '");
            sql.Append(EscapeSql(param));
            sql.Append("' ORDER BY c.order_number");

            // Null and zero-row results are folded into a single null return, so callers must
            // check for null, not for Count == 0.
            var dataList = Convert.ToList<ChannelViewEntity>(SqlRunner.Query(sql.ToString()));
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
        /// Doubles single quotes so param fits inside the quoted WHERE literal, e.g. a'b becomes
        /// a''b. Null is returned unchanged.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
