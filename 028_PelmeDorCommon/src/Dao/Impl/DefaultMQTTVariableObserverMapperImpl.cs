/*
 * Updates the name, opc and description of one default_mqtt_variables row, matched by id, and
 * leaves data_type and io_type as they are. The UPDATE is built as text and run by
 * SqlRunner.Update, whose result is returned.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using System.Text;

namespace PelmeDor.Common.Dao.Impl {
    [AppRepository(Name = "DefaultMQTTVariableObserverMapper", Type = typeof(IDefaultMQTTVariableObserverMapper))]
    public class DefaultMQTTVariableObserverMapperImpl : BaseDao, IDefaultMQTTVariableObserverMapper {
        public int UpdateVariable(string variableId, string name, bool opc, string desc) {
            StringBuilder sb = new StringBuilder("UPDATE default_mqtt_variables SET name = '");
            sb.Append(EscapeSql(name));
            sb.Append("', opc = ");
            if (opc) {
                sb.Append("TRUE");
            } else {
                sb.Append("FALSE");
            }
            sb.Append(", description = ");
            // Only a non-empty desc is quoted and escaped; null or "" becomes description = NULL.
            if (desc != null && desc.Length > 0) {
                sb.Append("'");
                sb.Append(EscapeSql(desc));
                sb.Append("'");
            } else {
                sb.Append("NULL");
            }
            sb.Append(" WHERE id = '");
            sb.Append(EscapeSql(variableId));
            sb.Append("'");
            return SqlRunner.Update(sb.ToString());
        }

        /// <summary>
        /// Doubles single quotes, e.g. it's becomes it''s; a null passes through and is appended as
        /// nothing.
        /// </summary>
        private static string EscapeSql(string value) {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
