/*
 * Sets name and description on the channel_groups row whose id matches. The UPDATE text is built
 * by hand, and the method returns SqlRunner.Update's result.
 */
using System.Text;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;

namespace PelmeDor.P600.Dao.Impl
{
    [AppRepository(Name = "ChannelGroupMapper", Type = typeof(IChannelGroupMapper))]
    public class ChannelGroupMapperImpl : BaseDao, IChannelGroupMapper
    {
        public int UpdateGroup(string groupId, string name, string desc)
        {
            var sql = new StringBuilder("UPDATE channel_groups SET name = '");
            sql.Append(EscapeSql(name));
            sql.Append("', description = ");

            // An empty or null description becomes SQL NULL rather than an empty quoted string.
            if (string.IsNullOrEmpty(desc))
            {
                sql.Append("NULL");
            }
            else
            {
                sql.Append("'");
                sql.Append(EscapeSql(desc));
                sql.Append("'");
            }

            sql.Append(" WHERE id = '");
            sql.Append(EscapeSql(groupId));
            sql.Append("'");

            return SqlRunner.Update(sql.ToString());
        }

        /// <summary>
        /// Doubles single quotes for use inside a quoted literal, e.g. a'b becomes a''b. Null
        /// passes through, and Append then adds nothing.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
