/*
 * Builds and runs one SQL UPDATE on the aliyun_mqtt_protocols table from an entity, matching the
 * row by Id. The five timing integers are written as bare literals, the three text fields are
 * quoted after EscapeText doubles their single quotes, and the geolocation flag becomes TRUE or
 * FALSE. ParentId is not in the SET list, so it is left as stored. The result is whatever
 * SqlRunner.Update returns for the finished statement.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using PelmeDor.Common.Entity;
using System.Data.Common;
using System.Text;

namespace PelmeDor.Common.Dao.Impl
{
    /**
     * 阿里云MQTT协议映射器
     */
    [AppRepositoryAttribute(Name = "AliyunMQTTProtocolMapper", Type = typeof(IAliyunMQTTProtocolMapper))]
    public class AliyunMQTTProtocolMapperImpl : BaseDao, IAliyunMQTTProtocolMapper
    {
        /**
         * 修改协议。
         */
        public int UpdateProtocol(AliyunMQTTProtocolEntity param)
        {
            //构建修改协议指令
            StringBuilder sb = new StringBuilder("UPDATE aliyun_mqtt_protocols SET keep_alive = ");
            sb.Append(param.KeepAlive.ToString());
            sb.Append(", save_data_min_timeout = ");
            sb.Append(param.SaveDataMinTimeout.ToString());
            sb.Append(", save_data_max_timeout = ");
            sb.Append(param.SaveDataMaxTimeout.ToString());
            sb.Append(", up_data_min_timeout = ");
            sb.Append(param.UpDataMinTimeout.ToString());
            sb.Append(", up_data_max_timeout = ");
            sb.Append(param.UpDataMaxTimeout.ToString());
            sb.Append(", product_key = '");
            // A null text field makes EscapeText return null, and StringBuilder.Append of a null
            // string adds nothing, so the column is set to ''.
            sb.Append(EscapeText(param.ProductKey));
            sb.Append("', device_name = '");
            sb.Append(EscapeText(param.DeviceName));
            sb.Append("', device_secret = '");
            sb.Append(EscapeText(param.DeviceSecret));
            sb.Append("', geolocation = ");
            if (param.Geolocation)
            {
                sb.Append("TRUE");
            }
            else
            {
                sb.Append("FALSE");
            }
            sb.Append(" WHERE id= '");
            sb.Append(EscapeText(param.Id));
            sb.Append("'");

            //发送修改指令
            return SqlRunner.Update(sb.ToString());
        }

        /**
         * 转义文本中的单引号。
         */
        private static string? EscapeText(string? value)
        {
            // Doubling each quote keeps the value inside its SQL string literal, for example a'b
            // becomes a''b.
            return value?.Replace("'", "''");
        }
    }
}
