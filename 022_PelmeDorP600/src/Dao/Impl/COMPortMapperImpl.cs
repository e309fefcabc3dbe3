/*
 * Writes serial port settings to the com_ports table using UPDATE statements built as text. Each
 * value is embedded as a quoted SQL literal after its single quotes are doubled, and empty or
 * missing values become NULL. Rows are matched by id, and the value from SqlRunner.Update is
 * returned unchanged.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using Newtonsoft.Json.Linq;
using System.Text;

namespace PelmeDor.P600.Dao.Impl
{
    [AppRepository(Name = "COMPortMapper", Type = typeof(ICOMPortMapper))]
    public class COMPortMapperImpl : BaseDao, ICOMPortMapper
    {
        /// <summary>
        /// Every setting is read from the JSON by name as a string; an absent key gives null, which
        /// the branches below turn into NULL, except baud rate.
        /// </summary>
        public int UpdatePort(JToken param)
        {
            string portId = param.Value<string>("PortId");
            string baudRate = param.Value<string>("BaudRate");
            string dataBit = param.Value<string>("DataBit");
            string checkBit = param.Value<string>("CheckBit");
            string stopBit = param.Value<string>("StopBit");
            string timeout = param.Value<string>("Timeout");
            string interval = param.Value<string>("Interval");
            string description = param.Value<string>("Description");
            // Baud rate is always quoted, never NULL. When it is missing, EscapeSql returns null
            // and Append adds nothing, so the column is set to ''.
            StringBuilder sqlBuilder = new StringBuilder("UPDATE com_ports SET baudrate = '");
            sqlBuilder.Append(EscapeSql(baudRate));
            sqlBuilder.Append("', databit = ");
            // Each optional column follows this pattern: DataBit "8" gives databit = '8', while ""
            // or a missing key gives databit = NULL.
            if (string.IsNullOrEmpty(dataBit))
            {
                sqlBuilder.Append("NULL");
            }
            else
            {
                sqlBuilder.Append("'");
                sqlBuilder.Append(EscapeSql(dataBit));
                sqlBuilder.Append("'");
            }
            sqlBuilder.Append(", databit = ");
            if (string.IsNullOrEmpty(dataBit))
            {
                sqlBuilder.Append("NULL");
            }
            else
            {
                sqlBuilder.Append("'");
                sqlBuilder.Append(EscapeSql(dataBit));
                sqlBuilder.Append("'");
            }
            // The check, stop, timeout, interval and description columns below repeat the same
            // quote-or-NULL branch.
            sqlBuilder.Append(", checkbit = ");
            if (string.IsNullOrEmpty(checkBit))
            {
                sqlBuilder.Append("NULL");
            }
            else
            {
                sqlBuilder.Append("'");
                sqlBuilder.Append(EscapeSql(checkBit));
                sqlBuilder.Append("'");
            }
            sqlBuilder.Append(", stopbit = ");
            if (string.IsNullOrEmpty(stopBit))
            {
                sqlBuilder.Append("NULL");
            }
            else
            {
                sqlBuilder.Append("'");
                sqlBuilder.Append(EscapeSql(stopBit));
                sqlBuilder.Append("'");
            }
            sqlBuilder.Append(", timeout = ");
            if (string.IsNullOrEmpty(timeout))
            {
                sqlBuilder.Append("NULL");
            }
            else
            {
                sqlBuilder.Append("'");
                sqlBuilder.Append(EscapeSql(timeout));
                sqlBuilder.Append("'");
            }
            sqlBuilder.Append(", interval = ");
            if (string.IsNullOrEmpty(interval))
            {
                sqlBuilder.Append("NULL");
            }
            else
            {
                sqlBuilder.Append("'");
                sqlBuilder.Append(EscapeSql(interval));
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
            // The port id is escaped too; if it is missing, the clause becomes WHERE id = '' and
            // matches only rows with an empty id.
            sqlBuilder.Append(" WHERE id = '");
            sqlBuilder.Append(EscapeSql(portId));
            sqlBuilder.Append("'");
            return SqlRunner.Update(sqlBuilder.ToString());
        }

        /// <summary>
        /// The flag is written as the SQL literal TRUE or FALSE, not as a quoted string.
        /// </summary>
        public int UpdateEnable(string portId, bool enable)
        {
            StringBuilder sqlBuilder = new StringBuilder("UPDATE com_ports SET enable = ");
            if (enable)
            {
                sqlBuilder.Append("TRUE");
            }
            else
            {
                sqlBuilder.Append("FALSE");
            }
            sqlBuilder.Append(" WHERE id = '");
            sqlBuilder.Append(EscapeSql(portId));
            sqlBuilder.Append("'");
            return SqlRunner.Update(sqlBuilder.ToString());
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside its quoted literal, e.g. a'b becomes
        /// a''b; null passes through as null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
