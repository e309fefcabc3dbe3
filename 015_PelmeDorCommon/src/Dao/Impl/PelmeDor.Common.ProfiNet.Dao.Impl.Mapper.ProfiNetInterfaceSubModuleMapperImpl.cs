/*
 * Updates the timing columns of an interface submodule row in profinet_interface_sub_modules,
 * matched by id, through one text-built UPDATE.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using System.Text;

namespace PelmeDor.Common.Dao.Impl
{
    [AppRepository(Name = "ProfiNetInterfaceSubModuleMapper", Type = typeof(IProfiNetInterfaceSubModuleMapper))]
    public class ProfiNetInterfaceSubModuleMapperImpl : BaseDao, IProfiNetInterfaceSubModuleMapper
    {
        /// <summary>
        /// send_clock and update_time_value are both quoted, so they are stored as text even when
        /// they hold numbers. An empty argument stores '' rather than NULL.
        /// </summary>
        public int UpdateModule(string moduleId, string sendClock, string updateTimeMode, string updateTimeValue)
        {
            StringBuilder _sqlBuilder = new StringBuilder("UPDATE profinet_interface_sub_modules ");
            _sqlBuilder.Append("SET send_clock = '");
            _sqlBuilder.Append(SqlText.Escape(sendClock));
            _sqlBuilder.Append("', update_time_value = '");
            _sqlBuilder.Append(SqlText.Escape(updateTimeValue));
            _sqlBuilder.Append("' WHERE id = '");
            _sqlBuilder.Append(SqlText.Escape(moduleId));
            _sqlBuilder.Append("'");
            return SqlRunner.Update(_sqlBuilder.ToString());
        }
    }
}
