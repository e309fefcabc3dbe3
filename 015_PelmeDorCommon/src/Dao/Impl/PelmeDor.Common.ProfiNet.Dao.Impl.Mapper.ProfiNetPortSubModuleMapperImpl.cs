/*
 * Writes the monitor flag of a port submodule in profinet_port_sub_modules, choosing between the
 * TRUE and FALSE keywords and matching the row by escaped id.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using System.Text;

namespace PelmeDor.Common.Dao.Impl
{
    [AppRepository(Name = "ProfiNetPortSubModuleMapper", Type = typeof(IProfiNetPortSubModuleMapper))]
    public class ProfiNetPortSubModuleMapperImpl : BaseDao, IProfiNetPortSubModuleMapper
    {
        public int UpdateModule(string moduleId, string mauType, string transmissionRate, bool monitor, bool enableAutonegotiation)
        {
            StringBuilder _sqlBuilder = new StringBuilder("UPDATE profinet_port_sub_modules SET monitor = ");
            // The flag is emitted as an unquoted keyword. For example, false gives SET monitor =
            // FALSE, not a string literal.
            if (monitor)
            {
                _sqlBuilder.Append("TRUE");
            }
            else
            {
                _sqlBuilder.Append("FALSE");
            }
            _sqlBuilder.Append(" WHERE id = '");
            _sqlBuilder.Append(SqlText.Escape(moduleId));
            _sqlBuilder.Append("'");
            return SqlRunner.Update(_sqlBuilder.ToString());
        }
    }
}
