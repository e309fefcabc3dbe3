/*
 * Writes an edited protocol back to the onenet_mqtt_protocols table by building one UPDATE
 * statement from the entity and running it through the inherited SqlRunner. Every listed column is
 * overwritten, so a field missing from the input replaces the stored value: ints become 0 and null
 * strings become empty quoted text.
 */
namespace PelmeDor.Common.Dao.Impl {

    using System.Text;
    using Mimevan.Tools.Db.Local;
    using Mimevan.Tools.DataBase.Dao;
    using PelmeDor.Common.Entity;

    /// <summary>
    /// 中国移动MQTT协议的数据映射器接口
    /// </summary>
    [AppRepository(Name = "OneNetMQTTProtocolMapper", Type = typeof(IOneNetMQTTProtocolMapper))]
    public class OneNetMQTTProtocolMapperImpl : BaseDao, IOneNetMQTTProtocolMapper {

        public int UpdateProtocol(OneNetMQTTProtocolEntity param) {

            // parent_id is not in the SET list, so an update never moves a record to another
            // parent. Example: Id a'b ends the statement with WHERE id = 'a''b'.
            StringBuilder SQL = new StringBuilder("UPDATE onenet_mqtt_protocols SET keep_alive = ");

            SQL.Append(param.KeepAlive.ToString()).Append(", up_data_min_timeout = ");

            SQL.Append(param.UpDataMinTimeout.ToString()).Append(", up_data_max_timeout = ");

            SQL.Append(param.UpDataMaxTimeout.ToString()).Append(", product_key = '");

            SQL.Append(EscapeSql(param.ProductKey)).Append("', device_name = '");

            SQL.Append(EscapeSql(param.DeviceName)).Append("', device_secret = '");

            SQL.Append(EscapeSql(param.DeviceSecret)).Append("', expire_time = '");

            SQL.Append(EscapeSql(param.ExpireTime)).Append("' WHERE id = '");

            SQL.Append(EscapeSql(param.Id)).Append("'");

            return SqlRunner.Update(SQL.ToString());
        }

        /// <summary>
        /// Doubling each single quote keeps the value inside its quoted SQL literal; null passes
        /// through, and Append then adds nothing.
        /// </summary>
        private static string EscapeSql(string value) {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
