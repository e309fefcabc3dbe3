/*
 * Updates only the opc flag and the description of one row in sytavik_mqtt_system_variables,
 * taking the values as plain arguments instead of an entity. Every other column of that row keeps
 * its stored value. The statement is built as text and the SqlRunner.Update result is returned
 * unchanged.
 */
using Mimevan.Tools.DataBase.Dao;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Text;
using Mimevan.Tools.Db.Local;

namespace PelmeDor.Common.Dao.Impl
{
    [AppRepository(Name = "SytavikMQTTSystemVariableObserverMapper", Type = typeof(ISytavikMQTTSystemVariableObserverMapper))]
    public class SytavikMQTTSystemVariableObserverMapperImpl : BaseDao, ISytavikMQTTSystemVariableObserverMapper
    {
        public int UpdateVariable(string variableId, bool opc, string desc)
        {
            StringBuilder sb = new StringBuilder("UPDATE sytavik_mqtt_system_variables SET opc = ");
            if (opc)
            {
                sb.Append("TRUE");
            }
            else
            {
                sb.Append("FALSE");
            }

            // A null or empty desc clears the column to NULL instead of storing an empty string.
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

            // variableId is escaped and quoted, so a null id becomes id = ''.
            sb.Append(" WHERE id = '");
            sb.Append(Escape(variableId));
            sb.Append("'");
            return SqlRunner.Update(sb.ToString());
        }

        /// <summary>
        /// Doubles single quotes, e.g. a'b becomes a''b, and returns null for null.
        /// </summary>
        private static string Escape(object value)
        {
            return value == null ? null : value.ToString().Replace("'", "''");
        }
    }
}
