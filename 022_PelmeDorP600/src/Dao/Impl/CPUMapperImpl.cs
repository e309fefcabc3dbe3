/*
 * Updates rows of the cpus table from device settings. Each UPDATE is built as a string with
 * quote-doubled literals, NULL for empty text, and TRUE or FALSE for the flag. Rows are matched by
 * id, and the SqlRunner.Update result is returned.
 */
using System.Text;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.P600.Dao.Impl
{
    [AppRepository(Name = "CPUMapper", Type = typeof(ICPUMapper))]
    public class CPUMapperImpl : BaseDao, ICPUMapper
    {
        public int UpdateDevice(JToken param)
        {
            string deviceId = param.Value<string>("DeviceId");
            string name = param.Value<string>("Name");
            string ipAddress = param.Value<string>("IPAddress");
            // A missing OPCUAEnable key reads as false in Newtonsoft's Value<bool>, so the update
            // then writes opc_ua_enable = FALSE.
            bool opcUaEnable = param.Value<bool>("OPCUAEnable");
            string description = param.Value<string>("Description");
            // The name is always written quoted; a missing name becomes '' rather than NULL,
            // because appending a null string adds nothing.
            StringBuilder sqlBuilder = new StringBuilder("UPDATE cpus SET name = '");
            sqlBuilder.Append(EscapeSql(name));
            sqlBuilder.Append("', opc_ua_enable = ");
            if (opcUaEnable)
            {
                sqlBuilder.Append("TRUE");
            }
            else
            {
                sqlBuilder.Append("FALSE");
            }
            sqlBuilder.Append(", ip_address = ");
            if (string.IsNullOrEmpty(ipAddress))
            {
                sqlBuilder.Append("NULL");
            }
            else
            {
                sqlBuilder.Append("'");
                sqlBuilder.Append(EscapeSql(ipAddress));
                sqlBuilder.Append("'");
            }
            sqlBuilder.Append(", description = ");
            if (string.IsNullOrEmpty(description))
            {
                sqlBuilder.Append("NULL");
            }
            else
            {
                sqlBuilder.Append("'");
                sqlBuilder.Append(EscapeSql(description));
                sqlBuilder.Append("'");
            }
            sqlBuilder.Append(" WHERE id = '");
            sqlBuilder.Append(EscapeSql(deviceId));
            sqlBuilder.Append("'");
            return SqlRunner.Update(sqlBuilder.ToString());
        }

        /// <summary>
        /// Same effect as the ip_address part of UpdateDevice, with the null-or-empty test written
        /// out: both null and "" store NULL.
        /// </summary>
        public int UpdateIPAddress(string deviceId, string ipAddress)
        {
            StringBuilder sqlBuilder = new StringBuilder("UPDATE cpus SET ip_address = ");
            if (ipAddress != null && ipAddress.Length > 0)
            {
                sqlBuilder.Append("'");
                sqlBuilder.Append(EscapeSql(ipAddress));
                sqlBuilder.Append("'");
            }
            else
            {
                sqlBuilder.Append("NULL");
            }
            sqlBuilder.Append(" WHERE id = '");
            sqlBuilder.Append(EscapeSql(deviceId));
            sqlBuilder.Append("'");
            return SqlRunner.Update(sqlBuilder.ToString());
        }

        /// <summary>
        /// Doubles single quotes so the text cannot end its literal early; null stays null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
