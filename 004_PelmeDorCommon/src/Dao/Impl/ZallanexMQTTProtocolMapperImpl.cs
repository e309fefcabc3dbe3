/*
 * Writes an edited protocol back to zallanex_mqtt_protocols as literal SQL text. Integers are
 * inserted with ToString, strings are wrapped in quotes with embedded single quotes doubled, and
 * the text runs through SqlRunner.Update.
 */
using System.Text;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao.Impl
{
    /// <summary>
    /// 施耐德MQTT协议映射器实现类.
    /// </summary>
    [AppRepository(Name = "ZallanexMQTTProtocolMapper", Type = typeof(IZallanexMQTTProtocolMapper))]
    public class ZallanexMQTTProtocolMapperImpl : BaseDao, IZallanexMQTTProtocolMapper
    {
        /// <summary>
        /// Every column except parent_id is overwritten, and the row is chosen by Id alone.
        /// </summary>
        public int UpdateProtocol(ZallanexMQTTProtocolEntity param)
        {
            // For example, KeepAlive 10 with UpDataMinTimeout 1 starts the text as "keep_alive =
            // 10, up_data_min_timeout = 1".
            StringBuilder updateProtocolSql = new StringBuilder("UPDATE zallanex_mqtt_protocols SET keep_alive = ");
            updateProtocolSql.Append(param.KeepAlive.ToString());
            updateProtocolSql.Append(", up_data_min_timeout = ");
            updateProtocolSql.Append(param.UpDataMinTimeout.ToString());
            updateProtocolSql.Append(", up_data_max_timeout = ");
            updateProtocolSql.Append(param.UpDataMaxTimeout.ToString());
            updateProtocolSql.Append(", client_id = '");
            updateProtocolSql.Append(EscapeSql(param.ClientId));
            updateProtocolSql.Append("', username = '");
            updateProtocolSql.Append(EscapeSql(param.UserName));
            updateProtocolSql.Append("', password = '");
            updateProtocolSql.Append(EscapeSql(param.Password));
            updateProtocolSql.Append("' WHERE id = '");
            updateProtocolSql.Append(EscapeSql(param.Id));
            updateProtocolSql.Append("'");
            return SqlRunner.Update(updateProtocolSql.ToString());
        }

        /// <summary>
        /// For example, "a'b" becomes "a''b", so the quote stays inside the string literal. A null
        /// value returns null, which Append adds as nothing, so that column is written as ''.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
