/*
 * Changes the name and description of one channels row through a concatenated UPDATE and returns
 * the SqlRunner.Update result, with string values quoted after EscapeSql doubles their single
 * quotes.
 */
using Mimevan.Tools.DataBase.Dao;
using Mimevan.Tools.Db.Local;
using System.Text;

namespace PelmeDor.P500.Dao.Impl {
    [AppRepository(Name = "ChannelRefreshMapper", Type = typeof(IChannelRefreshMapper))]
    public class ChannelRefreshMapperImpl : BaseDao, IChannelRefreshMapper {
        public int UpdateChannel(string channelId, string name, string description) {
            StringBuilder sql = new StringBuilder("UPDATE channels SET name = '");
            sql.Append(EscapeSql(name));  // 通道名称
            sql.Append("', description = ");
            // Only the description can become NULL; a null name becomes '' because EscapeSql
            // passes null through and Append adds nothing for it.
            if (string.IsNullOrEmpty(description)) {  // 通道描述
                sql.Append("NULL");
            } else {
                sql.Append("'");
                sql.Append(EscapeSql(description));
                sql.Append("'");
            }
            sql.Append(" WHERE id = '");
            sql.Append(EscapeSql(channelId));  // 通道标识
            sql.Append("'");
            return base.SqlRunner.Update(sql.ToString());
        }

        private static string EscapeSql(string value) {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
