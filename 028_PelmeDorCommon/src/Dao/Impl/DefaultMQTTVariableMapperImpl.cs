/*
 * Writes the name, data_type, io_type, opc and description of one default_mqtt_variables row,
 * matched by the entity's Id, in a single UPDATE built as text. The statement is run by
 * SqlRunner.Update, whose result is returned.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using System.Text;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao.Impl {
    [AppRepository(Name = "DefaultMQTTVariableMapper", Type = typeof(IDefaultMQTTVariableMapper))]
    public class DefaultMQTTVariableMapperImpl : BaseDao, IDefaultMQTTVariableMapper {
        public int UpdateVariable(DefaultMQTTVariableEntity param) {
            StringBuilder sb = new StringBuilder("UPDATE default_mqtt_variables SET name = '");
            sb.Append(EscapeSql(param.Name));
            sb.Append("', data_type = '");
            sb.Append(EscapeSql(param.DataType));
            sb.Append("', io_type = '");
            sb.Append(EscapeSql(param.IOType));
            // opc is written as an unquoted TRUE or FALSE literal, not as a quoted string.
            sb.Append("', opc = ");
            if (param.OPC) {
                sb.Append("TRUE");
            } else {
                sb.Append("FALSE");
            }
            sb.Append(", description = ");
            // A null or empty Description is stored as SQL NULL rather than an empty string, so ""
            // gives description = NULL.
            if (string.IsNullOrEmpty(param.Description)) {
                sb.Append("NULL");
            } else {
                sb.Append("'");
                sb.Append(EscapeSql(param.Description));
                sb.Append("'");
            }
            sb.Append(" WHERE id = '");
            sb.Append(EscapeSql(param.Id));
            sb.Append("'");
            return SqlRunner.Update(sb.ToString());
        }

        /// <summary>
        /// Doubles single quotes so that each text value stays inside its quoted literal.
        /// </summary>
        private static string EscapeSql(string value) {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
