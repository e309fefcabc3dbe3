/*
 * Sets the name and description of a port submodule in profinet_port_sub_modules by id. The
 * monitor flag of the same rows is set by ProfiNetPortSubModuleMapperImpl.
 */
using Mimevan.Tools.Db.Local;
using Mimevan.Tools.DataBase.Dao;
using System.Text;

namespace PelmeDor.Common.Dao.Impl
{
    [AppRepository(Name = "ProfiNetPortSubModuleRefreshMapper", Type = typeof(IProfiNetPortSubModuleRefreshMapper))]
    public class ProfiNetPortSubModuleRefreshMapperImpl : BaseDao, IProfiNetPortSubModuleRefreshMapper
    {
        public int UpdateModule(string moduleId, string name, string desc)
        {
            StringBuilder _sqlBuilder = new StringBuilder("UPDATE profinet_port_sub_modules SET name = '");
            _sqlBuilder.Append(SqlText.Escape(name));
            _sqlBuilder.Append("', description = ");
            // An empty or null desc clears the column to NULL rather than storing ''. Any other
            // desc is escaped and quoted.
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
            _sqlBuilder.Append(SqlText.Escape(moduleId));
            _sqlBuilder.Append("'");
            return SqlRunner.Update(_sqlBuilder.ToString());
        }
    }
}
