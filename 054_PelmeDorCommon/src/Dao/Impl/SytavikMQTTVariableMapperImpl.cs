/*
 * Rewrites the editable columns of one sytavik_mqtt_variables row from a
 * SytavikMQTTVariableEntity, matching on its Id. Those columns are name, data_type, io_type, qos,
 * opc, interval, history and description. parent_id, retain, options, createtime and order_number
 * are not in the SET list, so this call leaves them as stored. Text values are escaped and quoted,
 * and booleans become TRUE or FALSE.
 */
using System.Text;
using Mimevan.Tools.DataBase.Dao;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Entity;
using Mimevan.Tools.Db.Local;

namespace PelmeDor.Common.Dao.Impl
{
    [AppRepository(Name = "SytavikMQTTVariableMapper", Type = typeof(ISytavikMQTTVariableMapper))]
    public class SytavikMQTTVariableMapperImpl : BaseDao, ISytavikMQTTVariableMapper
    {
        public int UpdateVariable(SytavikMQTTVariableEntity param)
        {
            StringBuilder sb = new StringBuilder("UPDATE sytavik_mqtt_variables SET name = '");
            sb.Append(Escape(param.Name));

            sb.Append("', data_type = '");
            sb.Append(Escape(param.DataType));
            sb.Append("', io_type = '");
            sb.Append(Escape(param.IOType));
            sb.Append("', qos = '");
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
            // Interval is appended bare, so a value of 250 produces interval = 250 with no quotes.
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

            // A null or empty Description becomes NULL. The other text columns become '' when
            // null.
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
        /// Doubles single quotes so a'b is written as a''b. Null stays null.
        /// </summary>
        private static string Escape(object value)
        {
            return value == null ? null : value.ToString().Replace("'", "''");
        }
    }
}
