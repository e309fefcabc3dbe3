/*
 * Writes the editable settings of one system variable (qos, opc, interval, history, enable and
 * description) into the sytavik_mqtt_system_variables row with the given id, through one UPDATE
 * built as text. Quoted text passes through Escape, booleans become TRUE or FALSE, Interval is
 * appended unquoted, and an empty Description is stored as NULL. The SqlRunner.Update result is
 * returned as is.
 */
using System.Text;
using Mimevan.Tools.DataBase.Dao;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Entity;
using Mimevan.Tools.Db.Local;

namespace PelmeDor.Common.Dao.Impl
{
    [AppRepository(Name = "SytavikMQTTSystemVariableMapper", Type = typeof(ISytavikMQTTSystemVariableMapper))]
    public class SytavikMQTTSystemVariableMapperImpl : BaseDao, ISytavikMQTTSystemVariableMapper
    {
        public int UpdateVariable(SytavikMQTTSystemVariableEntity param)
        {
            StringBuilder sb = new StringBuilder("UPDATE sytavik_mqtt_system_variables SET qos = '");
            // QoS is written as a quoted string, so a null QoS yields qos = '' rather than NULL.
            sb.Append(Escape(param.QoS));
            sb.Append("', opc = ");

            if (param.OPC)
            {
                sb.Append("TRUE");
            }
            else
            {
                sb.Append("FALSE");
            }

            sb.Append(", interval = ");
            sb.Append(param.Interval.ToString());
            sb.Append(", history = ");

            if (param.History)
            {
                sb.Append("TRUE");
            }
            else
            {
                sb.Append("FALSE");
            }

            sb.Append(", enable = ");

            if (param.Enable)
            {
                sb.Append("TRUE");
            }
            else
            {
                sb.Append("FALSE");
            }

            // Description is the only optional column here: null or "" becomes NULL, anything else
            // is escaped and quoted.
            sb.Append(", description = ");
            if (param.Description != null && param.Description.Length > 0)
            {
                sb.Append("'");
                sb.Append(Escape(param.Description));
                sb.Append("'");
            }
            else
            {
                sb.Append("NULL");
            }

            sb.Append(" WHERE id = '");
            sb.Append(Escape(param.Id));
            sb.Append("'");
            return SqlRunner.Update(sb.ToString());
        }

        /// <summary>
        /// Doubles single quotes, e.g. a'b becomes a''b. Null passes through and appends nothing.
        /// </summary>
        private static string Escape(object value)
        {
            return value == null ? null : value.ToString().Replace("'", "''");
        }
    }
}
