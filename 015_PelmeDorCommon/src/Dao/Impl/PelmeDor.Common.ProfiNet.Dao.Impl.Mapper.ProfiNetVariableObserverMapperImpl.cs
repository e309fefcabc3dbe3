/*
 * Updates a variable's name, OPC flag and description in profinet_variables in one statement
 * matched by id.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using System.Text;

namespace PelmeDor.Common.Dao.Impl
{
    [AppRepository(Name = "ProfiNetVariableObserverMapper", Type = typeof(IProfiNetVariableObserverMapper))]
    public class ProfiNetVariableObserverMapperImpl : BaseDao, IProfiNetVariableObserverMapper
    {
        /// <summary>
        /// Writes all three columns on every call. ProfiNetVariableMapperImpl.UpdateOPC changes the
        /// flag alone.
        /// </summary>
        public int UpdateVariable(string variableId, string name, bool opc, string desc)
        {
            StringBuilder _sqlBuilder = new StringBuilder("UPDATE profinet_variables SET name = '");
            _sqlBuilder.Append(SqlText.Escape(name));
            _sqlBuilder.Append("', opc = ");
            // opc is written as the bare TRUE or FALSE keyword.
            if (opc)
            {
                _sqlBuilder.Append("TRUE");
            }
            else
            {
                _sqlBuilder.Append("FALSE");
            }
            _sqlBuilder.Append(", description = ");
            // Description is the only nullable value here: null or empty gives NULL, and anything
            // else is escaped and quoted.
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
