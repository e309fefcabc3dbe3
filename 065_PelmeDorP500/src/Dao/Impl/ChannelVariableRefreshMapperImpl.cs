/*
 * Rewrites the name and description of one channel_variables row with a concatenated UPDATE and
 * returns the SqlRunner.Update result; every string literal is quoted after EscapeSql doubles its
 * single quotes.
 */
using Mimevan.Tools.DataBase.Dao;
using Mimevan.Tools.Db.Local;
using System.Text;

namespace PelmeDor.P500.Dao.Impl {
    [AppRepository(Name = "ChannelVariableRefreshMapper", Type = typeof(IChannelVariableRefreshMapper))]
    public class ChannelVariableRefreshMapperImpl : BaseDao, IChannelVariableRefreshMapper {
        public int UpdateVariable(string variableId, string name, string desc) {
            StringBuilder sql = new StringBuilder("UPDATE channel_variables SET name = '");
            sql.Append(EscapeSql(name));  // 通道变量名称
            sql.Append("', description = ");
            // An empty desc clears the column to NULL rather than storing ''.
            if (string.IsNullOrEmpty(desc)) {  // 通道变量描述
                sql.Append("NULL");
            } else {
                sql.Append("'");
                sql.Append(EscapeSql(desc));
                sql.Append("'");
            }
            sql.Append(" WHERE id = '");
            // A null variableId yields WHERE id = '', which matches only rows whose id is the
            // empty string.
            sql.Append(EscapeSql(variableId));  // 通道变量标识
            sql.Append("'");
            return base.SqlRunner.Update(sql.ToString());
        }

        private static string EscapeSql(string value) {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
