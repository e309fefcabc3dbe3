/*
 * Updates name, data_type, opc and description of one sytavik_mqtt_variables row from separate
 * arguments. io_type, qos, interval, history and the remaining columns keep their stored values.
 * The statement is built as text, and its SqlRunner.Update result is returned as is.
 */
using Mimevan.Tools.DataBase.Dao;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Text;
using Mimevan.Tools.Db.Local;

namespace PelmeDor.Common.Dao.Impl
{
    [AppRepository(Name = "SytavikMQTTVariableObserverMapper", Type = typeof(ISytavikMQTTVariableObserverMapper))]
    public class SytavikMQTTVariableObserverMapperImpl : BaseDao, ISytavikMQTTVariableObserverMapper
    {
        public int UpdateVariable(string variableId, string name, string dataType, bool opc, string desc)
        {
            StringBuilder sb = new StringBuilder("UPDATE sytavik_mqtt_variables SET name = '");
            // name and dataType are always quoted, so a null argument writes an empty string, not
            // NULL.
            sb.Append(Escape(name));

            sb.Append("', data_type = '");
            sb.Append(Escape(dataType));
            sb.Append("', opc = ");

            if (opc)
            {
                sb.Append("TRUE");
            }
            else
            {
                sb.Append("FALSE");
            }

            // Only desc turns into NULL when it is null or empty.
            sb.Append(", description = ");
            if (desc != null && desc.Length > 0)
            {
                sb.Append("'");
                sb.Append(Escape(desc));
                sb.Append("'");
            }
            else
            {
                sb.Append("NULL");
            }

            sb.Append(" WHERE id = '");
            sb.Append(Escape(variableId));
            sb.Append("'");
            return SqlRunner.Update(sb.ToString());
        }

        /// <summary>
        /// Doubles single quotes, e.g. a'b becomes a''b. Null in gives null out.
        /// </summary>
        private static string Escape(object value)
        {
            return value == null ? null : value.ToString().Replace("'", "''");
        }
    }
}
