/*
 * Writes the monitor flag of a CPU port in profinet_cpu_ports, matched by escaped id.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using System.Text;

namespace PelmeDor.Common.Dao.Impl
{
    [AppRepository(Name = "ProfiNetCPUPortMapper", Type = typeof(IProfiNetCPUPortMapper))]
    public class ProfiNetCPUPortMapperImpl : BaseDao, IProfiNetCPUPortMapper
    {
        public int UpdatePort(string portId, string transmissionRate, bool monitor, bool enableAutonegotiation)
        {
            StringBuilder _sqlBuilder = new StringBuilder("UPDATE profinet_cpu_ports SET monitor = ");
            // The flag becomes the unquoted TRUE or FALSE keyword. For example, monitor true
            // yields SET monitor = TRUE before the WHERE clause.
            if (monitor)
            {
                _sqlBuilder.Append("TRUE");
            }
            else
            {
                _sqlBuilder.Append("FALSE");
            }
            _sqlBuilder.Append(" WHERE id = '");
            _sqlBuilder.Append(SqlText.Escape(portId));
            _sqlBuilder.Append("'");
            return SqlRunner.Update(_sqlBuilder.ToString());
        }
    }
}
