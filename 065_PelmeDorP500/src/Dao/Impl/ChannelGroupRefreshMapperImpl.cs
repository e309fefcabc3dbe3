/*
 * Rewrites the name and description of one channel_groups row in a single concatenated UPDATE and
 * returns the SqlRunner.Update result; string values are quoted after EscapeSql doubles their
 * single quotes.
 */
using Mimevan.Tools.DataBase.Dao;
using Mimevan.Tools.Db.Local;
using System.Text;

namespace PelmeDor.P500.Dao.Impl {
    [AppRepository(Name = "ChannelGroupRefreshMapper", Type = typeof(IChannelGroupRefreshMapper))]
    public class ChannelGroupRefreshMapperImpl : BaseDao, IChannelGroupRefreshMapper {
        public int UpdateGroup(string groupId, string name, string desc) {
            StringBuilder sql = new StringBuilder("UPDATE channel_groups SET name = '");
            sql.Append(EscapeSql(name));  // 通道分组名称
            sql.Append("', description = ");
            // An empty or null description is written as the unquoted keyword NULL, while an empty
            // name is stored as ''; for example desc = "" yields description = NULL.
            if (string.IsNullOrEmpty(desc)) {  // 通道组描述
                sql.Append("NULL");
            } else {
                sql.Append("'");
                sql.Append(EscapeSql(desc));
                sql.Append("'");
            }
            sql.Append(" WHERE id = '");
            sql.Append(EscapeSql(groupId));  // 通道分组标识
            sql.Append("'");
            return base.SqlRunner.Update(sql.ToString());
        }

        private static string EscapeSql(string value) {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
