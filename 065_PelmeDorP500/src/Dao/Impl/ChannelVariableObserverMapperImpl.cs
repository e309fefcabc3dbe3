/*
 * Updates the name, opc flag and description of one channel_variables row with a single
 * concatenated UPDATE, returning whatever SqlRunner.Update returns.
 */
using Mimevan.Tools.DataBase.Dao;
using Mimevan.Tools.Db.Local;
using System.Text;

namespace PelmeDor.P500.Dao.Impl {
    [AppRepository(Name = "ChannelVariableObserverMapper", Type = typeof(IChannelVariableObserverMapper))]
    public class ChannelVariableObserverMapperImpl : BaseDao, IChannelVariableObserverMapper {
        public int UpdateVariable(string variableId, string name, bool opc, string desc) {
            StringBuilder sql = new StringBuilder("UPDATE channel_variables SET name = '");
            sql.Append(EscapeSql(name));  // 通道变量名称
            sql.Append("', opc = ");
            // The flag is emitted as the bare keyword TRUE or FALSE, not as a quoted value.
            if (opc) {  // 是否支持OPC
                sql.Append("TRUE");
            } else {
                sql.Append("FALSE");
            }
            sql.Append(", description = ");
            // Null and empty descriptions both become NULL, so name V1, opc false and desc ""
            // yield name = 'V1', opc = FALSE, description = NULL.
            if (string.IsNullOrEmpty(desc)) {  // 通道变量描述
                sql.Append("NULL");
            } else {
                sql.Append("'");
                sql.Append(EscapeSql(desc));
                sql.Append("'");
            }
            sql.Append(" WHERE id = '");
            sql.Append(EscapeSql(variableId));  // 通道变量标识
            sql.Append("'");
            return base.SqlRunner.Update(sql.ToString());
        }

        private static string EscapeSql(string value) {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
