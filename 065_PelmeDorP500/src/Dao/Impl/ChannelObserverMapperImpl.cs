/*
 * Updates the name, opc flag and description of one channels row in a single UPDATE built by
 * string concatenation, and returns the result of SqlRunner.Update. Strings are quoted after
 * EscapeSql doubles their single quotes; the flag is written as an unquoted keyword.
 */
using Mimevan.Tools.DataBase.Dao;
using Mimevan.Tools.Db.Local;
using System.Text;

namespace PelmeDor.P500.Dao.Impl {
    [AppRepository(Name = "ChannelObserverMapper", Type = typeof(IChannelObserverMapper))]
    public class ChannelObserverMapperImpl : BaseDao, IChannelObserverMapper {
        public int UpdateChannel(string channelId, string name, bool opc, string description) {
            StringBuilder sql = new StringBuilder("UPDATE channels SET name = '");
            sql.Append(EscapeSql(name));  // 通道名称
            sql.Append("', opc = ");
            if (opc) {  // OPC状态
                sql.Append("TRUE");
            } else {
                sql.Append("FALSE");
            }
            sql.Append(", description = ");
            // Null or empty descriptions clear the column to NULL; a description of a'b is written
            // as 'a''b'.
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
