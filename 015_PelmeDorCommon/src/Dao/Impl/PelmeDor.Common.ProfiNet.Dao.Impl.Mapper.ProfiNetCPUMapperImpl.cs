/*
 * Sets a CPU's pn_name in profinet_cpus with an UPDATE matched by id, escaping and quoting both
 * values.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using System.Text;

namespace PelmeDor.Common.Dao.Impl
{
    [AppRepository(Name = "ProfiNetCPUMapper", Type = typeof(IProfiNetCPUMapper))]
    public class ProfiNetCPUMapperImpl : BaseDao, IProfiNetCPUMapper
    {
        /// <summary>
        /// pn_name is always quoted with no NULL branch, so an empty name is stored as '' rather
        /// than NULL.
        /// </summary>
        public int UpdateCPU(string cpuId, string pnName)
        {
            StringBuilder _sqlBuilder = new StringBuilder("UPDATE profinet_cpus ");
            _sqlBuilder.Append("SET pn_name = '");
            _sqlBuilder.Append(SqlText.Escape(pnName));
            _sqlBuilder.Append("' WHERE id = '");
            _sqlBuilder.Append(SqlText.Escape(cpuId));
            _sqlBuilder.Append("'");
            return SqlRunner.Update(_sqlBuilder.ToString());
        }
    }
}
