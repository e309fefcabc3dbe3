/*
 * Updates only the name, opc flag and description of one plc_variables row and leaves the address,
 * type and offset columns untouched. Values are escaped and quoted the same way as in the other
 * mappers.
 */
using System;
using System.Linq;
using System.Text;
using PelmeDor.Common.Entity;
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using Mimevan.Tools.DataBase.SQLite;

namespace PelmeDor.Common.Dao.Impl
{
    [AppRepository(Name = "PLCVariableObserverMapper", Type = typeof(IPLCVariableObserverMapper))]
    public class PLCVariableObserverMapperImpl : BaseDao, IPLCVariableObserverMapper
    {
        /// <summary>
        /// 修改PLC变量观察
        /// </summary>
        /// <param name="variableId">PLC变量ID</param>
        /// <param name="name">变量名称</param>
        /// <param name="opc">是否向OPC服务器发布</param>
        /// <param name="desc">描述</param>
        /// <returns>影响行数</returns>
        public int UpdateVariable(string variableId, string name, bool opc, string desc)
        {
            // A null name escapes to null and is appended as nothing, so the name column is set to
            // an empty string rather than NULL.
            StringBuilder sb = new StringBuilder("UPDATE plc_variables SET name = '");
            sb.Append(EscapeSql(name));
            sb.Append("', opc = ");
            // opc is written as the unquoted keyword TRUE or FALSE.
            if (opc)
            {
                sb.Append("TRUE");
            }
            else
            {
                sb.Append("FALSE");
            }
            sb.Append(", description = ");
            // Null and empty desc both clear the description to NULL.
            if (desc != null && desc.Length > 0)
            {
                sb.Append("'");
                sb.Append(EscapeSql(desc));
                sb.Append("'");
            }
            else
            {
                sb.Append("NULL");
            }
            sb.Append(" WHERE id = '");
            sb.Append(EscapeSql(variableId));
            sb.Append("'");
            return SqlRunner.Update(sb.ToString());
        }

        /// <summary>
        /// Doubles single quotes so that values stay inside their literals.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
