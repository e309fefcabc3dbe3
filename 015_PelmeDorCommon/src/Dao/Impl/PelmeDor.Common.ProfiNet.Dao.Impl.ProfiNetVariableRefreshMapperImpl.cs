/*
 * Sets a variable's name and description in profinet_variables by id, without touching the opc
 * flag.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using System.Text;

namespace PelmeDor.Common.Dao.Impl
{
    [AppRepository(Name = "ProfiNetVariableRefreshMapper", Type = typeof(IProfiNetVariableRefreshMapper))]
    public class ProfiNetVariableRefreshMapperImpl : BaseDao, IProfiNetVariableRefreshMapper
    {
        public int UpdateVariable(string variableId, string name, string desc)
        {
            StringBuilder _sqlBuilder = new StringBuilder("UPDATE profinet_variables SET name = '");
            _sqlBuilder.Append(SqlText.Escape(name));
            _sqlBuilder.Append("', description = ");
            // A null or empty desc stores NULL. Otherwise desc is escaped and quoted, while name
            // is always quoted even when empty.
            if (string.IsNullOrEmpty(desc))
            {
                _sqlBuilder.Append("NULL");
            }
            else
            {
                _sqlBuilder.Append("'");
                _sqlBuilder.Append(SqlText.Escape(desc));
                _sqlBuilder.Append("'");
            }
            _sqlBuilder.Append(" WHERE id = '");
            _sqlBuilder.Append(SqlText.Escape(variableId));
            _sqlBuilder.Append("'");
            return SqlRunner.Update(_sqlBuilder.ToString());
        }
    }
}
