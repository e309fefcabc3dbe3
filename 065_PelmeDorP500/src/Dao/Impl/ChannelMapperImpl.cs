/*
 * Sets the channel_type and opc columns of one channels row through a concatenated UPDATE and
 * returns what SqlRunner.Update returns.
 */
using Mimevan.Tools.DataBase.Dao;
using Mimevan.Tools.Db.Local;
using System.Text;

namespace PelmeDor.P500.Dao.Impl {
    [AppRepository(Name = "ChannelMapper", Type = typeof(IChannelMapper))]
    public class ChannelMapperImpl : BaseDao, IChannelMapper {
        public int UpdateChannel(string channelId, string channelType, bool opc) {
            StringBuilder sql = new StringBuilder("UPDATE channels SET channel_type= '");
            sql.Append(EscapeSql(channelType));  // 通道类型
            sql.Append("', opc = ");
            // The flag goes in as the bare keyword TRUE or FALSE rather than a quoted string, so
            // the statement ends like opc = TRUE WHERE id = 'x'.
            if (opc) {
                sql.Append("TRUE");
            } else {
                sql.Append("FALSE");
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
