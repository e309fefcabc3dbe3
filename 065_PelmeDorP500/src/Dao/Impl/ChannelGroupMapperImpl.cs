/*
 * Sets the description of one channel_groups row by building an UPDATE statement as text and
 * passing it to SqlRunner.Update, whose result is returned. String values are wrapped in single
 * quotes after EscapeSql doubles any quote inside them.
 */
using Mimevan.Tools.DataBase.Dao;
using Mimevan.Tools.Db.Local;
using System.Text;

namespace PelmeDor.P500.Dao.Impl {
    [AppRepository(Name = "ChannelGroupMapper", Type = typeof(IChannelGroupMapper))]
    public class ChannelGroupMapperImpl : BaseDao, IChannelGroupMapper {
        public int UpdateGroup(string groupId, string description) {
            StringBuilder sql = new StringBuilder("UPDATE channel_groups SET description = ");
            // Both null and empty descriptions become SQL NULL, so an empty string is never stored
            // here.
            if (string.IsNullOrEmpty(description)) {  // 通道分组描述
                sql.Append("NULL");
            } else {
                sql.Append("'");
                sql.Append(EscapeSql(description));
                sql.Append("'");
            }
            sql.Append(" WHERE id = '");
            sql.Append(EscapeSql(groupId));  // 通道分组标识
            sql.Append("'");
            return base.SqlRunner.Update(sql.ToString());
        }

        private static string EscapeSql(string value) {
            // Doubling quotes keeps a value inside its literal, so a'b becomes 'a''b'; null passes
            // through, and appending null adds nothing, which leaves ''.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
