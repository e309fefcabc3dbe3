/*
 * Builds and runs one UPDATE statement that writes every connection setting of a
 * SytavikMQTTProtocolEntity into the sytavik_mqtt_protocols row whose id matches param.Id. The SQL
 * text is put together piece by piece. String values are single-quoted after Escape doubles their
 * quotes. Booleans become the literals TRUE or FALSE, and numeric fields are appended bare.
 * Optional text fields become NULL when they are null or empty. The result of SqlRunner.Update
 * goes back to the caller unchanged.
 */
using System.Text;
using Mimevan.Tools.DataBase.Dao;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Entity;
using Mimevan.Tools.Db.Local;

namespace PelmeDor.Common.Dao.Impl
{
    [AppRepository(Names = new[] { "SytavikMQTTProtocolMapper" }, Types = new[] { typeof(ISytavikMQTTProtocolMapper) })]
    public class SytavikMQTTProtocolMapperImpl : BaseDao, ISytavikMQTTProtocolMapper
    {
        // Each fragment below starts by closing the quote the previous fragment opened, e.g. "',
        // port = '" ends the address literal and opens the port literal, so any column added here
        // must keep the quote pairs balanced.
        public int UpdateProtocol(SytavikMQTTProtocolEntity param)
        {
            StringBuilder sb = new StringBuilder("UPDATE sytavik_mqtt_protocols SET address = '");
            // Address, Port, DeviceId and Version are always quoted. A null value gives an empty
            // literal '', because Escape returns null and StringBuilder appends nothing for a null
            // string.
            sb.Append(Escape(param.Address));

            sb.Append("', auto_get_address = ");
            if (param.AutoGetAddress)
            {
                sb.Append("TRUE");
            }
            else
            {
                sb.Append("FALSE");
            }

            sb.Append(", port = '");
            sb.Append(Escape(param.Port));

            sb.Append("', device_id = '");
            sb.Append(Escape(param.DeviceId));

            sb.Append("', timeout = ");
            // Timeout, KeepAlive and Inflight are appended without quotes in their text form, so
            // they must render as SQL numbers.
            sb.Append(param.Timeout);

            sb.Append(", keep_alive = ");
            sb.Append(param.KeepAlive);

            sb.Append(", session = ");
            if (param.Session)
            {
                sb.Append("TRUE");
            }
            else
            {
                sb.Append("FALSE");
            }

            sb.Append(", reconnect = ");
            if (param.Reconnect)
            {
                sb.Append("TRUE");
            }
            else
            {
                sb.Append("FALSE");
            }


            sb.Append(", inflight = ");
            sb.Append(param.Inflight);


            sb.Append(", version = '");
            sb.Append(Escape(param.Version));

            sb.Append("', user_enable = ");
            if (param.UserEnable)
            {
                sb.Append("TRUE");
            }
            else
            {
                sb.Append("FALSE");
            }
            // UserName, Password, Protocol, CAFile, CertFile and KeyFile share one rule: a
            // non-empty value is escaped and quoted, while null or "" is written as NULL, so an
            // empty string never reaches these columns.
            sb.Append(", user_name = ");
            if (param.UserName != null && param.UserName.Length > 0)
            {
                sb.Append("'");
                sb.Append(Escape(param.UserName));
                sb.Append("'");
            }
            else
            {
                sb.Append("NULL");
            }

            sb.Append(", password = ");
            if (param.Password != null && param.Password.Length > 0)
            {
                sb.Append("'");
                sb.Append(Escape(param.Password));
                sb.Append("'");
            }
            else
            {
                sb.Append("NULL");
            }

            sb.Append(", ca_enable = ");
            if (param.CAEnable)
            {
                sb.Append("TRUE");
            }
            else
            {
                sb.Append("FALSE");
            }

            sb.Append(", mut_auth = ");
            if (param.MutAuth)
            {
                sb.Append("TRUE");
            }
            else
            {
                sb.Append("FALSE");
            }

            sb.Append(", protocol = ");
            if (param.Protocol != null && param.Protocol.Length > 0)
            {
                sb.Append("'");
                sb.Append(Escape(param.Protocol));
                sb.Append("'");
            }
            else
            {
                sb.Append("NULL");
            }

            sb.Append(", ca_file = ");
            if (param.CAFile != null && param.CAFile.Length > 0)
            {
                sb.Append("'");
                sb.Append(Escape(param.CAFile));
                sb.Append("'");
            }
            else
            {
                sb.Append("NULL");
            }

            sb.Append(", cert_file = ");
            if (param.CertFile != null && param.CertFile.Length > 0)
            {
                sb.Append("'");
                sb.Append(Escape(param.CertFile));
                sb.Append("'");
            }
            else
            {
                sb.Append("NULL");
            }

            sb.Append(", key_file = ");
            if (param.KeyFile != null && param.KeyFile.Length > 0)
            {
                sb.Append("'");
                sb.Append(Escape(param.KeyFile));
                sb.Append("'");
            }
            else
            {
                sb.Append("NULL");
            }

            // The WHERE clause matches on id alone. If no row has that id, the statement changes
            // nothing.
            sb.Append(" WHERE id = '");
            sb.Append(Escape(param.Id));
            sb.Append("'");
            return SqlRunner.Update(sb.ToString());
        }

        // Doubles every single quote so the value stays inside its SQL string literal, e.g. it's
        // becomes it''s. Null stays null, and non-string values are converted with ToString first.
        private static string Escape(object value)
        {
            return value == null ? null : value.ToString().Replace("'", "''");
        }
    }
}
