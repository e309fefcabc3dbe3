/*
 * Sets a variable group's name and description in profinet_variable_groups by id, with both values
 * passed through SqlText.Escape.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using System.Text;

namespace PelmeDor.Common.Dao.Impl
{
    [AppRepository(Name = "ProfiNetVariableGroupRefreshMapper", Type = typeof(IProfiNetVariableGroupRefreshMapper))]
    public class ProfiNetVariableGroupRefreshMapperImpl : BaseDao, IProfiNetVariableGroupRefreshMapper
    {
        public int UpdateGroup(string groupId, string name, string desc)
        {
            StringBuilder _sqlBuilder = new StringBuilder("UPDATE profinet_variable_groups SET name = '");
            _sqlBuilder.Append(SqlText.Escape(name));
            _sqlBuilder.Append("', description = ");
            // A null or empty desc is stored as NULL, not as an empty string. Any other desc is
            // escaped and quoted.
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
            _sqlBuilder.Append(SqlText.Escape(groupId));
            _sqlBuilder.Append("'");
            return SqlRunner.Update(_sqlBuilder.ToString());
        }
    }
}
