/*
 * Sets the opc flag of one variable in profinet_variables by id, leaving its name and description
 * untouched.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using System.Text;

namespace PelmeDor.Common.Dao.Impl
{
    [AppRepository(Name = "ProfiNetVariableMapper", Type = typeof(IProfiNetVariableMapper))]
    public class ProfiNetVariableMapperImpl : BaseDao, IProfiNetVariableMapper
    {
        public int UpdateOPC(string variableId, bool opc)
        {
            StringBuilder _sqlBuilder = new StringBuilder("UPDATE profinet_variables SET opc = ");
            // TRUE and FALSE are bare keywords. Setting the flag alone avoids rewriting the
            // columns that ProfiNetVariableObserverMapperImpl writes together.
            if (opc)
            {
                _sqlBuilder.Append("TRUE");
            }
            else
            {
                _sqlBuilder.Append("FALSE");
            }
            _sqlBuilder.Append(" WHERE id = '");
            _sqlBuilder.Append(SqlText.Escape(variableId));
            _sqlBuilder.Append("'");
            return SqlRunner.Update(_sqlBuilder.ToString());
        }
    }
}
