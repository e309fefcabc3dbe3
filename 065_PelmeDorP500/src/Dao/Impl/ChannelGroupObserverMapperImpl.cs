/*
 * Renames one channel_groups row by concatenating an UPDATE statement and returns the result of
 * SqlRunner.Update; each string value is quoted after EscapeSql doubles its single quotes.
 */
using Mimevan.Tools.DataBase.Dao;
using Mimevan.Tools.Db.Local;
using NLog;
using System.Text;

namespace PelmeDor.P500.Dao.Impl {
    [AppRepository(Name = "ChannelGroupObserverMapper", Type = typeof(IChannelGroupObserverMapper))]
    public class ChannelGroupObserverMapperImpl : BaseDao, IChannelGroupObserverMapper {
        private static Logger log = LogManager.GetCurrentClassLogger();

        public int UpdateName(string groupId, string name) {
            StringBuilder sql = new StringBuilder("UPDATE channel_groups SET name = '");
            // A null name is not written as SQL NULL: EscapeSql returns null, Append adds nothing,
            // and the column is set to ''.
            sql.Append(EscapeSql(name));  // 通道分组名称
            sql.Append("' WHERE id = '");
            sql.Append(EscapeSql(groupId));  // 通道分组标识
            sql.Append("'");
            return base.SqlRunner.Update(sql.ToString());
        }

        private static string EscapeSql(string value) {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
